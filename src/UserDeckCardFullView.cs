/*
 * Shows the cards of the user's main room deck one at a time in full view, cycled with arrow
 * buttons or swipes, along with character voice lines in a speech bubble. Prep must run first: it
 * builds the display list, collects the available home voices, and queues card assets and voice
 * cue sheets on the panel's pre-download. Init then resets to the first card. A card change plays
 * an "in" voice and tapping the card plays a "tap" voice, each avoiding the last line played.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
/*
 *	@brief	ユーザーカードのフル画像
 */
public class UserDeckCardFullView : BaseDataView {
	public int 			displayDeckIdx		{ get; private set; }
	/// <summary>
	/// These read the deck live from the cache, so they use displayDeckIdx against whatever card
	/// list the main room holds at that moment.
	/// </summary>
	public UserCardData selectedCharaData	{ get { return Cache.user.userRoomDeck[Cache.user.param.mainRoomId].cardList[displayDeckIdx]; } }
	public int 			selectedCardId		{ get { return Cache.user.userRoomDeck[Cache.user.param.mainRoomId].cardList[displayDeckIdx].cardId; } }
	public int 			selectedCharaId		{ get { return Cache.user.userRoomDeck[Cache.user.param.mainRoomId].cardList[displayDeckIdx].charaId; } }

	[SerializeField] GameObject objTweet = null;

	[SerializeField] bool		isTweet			= true;

	[SerializeField] ButtonComponent btnLeftArrow	= null;
	[SerializeField] ButtonComponent btnRightArrow	= null;
	[SerializeField] ButtonComponent btnCard		= null;

	[SerializeField] SwipeContents swipeCard		= null;

	[SerializeField] CardFullDisplayInfoView cardFullDisplayView = null;

	[SerializeField] Text   	commentTex		= null;   // セリフテキスト
	[SerializeField] Image  	commentImg		= null;   // セリフ背景
	[SerializeField] Text   	commentNameTex	= null;   // 名前
	[SerializeField] UguiTypewriterAnimation comAnim  = null;

	private PanelController panelCtrl;
	private UserRoomDeckData roomDeck = null;

	/// <summary>
	/// One entry per deck card in the same order, so displayDeckIdx indexes both this list and the
	/// deck.
	/// </summary>
	private List<CardFullDisplayInfo> displayCardList = new List<CardFullDisplayInfo>();
	/// <summary>
	/// charaId, state, voiceTagの勤続データ
	/// </summary>
	private Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableVoice = new Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>();

	private MstCharaVoiceData playedVoice = null;	// 前回再生した音声(同じワードを再生しないため)

	public override void Awake() {
		if ( btnLeftArrow  != null )		{ btnLeftArrow.BtnInit(  OnLeftArrowButton,  ButtonComponent.Trigger.OnClick); }
		if ( btnRightArrow != null )		{ btnRightArrow.BtnInit( OnRightArrowButton, ButtonComponent.Trigger.OnClick); }
		if ( btnCard != null )				{ btnCard.BtnInit( PlayVoiceOnTap, ButtonComponent.Trigger.OnClick); }
		if ( swipeCard != null )			{ swipeCard.SetCallBack( OnLeftArrowButton, OnRightArrowButton ); }

		base.Awake();
	}

	private void OnLeftArrowButton() {
		// Arrow and swipe input is ignored while the panel reports that it is processing.
		if( panelCtrl.isProcess ) {
			return;
		}
		ChangeCard( -1 );
		PlayVoiceOnSceneIn();
	}
	private void OnRightArrowButton() {
		if( panelCtrl.isProcess ) {
			return;
		}
		ChangeCard( 1 );
		PlayVoiceOnSceneIn();
	}

	protected override void ViewActionInstantiate() {
		base.ViewActionInstantiate();
	}

