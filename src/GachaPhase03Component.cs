/*
 * Runs the third gacha stage. The glasses from the previous stage are arranged into up to three
 * rows and then played one by one in queue order, with cards going through a cut-in animation
 * between white fades. Afterwards every glass is moved into a result grid. isPlaying gates both
 * taps on glasses and the next autoplay step, and glassAnimationFinishCount decides when the
 * result screen starts. The skip path prunes the queue and corrects that count. The result
 * coroutine shows each glass, then the limit-break effects, and finally binds the result button to
 * the finish callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DEFINE = DEFINE_APP;
using DG.Tweening;


/// <summary>
/// GachaPhase03Component
/// </summary>
public class GachaPhase03Component: GachaPhaseComponentBase
{

	[Header("背景")]
	[SerializeField]
	private SpriteRenderer sprShelf;
	[SerializeField]
	private Sprite sprShelfNormal;
	[SerializeField]
	private Sprite sprShelfPlatinum;

	[SerializeField]
	private SpriteRenderer sprCounter;
	[SerializeField]
	private Sprite sprCounterNormal;
	[SerializeField]
	private Sprite sprCounterPlatinum;

	[Header("GLASS LIST")]
	[SerializeField]
	private GameObject wrapGlassList;
	[SerializeField]
	private HorizontalLayoutGroup[] hlgArray;
	[SerializeField]
	private ButtonComponent btnSkipToResult;
	[SerializeField]
	private SpriteRenderer sprSkipToResultBtn;

	private enum HLG
	:int
	{
		TOP
	,	MIDDLE
	,	BOTTOM
	}

	[Header("RESULT")]
	[SerializeField]
	private GameObject wrapResult;
	[SerializeField]
	private SpriteRenderer sprGachaResultBackground;
	[SerializeField]
	private SpriteRenderer sprGachaResultTitle;
	[SerializeField]
	private SpriteRenderer sprGachaResultEndTapStart;
	[SerializeField]
	private SpriteRenderer sprGachaResultEnd;
	[SerializeField]
	private GridLayoutGroup gridResult;
	[SerializeField]
	private ButtonComponent btnResult;

	[SerializeField]
	[Tooltip("resultのglassAppearの演出interval")]
	private float intervalGlassResult = 0.25f;
	[SerializeField]
	[Tooltip("リザルトリミットブレイク演出前のinterval")]
	private float intervalGlassResultPreLimitbreak = 1f;
	[SerializeField]
	[Tooltip("resultのglassLimitBreakの演出interval")]
	private float intervalGlassResultLimitbreak = 0.25f;

	private GachaGlassComponent[] glassArray;
	/// <summary>
	/// Queue of glass indexes still to play. AutoPlayNext takes from the front, and OnSkipToResult
	/// removes entries.
	/// </summary>
	private LinkedList<int> autoPlayGlassIdx;
	private Action callbackFinishPhase03;
	private bool isOpenCardDetailModal = false;
	private bool isPlaying = false;
	/// <summary>
	/// Incremented once per finished glass; when it equals the glass count, the result screen
	/// starts.
	/// </summary>
	private int glassAnimationFinishCount = 0;
	/// <summary>
	/// A zero or negative correction, applied on the next finish check after a skip, that adds back
	/// the glasses removed from the queue.
	/// </summary>
	private int glassAnimationSkipCount = 0;
	private GachaCutInAnimationComponent cutInAnimation;
	private GachaGlassComponent currentAnimationGlass;

	/// <summary>
	/// Y positions and spacing for the row layouts that InitGlassList chooses by glass count.
	/// </summary>
	private const float HLG_TOP_POS_Y_GLASS_LESS_THAN_5 = -25f;
	private const float HLG_TOP_POS_Y_GLASS_BETWEEN_5_6 = 72f;
	private const float HLG_MIDDLE_POS_Y_GLASS_BETWEEN_5_6 = -90f;
	private const float HLG_TOP_POS_Y_GLASS_7 = 55f;
	private const float HLG_MIDDLE_POS_Y_GLASS_7 = -65f;
	private const float HLG_TOP_POS_Y_GLASS_OVER_7 = 90f;
	private const float HLG_MIDDLE_POS_Y_GLASS_OVER_7 = -30f;
	private const float HLG_BOTTOM_POS_Y_GLASS_OVER_7 = -150f;
	private const float HLG_TOP_AND_BOTTOM_SPACING_GLASS_8 = 220f;
	private const int HLG_PADDING = 20;

	/// <summary>
	/// Glasses per row (top, middle, bottom), indexed by glass count minus one, so counts of 1 to
	/// 10 are covered. For 8 glasses the rows hold 2, 4 and 2.
	/// </summary>
	private List<int[]> hlgChildrenCountList = new List<int[]>(){
		new int[]{0,1,0},
		new int[]{0,2,0},
		new int[]{0,3,0},
		new int[]{0,4,0},
		new int[]{2,3,0},
		new int[]{3,3,0},
		new int[]{4,3,0},
		new int[]{2,4,2},
		new int[]{3,3,3},
		new int[]{3,4,3}
	};

	private bool isResultSkip;

	/// <summary>
	/// 演出03の初期化処理
	/// </summary>
	public void Init( GachaGlassComponent[] glassArray, Action callbackFinishPhase03 )
	{
		this.glassArray = glassArray;
		this.callbackFinishPhase03 = callbackFinishPhase03;

		this.cutInAnimation = PrefabBehaviour.Load<GachaCutInAnimationComponent>("Prefabs/Parts/Gacha/Animation/GachaCutInAnimation", this.transform );
		
		this.autoPlayGlassIdx = new LinkedList<int>();
		for (int i = 0;	i < glassArray.Length; i++)
		{
			this.autoPlayGlassIdx.AddLast(i);
		}

		this.InitBackground();
		this.InitGlassList();

		for (int i = 0;	i < glassArray.Length; i++)
		{
			this.glassArray[i].InitPhase03( this, this.ShowCardDetailModal );
		}

		UtilComponent.SetActive( this.wrapGlassList, true );
		UtilComponent.SetActive( this.wrapResult, false );
		UtilComponent.SetActive( this.cutInAnimation, false );
	}

	/// <summary>
	/// 背景初期化処理
	/// </summary>
	private void InitBackground()
	{
		Sprite sprTemp = this.animationCtrl.gachaAnimationData.isPlatinumOrder ? this.sprShelfPlatinum : this.sprShelfNormal;
		this.sprShelf.sprite = sprTemp;

		sprTemp = this.animationCtrl.gachaAnimationData.isPlatinumOrder ? this.sprCounterPlatinum : this.sprCounterNormal;
		this.sprCounter.sprite = sprTemp;
	}

	/// <summary>
	/// GlassListを初期化する
	/// </summary>
	private void InitGlassList()
	{
		// 各値を初期化
		this.hlgArray [0].padding = new RectOffset (0, 0, 0, 0);
		this.hlgArray [0].spacing = 0f;
		this.hlgArray [1].padding = new RectOffset (0, 0, 0, 0);
		this.hlgArray [1].spacing = 0f;
		this.hlgArray [2].padding = new RectOffset (0, 0, 0, 0);
		this.hlgArray [2].spacing = 0f;

		// リストの位置調整
		if (this.glassArray.Length < 5) {
			this.hlgArray [0].transform.localPosition = new Vector3 (this.hlgArray [0].transform.localPosition.x, HLG_TOP_POS_Y_GLASS_LESS_THAN_5);

		} else if (this.glassArray.Length < 7) {
			this.hlgArray [0].transform.localPosition = new Vector3 (this.hlgArray [0].transform.localPosition.x, HLG_TOP_POS_Y_GLASS_BETWEEN_5_6);
			this.hlgArray [1].transform.localPosition = new Vector3 (this.hlgArray [1].transform.localPosition.x, HLG_MIDDLE_POS_Y_GLASS_BETWEEN_5_6);

		} else if (this.glassArray.Length.Equals (7)) {
			this.hlgArray [0].transform.localPosition = new Vector3 (this.hlgArray [0].transform.localPosition.x, HLG_TOP_POS_Y_GLASS_7);
			this.hlgArray [1].transform.localPosition = new Vector3 (this.hlgArray [1].transform.localPosition.x, HLG_MIDDLE_POS_Y_GLASS_7);

		} else {
			this.hlgArray [0].transform.localPosition = new Vector3(this.hlgArray [0].transform.localPosition.x, HLG_TOP_POS_Y_GLASS_OVER_7);
			this.hlgArray [1].transform.localPosition = new Vector3(this.hlgArray [1].transform.localPosition.x, HLG_MIDDLE_POS_Y_GLASS_OVER_7);
			this.hlgArray [2].transform.localPosition = new Vector3(this.hlgArray [2].transform.localPosition.x, HLG_BOTTOM_POS_Y_GLASS_OVER_7);
		}

		// ビンが6本以上の場合にpadding調整
		if (this.glassArray.Length.Equals (6)) {
			this.hlgArray [0].padding.right = HLG_PADDING;
			this.hlgArray [1].padding.left = HLG_PADDING * -1;
		} else if (this.glassArray.Length.Equals (9) || this.glassArray.Length.Equals (10)) {
			this.hlgArray [0].padding.left = HLG_PADDING * -1;
			this.hlgArray [2].padding.right = HLG_PADDING;
		}

		// ビンが8本の場合にスペース調整
		if (this.glassArray.Length.Equals (8)) {
			this.hlgArray [0].spacing = HLG_TOP_AND_BOTTOM_SPACING_GLASS_8;
			this.hlgArray [2].spacing = HLG_TOP_AND_BOTTOM_SPACING_GLASS_8;
		}

		// ビンを各HLGに入れていく
		var glass_index = 0;
		// Glasses are handed out in array order, filling the top row, then the middle, then the
		// bottom. With 5 glasses the entry {2,3,0} puts glasses 0–1 in the top row and glasses 2–4
		// in the middle row. A count of 0 or above 10 has no table entry.
		int[] hlgChildrenCount = this.hlgChildrenCountList [this.glassArray.Length - 1];

		for (int hlg_index = 0; hlg_index < hlgArray.Length; hlg_index++) {
			for (int j = 0; j < hlgChildrenCount [hlg_index]; j++) {
				this.glassArray[glass_index].transform.SetParent(this.hlgArray[hlg_index].transform);
				// SetParent keeps the world scale by default, so the local scale is reset to one
				// after reparenting.
				this.glassArray[glass_index].transform.localScale = Vector3.one;
				glass_index += 1;
			}
		}

		UtilComponent.SetSpriteRendererAlpha (this.sprSkipToResultBtn, 0f);
	}

	/// <summary>
	/// ビンをクリック時のイベント
	/// </summary>
	/// <param name="cardId">Card id.</param>
	private void ShowCardDetailModal(int cardId)
	{
		// Taps are ignored while a glass or the result animation is playing, and while a detail
		// modal is already open.
		if (this.isPlaying) {return;}

		if (this.isOpenCardDetailModal == true){return;}

		this.isOpenCardDetailModal = true;

		// CardDetail表示対象
		CardDetailModalDisplayOption option;
		MstCardData mstCardData = null;
		UserCardData userCardData = null;

		// Cards the user owns open with their user data; other cards fall back to master data.
		if(Cache.user.cardIdDic.ContainsKey(cardId))
		{
			userCardData = Cache.user.cardIdDic[cardId];
			option = new CardDetailModalDisplayOption("Prefabs/Modal/Card/CardDetailModal", userCardData, false, false);
		}
		else
		{
			mstCardData = Cache.mst.card[cardId];
			option = new CardDetailModalDisplayOption("Prefabs/Modal/Card/CardDetailModal", mstCardData, false);
		}

		// Closing through cancel clears the flag, so another glass can open the modal.
		option.action[BTN_TYPE.CANCEL] = new ModalBtnOption(string.Empty, DEFINE.SE_ID.CANCEL, (opt) =>
		{ 
			this.isOpenCardDetailModal = false;
		}, true);
		AppMgrs.scene.ShowModal(option);
	}

	/// <summary>
	/// オートプレイ開始時に実行される処理
	/// </summary>
	public void AnimationStart()
	{
		this.AutoPlayNext();
	}

	/// <summary>
	/// 次のビン演出を実行する
	/// </summary>
	private void AutoPlayNext(bool isForce = false)
	{
		// An empty queue does nothing here; the result screen is started from
		// CheckGlassAnimationAllFinish instead.
		if (this.autoPlayGlassIdx.Count > 0)
		{
			int nextIdx = this.autoPlayGlassIdx.First.Value;
			this.autoPlayGlassIdx.RemoveFirst();
			this.OnGlassSelected(this.glassArray[nextIdx], isForce);
		}
	}

	/// <summary>
	/// ビンが選択された場合の実行処理
	/// </summary>
	public void OnGlassSelected(GachaGlassComponent glass, bool isForce = false)
	{
		// isForce lets a caller start the next glass while isPlaying is still set.
		if (this.isPlaying && isForce == false) { return; } // 演出中に他のビンが光る場合は、無視
		this.isPlaying = true;

		this.currentAnimationGlass = glass;

		if(glass.data.IsCard())
		{
			this.OnStartCutinAnimation(glass.data);
		}
		else
		{
			this.OnEndGlassAnimation();
		}
	}

	/// <summary>
	/// ビンの演出終了時処理
	/// </summary>
	public void OnEndGlassAnimation()
	{
		this.CheckGlassAnimationAllFinish();
	}

	/// <summary>
	/// CutIn演出開始時の処理
	/// </summary>
	/// <param name="data">Data.</param>
	public void OnStartCutinAnimation(GachaAnimationUnitData data)
	{
		// Runs once the screen has faded to white over 0.2 s. The glass list is hidden, the cut-in
		// is set up with the card's icon type, and the screen fades back over 0.4 s.
		this.animationCtrl.WhiteIn(
			()=>{
				DEFINE.GACHA.CUT_IN_CARD_ICON iconIndex = (DEFINE.GACHA.CUT_IN_CARD_ICON)this.animationCtrl.gachaAnimationData.GetCutInIconIndex(data.itemId);

				this.CutInAppear();
				this.cutInAnimation.Init( this, data, iconIndex );
				this.animationCtrl.WhiteOut(null, 0.4F);
			}
		, 0.2F);
	}

	/// <summary>
	/// CutIn演出の背景を白抜けさせた後に実行
	/// </summary>
	private void CutInAppear()
	{
		this.animationCtrl.ParticleLightStop();
		// Lens flare plays here only for cards with a rarityId below 4, while CutInWillDisappear
		// plays it for every card.
		if (Cache.mst.card[this.currentAnimationGlass.data.itemId].rarityId < 4)
		{
			this.animationCtrl.ParticleLensFlarePlay();
		}

		UtilComponent.SetActive( this.wrapGlassList, false );
	}

	/// <summary>
	/// cut in演出の終了時に実行されるコードのトリガー
	/// </summary>
	public void CutInWillDisappear()
	{
		// Called both to end a cut-in and from OnSkipToResult. Under white, the lights return, the
		// cut-in fades, the glass shows its card, and the finish check queues the next glass.
		this.animationCtrl.WhiteIn(
			()=>{
				this.animationCtrl.ParticleLightPlay();
				this.animationCtrl.ParticleLensFlarePlay();
				this.cutInAnimation.FinishFadeOut();
				this.currentAnimationGlass.ActivateCardAfterCutInAnimation();
				UtilComponent.SetActive( this.wrapGlassList, true );
				this.CheckGlassAnimationAllFinish();
			}
			,0.2F);
	}

	// 最後のビン(or最後のビンのカットイン演出が終わるまで、オートプレイ継続)
	// 全体の演出終了時に実行するコード(リザルト表示)
	private void CheckGlassAnimationAllFinish()
	{
		// Applies the skip correction. If a skip kept 2 of 6 queued glasses while 3 were already
		// finished, skip is 2 - 6 = -4, so the count becomes 3 + 1 + 4 = 8 of 10, and the two kept
		// glasses bring it to 10.
		this.glassAnimationFinishCount += 1;
		this.glassAnimationFinishCount -= this.glassAnimationSkipCount;
		this.glassAnimationSkipCount = 0;
		// Cleared before AutoPlayNext so that OnGlassSelected does not reject the next glass.
		this.isPlaying = false;

		if (!this.glassAnimationFinishCount.Equals(this.glassArray.Length)) {
			this.AutoPlayNext();
		} else {
			this.Phase03ResultAnimationStart();
		}
	}

	/// <summary>
	/// スキップ時に実行するコード
	/// </summary>
	public void OnSkipToResult()
	{
		this.glassAnimationSkipCount = 0;
		LinkedListNode<int> next = null;
		if (this.autoPlayGlassIdx.Count > 0) {
			next = this.autoPlayGlassIdx.First;
		}
		// noGoldCount ends as the number of all remaining queue entries, while only entries with
		// rarity 5 or above stay in the queue.
		int noGoldCount = 0;
		while (next != null) {
			noGoldCount += 1;
			LinkedListNode<int> temp = next;
			// Next is read before Remove, because a removed node is detached and its Next no
			// longer leads through the list.
			next = next.Next;
			if ((int)this.glassArray [temp.Value].data.rarity < 5) { // NOT_GOLD
				this.autoPlayGlassIdx.Remove (temp);
			}
		}

		// Equals minus the number of removed entries, for example 2 - 6 = -4.
		// CheckGlassAnimationAllFinish subtracts it, which credits those glasses as finished.
		this.glassAnimationSkipCount = this.autoPlayGlassIdx.Count - noGoldCount;

		// If kept entries remain, the current cut-in is closed and autoplay continues with them.
		// If none remain, the finish count is bypassed and the result starts directly.
		if (this.autoPlayGlassIdx.Count > 0)
		{
			// 途中でスキップされた場合に実行
			this.CutInWillDisappear();
		}
		else
		{
			// リザルトに飛ばす
			this.Phase03ResultAnimationStart();
		}
	}

	/// <summary>
	/// リザルト演出の開始時に実行される処理
	/// </summary>
	private void Phase03ResultAnimationStart()
	{
		this.animationCtrl.WhiteIn(
			()=>{
				// Under white, the cut-in is hidden and the glass rows are swapped for the result
				// view, whose sprites are made transparent. Every glass is then moved into the
				// result grid, drawn at double scale for a single-draw gacha.
				this.cutInAnimation.FinishFadeOut();
				UtilComponent.SetActive(this.wrapGlassList, false);
				UtilComponent.SetActive(this.wrapResult, true);
				UtilComponent.SetSpriteRendererAlpha(this.sprGachaResultTitle, 0f);
				UtilComponent.SetSpriteRendererAlpha(this.sprGachaResultEndTapStart, 0f);
				UtilComponent.SetSpriteRendererAlpha(this.sprGachaResultEnd, 0f);
				UtilComponent.SetSpriteRendererAlpha(this.sprGachaResultBackground, 0f);
				
				//結果画面準備
				for(int i = 0; i < this.glassArray.Length; i++)
				{
					this.glassArray [i].InitPhaseResult();
					this.glassArray [i].transform.SetParent (this.gridResult.transform);
					this.glassArray [i].PrepareResultAnimation ();
					if (this.animationCtrl.gachaAnimationData.isSingleGacha) {
						this.glassArray [i].transform.localScale = Vector3.one * 2f;
					} else {
						this.glassArray [i].transform.localScale = Vector3.one;
					}

				}

				this.animationCtrl.WhiteOut(
                    ()=>{
                            // After the fade back, the background fades to 0.4 alpha and then the
                            // title to full, each over 0.5 s, before the coroutine starts.
                            this.sprGachaResultBackground.DOFade(0.4f, 0.5f).OnComplete(()=>{
                                this.sprGachaResultTitle.DOFade(1f, 0.5f).OnComplete(()=>{
                                    this.StartCoroutine(GlassResultAnimation());
                                });
                            });
				    }                
					, 0.4F);
			}
			, 0.2F);
	}

	/// <summary>
	/// リザルト表示の際の演出をストップさせる
	/// </summary>
	void OnResultSkip()
	{
		// Only shortens the per-glass waits in GlassResultAnimation; it does not stop effects that
		// have already started.
		this.isResultSkip = true;
	}

	/// <summary>
	/// リザルト演出
	/// </summary>
	private IEnumerator GlassResultAnimation () {
		// Until the end sprite has faded in, a tap on the result area sets isResultSkip; after
		// that the button is rebound to OnEnd.
		this.btnResult.BtnInit( this.OnResultSkip );

		// リザルト演出の再生
		// ビン出現
		for (int i = 0; i < this.glassArray.Length; i++) {
			this.glassArray [i].ResultAppearAnimationStart ();

			// Waits about intervalGlassResult seconds, frame by frame, or not at all once a skip
			// has been tapped.
			for (float diff = 0; diff <= intervalGlassResult && !this.isResultSkip; diff += Time.deltaTime) {
				yield return null;
			}
		}

		// 全てのビン出現を待つ
		var isAllFinish = false;
		// Polls every frame until no glass reports RESULT_APPEAR, so the appear effects finish
		// even after a skip.
		while (!isAllFinish) {
			isAllFinish = true;
			for (int i = 0; i < this.glassArray.Length; i++) {
				if (this.glassArray [i].status == GachaGlassComponent.STATUS.RESULT_APPEAR) {
					isAllFinish = false;
					break;
				}
			}		
			yield return null;
		}

		// リミットブレイク演出前のインターバル
		yield return new WaitForSeconds (intervalGlassResultPreLimitbreak);

		// Reset so that a tap during the appearance does not also skip the limit-break waits.
		this.isResultSkip = false;

		// リミットブレイク演出の再生
		for (int i = 0; i < this.glassArray.Length; i++) {
			// Limit-break plays only for non-item entries whose cutInIcon equals ITEM; all others
			// are passed over without a wait.
			if (this.glassArray [i].data.IsItem () || !this.glassArray [i].data.cutInIcon.Equals(DEFINE.GACHA.CUT_IN_CARD_ICON.ITEM)) {
				continue; 
			}
			this.glassArray [i].ResultLimitbreakAnimationStart ();

			for (float diff = 0; diff <= intervalGlassResultLimitbreak && !this.isResultSkip; diff += Time.deltaTime) {
				yield return null;
			}
		}

		// ビン演出の終了
		for (int i = 0; i < this.glassArray.Length; i++) {
			this.glassArray [i].ResultLimitbreakAnimationFinish ();
		}
		this.isPlaying = false;

		// リザルト演出が強制スキップされた場合はスキップ終了後出現される文字が読める時間を確保
		if(this.isResultSkip)
		{
			yield return new WaitForSeconds(intervalGlassResultLimitbreak);
		}

		// OKボタンのsetup
		SpriteRenderer sp = AppMgrs.tutorial.isTutorial ? this.sprGachaResultEndTapStart : this.sprGachaResultEnd;
		sp.DOFade (1f, 0.25f).OnComplete(()=>{
			this.btnResult.BtnInit( this.OnEnd );
		});
	}

	/// <summary>
	/// 演出確認終了
	/// </summary>
	private void OnEnd()
	{
		if(this.callbackFinishPhase03 != null)
		{
			this.callbackFinishPhase03();
		}
	}
}