	public void Prep( PanelController panelCtrl ) {
		this.panelCtrl = panelCtrl;

		List<int> availableCharaList = new List<int>();
		this.displayCardList = new List<CardFullDisplayInfo>();

		for ( int i = 0; i < Cache.user.userRoomDeck[Cache.user.param.mainRoomId].cardList.Count; ++i ) {
			var user = Cache.user.userRoomDeck[Cache.user.param.mainRoomId].cardList[i];
			var displayInfo = new CardFullDisplayInfo( user );
			displayInfo.AddPreload( this.panelCtrl.preDownLoad );

			this.displayCardList.Add( displayInfo );
			// Card ids, not chara ids, are collected for the voice lookup, which matches PlayVoice
			// later looking voices up by selectedCardId.
			availableCharaList.Add( user.cardId );
		}

		List<string> cueNameList = new List<string>();
		// This fills cueNameList and availableVoice by reference, and the cue names are then
		// queued for temporary binding in the panel's pre-download.
		AppVoiceManager.instance.GetHomeVoice( availableCharaList.ToArray (), ref cueNameList, ref this.availableVoice, true );
		this.panelCtrl.preDownLoad.AddAcb( cueNameList.ToArray(), AppCriAtom.BIND_TYPE.TEMP, true );
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		this.roomDeck = Cache.user.userRoomDeck[Cache.user.param.mainRoomId];

		UtilComponent.SetActive( objTweet, isTweet );

		// A single-card deck hides both arrows. Swipes stay wired, and SetDeckNo then always gives
		// (0 + 1 + 1) % 1 = 0.
		if ( Cache.user.userRoomDeck[Cache.user.param.mainRoomId].cardList.Count == 1 ) {
			UtilComponent.SetActive( btnLeftArrow.gameObject, false );
			UtilComponent.SetActive( btnRightArrow.gameObject, false );
		}

		this.displayDeckIdx = 0;
		// The first card is shown without a voice.
		DisplayCard( false );
	}

	/// <summary>
	/// カードの切り替え
	/// </summary>
	/// <param name="delta"></param>
	private void ChangeCard( int delta ) {
		SetDeckNo(delta);
		DisplayCard();
	}

	private void SetDeckNo( int delta ) {
		// Adding the count before the modulo keeps the index non-negative when stepping back. For
		// example, with 3 cards, index 0 and delta -1, the result is (0 - 1 + 3) % 3 = 2.
		this.displayDeckIdx = ( this.displayDeckIdx + delta + roomDeck.cardList.Count ) % roomDeck.cardList.Count;
	}

	public void DisplayCard( bool isPlayVoice = true ) {

		var displayInfo = this.displayCardList[ this.displayDeckIdx ];

		if(cardFullDisplayView != null) {
			cardFullDisplayView.Init( displayInfo );
			cardFullDisplayView.ShowAnimation();
		}

		if( isPlayVoice ) {
			PlayVoiceOnSceneIn();
		}
	}

	public void PlayVoiceOnSceneIn() {
		PlayVoice( "in" );
	}
	/// <summary>
	/// The tap voice is skipped while the voice source is still playing, so a tap does not cut off
	/// a line.
	/// </summary>
	public void PlayVoiceOnTap() {
		// すでに声を発しているときは、何もしない。
		if( AppMgrs.audio.sourceVoice.isPlaying ) return;
		PlayVoice ( "tap" );
	}

	// 音声データを再生する。同じ音声データは再生しない。
	private void PlayVoice(string tag) {
		// A card with no collected voices only hides the bubble.
		if( !this.availableVoice.ContainsKey( selectedCardId )) {
			HideSerif();
			return;
		}

		// 再生する音声情報を取得する
		var charaVoice = AppMgrs.voice.Random( this.availableVoice[selectedCardId], tag, playedVoice );
		// playedVoice is passed to the random pick so the last line is avoided. A result with
		// neither words nor a cue hides the bubble.
		if( string.IsNullOrEmpty( charaVoice.voiceWords ) && string.IsNullOrEmpty( charaVoice.cueName ) ) {
			HideSerif();
			return;
		}

		DisplaySerif( charaVoice );
	}

	private void DisplaySerif( MstCharaVoiceData charaVoice ) {
		// A voice with a cue but no words still hides the bubble, stops audio and clears
		// playedVoice, so the next pick has nothing to avoid.
		if( string.IsNullOrEmpty( charaVoice.voiceWords ) ) {
			HideSerif();
			this.playedVoice = null;
			return;
		}

		commentImg.enabled			= true;
		commentTex.enabled			= true;
		commentNameTex.enabled		= true;

		var str = charaVoice.voiceWords;
		UtilComponent.SetLabel( commentNameTex, charaVoice.mstCharaData.charaName );
		comAnim.Initialize( str, true );
		// When there are words but no cue, any voice still playing is stopped so it does not run
		// under the new text.
		if( !string.IsNullOrEmpty( charaVoice.cueName ) ) {
			AppMgrs.audio.PlayVoice( charaVoice.cueName, null, Cache.CACHE_TYPE.PANEL );
		} else {
			AppMgrs.audio.StopVoice();
		}
		this.playedVoice = charaVoice;
	}

	private void HideSerif() {
		// Stops any voice and hides the bubble, the text and the name together.
		AppMgrs.audio.StopVoice();
		commentImg.enabled			= false;
		commentTex.enabled			= false;
		commentNameTex.enabled		= false;
	}
}
