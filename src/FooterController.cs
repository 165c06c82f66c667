/*
 * Bottom navigation bar with six page buttons. Start binds each button to a handler that navigates
 * through NextPage, then adjusts the layout for wide or narrow screens. UpdateFooter refreshes the
 * icons, enablement and badges only when the panel wants a footer, then shows or hides the bar
 * through SetFotterActive. The show and hide tweens hold the inherited process counter, so button
 * handlers ignore taps during the animation. The tutorial methods hide all real buttons, or
 * replace one with a masked copy that restores the original and navigates.
 */
using UnityEngine;
using System;

public class FooterController : PrefabBehaviour
{
	[SerializeField]
	protected DoTweenGroup appearTweenGroup;

	[SerializeField]
	private RectTransform bottomBtnParent = null;

	[SerializeField]
	private RectTransform footerBase = null;


	[Header("各ボタンのコンポーネント")]
	[SerializeField]
	private ButtonComponent homeButton = null;
	[SerializeField]
	private ButtonComponent cardButton = null;
	[SerializeField]
	private ButtonComponent episodeButton = null;
	[SerializeField]
	private ButtonComponent roomButton = null;
	[SerializeField]
	private ButtonComponent gachaButton = null;
	[SerializeField]
	private ButtonComponent shopButton = null;

	ButtonComponent[] _btnComps = null;
	/// <summary>
	/// Built lazily on first use in the fixed order home, card, episode, room, gacha, shop, and
	/// used to enable or hide all buttons together.
	/// </summary>
	ButtonComponent[] btnComps {
		get {
			if(_btnComps != null){ return _btnComps; }
			_btnComps = new ButtonComponent[]{ homeButton, cardButton, episodeButton, roomButton, gachaButton, shopButton };
			return _btnComps;
		}
	}

	[Header("各ボタンのSpriteAtlasUV")]
	[SerializeField]
	private SpriteAtlasUV sprHomeButton = null;
	[SerializeField]
	private SpriteAtlasUV sprCardButton = null;
	[SerializeField]
	private SpriteAtlasUV sprEpisodeButton = null;
	[SerializeField]
	private SpriteAtlasUV sprRoomButton = null;
	[SerializeField]
	private SpriteAtlasUV sprGachaButton = null;
	[SerializeField]
	private SpriteAtlasUV sprShopButton = null;

	SpriteAtlasUV[] _btnAtlasUVArr = null;
	SpriteAtlasUV[] btnAtlasUVArr {
		get {
			if(_btnAtlasUVArr != null){ return _btnAtlasUVArr; }
			_btnAtlasUVArr = new SpriteAtlasUV[]{ sprHomeButton, sprCardButton, sprEpisodeButton, sprRoomButton, sprShopButton, sprGachaButton };
			return _btnAtlasUVArr;
		}
	}

	[Header("選択状態のボタンのスプライト")]
	[SerializeField]
	private Sprite sprHomeButtonActive = null;
	[SerializeField]
	private Sprite sprCardButtonActive = null;
	[SerializeField]
	private Sprite sprEpisodeButtonActive = null;
	[SerializeField]
	private Sprite sprRoomButtonActive = null;
	[SerializeField]
	private Sprite sprGachaButtonActive = null;
	[SerializeField]
	private Sprite sprShopButtonActive = null;

	[Header("非選択状態のボタンのスプライト")]
	[SerializeField]
	private Sprite sprHomeButtonUnActive = null;
	[SerializeField]
	private Sprite sprCardButtonUnActive = null;
	[SerializeField]
	private Sprite sprEpisodeButtonUnActive = null;
	[SerializeField]
	private Sprite sprRoomButtonUnActive = null;
	[SerializeField]
	private Sprite sprGachaButtonUnActive = null;
	[SerializeField]
	private Sprite sprShopButtonUnActive = null;

	[Header("各ボタンのバッヂ")]
	[SerializeField]
	private GameObject objHomeBadge = null;
	[SerializeField]
	private GameObject objCardBadge = null;
	[SerializeField]
	private GameObject objEpisodeBadge = null;
	[SerializeField]
	private GameObject objRoomBadge = null;
	[SerializeField]
	private GameObject objGachaBadge = null;

	public override void Start()
	{
		base.Start();

		homeButton.BtnInit(this.OnHomeButton,    ButtonComponent.Trigger.OnClick);
		cardButton.BtnInit(this.OnCardButton,    ButtonComponent.Trigger.OnClick);
		episodeButton.BtnInit(this.OnEpisodeButton, ButtonComponent.Trigger.OnClick);
		roomButton.BtnInit(this.OnRoomButton,    ButtonComponent.Trigger.OnClick);
		shopButton.BtnInit(this.OnShopButton,    ButtonComponent.Trigger.OnClick);
		gachaButton.BtnInit(this.OnGachaButton,   ButtonComponent.Trigger.OnClick);

		InitiallizeFooterSize();
	}

	//ワイドの時と、ワイドじゃない時でフッターボタンの位置を変える
	public void InitiallizeFooterSize()
	{
		AppScreenManager screenMgr = AppScreenManager.instance;
		
		//ワイドの時
		if(screenMgr.isWide){

			// Offsets are added to the current local position, not assigned, so each call shifts
			// the bar again. Example: wide moves bottomBtnParent by (-13, 7) at scale 1; narrow
			// moves it by (-95, 8) at scale 0.93 and footerBase by (-44, -2).
			Vector3 pos = new Vector3(-13, 7, 0) + bottomBtnParent.localPosition;
			bottomBtnParent.SetLocalScale(1.0f, 1.0f, 1.0f);
			bottomBtnParent.SetLocalPosition(pos.x, pos.y, pos.z);
			
			pos = new Vector3(0, 0, 0) + footerBase.localPosition;
			footerBase.SetLocalPosition(pos.x, pos.y, pos.z);
		}
		//ワイドじゃない時
		else{
			Vector3 pos = new Vector3(-95, 8, 0) + bottomBtnParent.localPosition;
			bottomBtnParent.SetLocalScale(0.93f, 0.93f, 1.0f);
			bottomBtnParent.SetLocalPosition(pos.x, pos.y, pos.z);
			
			pos = new Vector3(-44, -2, 0) + footerBase.localPosition;
			footerBase.SetLocalPosition(pos.x, pos.y, pos.z);
		}
	}

	public void UpdateFooter(PanelDisplayOption pnlOpt)
	{
		// Sprites and button states are refreshed only when the footer will be shown; visibility
		// is applied either way.
		if(pnlOpt.isFooter){
			UpdateFooterButton();
		}
		SetFotterActive(pnlOpt.isFooter);
	}
	public void UpdateFooterButtonBadge()
	{
		// Badges show only for a logged-in user outside the tutorial; each badge object is
		// optional and is skipped when unassigned.
		bool isBadge = Cache.user.isLogined && !AppMgrs.tutorial.isTutorial;
		if(objHomeBadge != null){
			UtilComponent.SetActive(objHomeBadge, isBadge && AppMgrs.badge.IsBadgeFooterHome());
		}
		if(objCardBadge != null){
			UtilComponent.SetActive(objCardBadge, isBadge && AppMgrs.badge.IsBadgeFooterChara());
		}
		if(objEpisodeBadge != null){
			UtilComponent.SetActive(objEpisodeBadge, isBadge && AppMgrs.badge.IsBadgeFooterStory());
		}
		if(objRoomBadge != null){
			UtilComponent.SetActive(objRoomBadge, isBadge && AppMgrs.badge.IsBadgeFooterRoom());
		}
		if(objGachaBadge != null){
			UtilComponent.SetActive(objGachaBadge, isBadge && AppMgrs.badge.IsBadgeFooterGacha());
		}
	}
	private void UpdateFooterButton()
	{
		// Only the home unselected sprite is checked; if it is missing, the whole refresh is
		// skipped, badge update included.
		if(sprHomeButtonUnActive == null){
			return;
		}

		// Every icon is reset to unselected, then the switch marks the icon for the current page;
		// pages with no case leave all icons unselected.
		UtilComponent.SetSpriteAtlasUV(sprHomeButton,   sprHomeButtonUnActive.name  );
		UtilComponent.SetSpriteAtlasUV(sprCardButton,   sprCardButtonUnActive.name  );
		UtilComponent.SetSpriteAtlasUV(sprEpisodeButton,sprEpisodeButtonUnActive.name);
		UtilComponent.SetSpriteAtlasUV(sprRoomButton,   sprRoomButtonUnActive.name  );
		UtilComponent.SetSpriteAtlasUV(sprShopButton,   sprShopButtonUnActive.name  );
		UtilComponent.SetSpriteAtlasUV(sprGachaButton,  sprGachaButtonUnActive.name );

		// Buttons are disabled when the user is not logged in or while the user's tutorial flag is
		// set.
		bool isTutorial = !Cache.user.isLogined || Cache.user.param.isTutorial;
		for(int i = 0; i < btnComps.Length; ++i){
			btnComps[i].SetEnabled(!isTutorial);
		}

		//バッヂ更新
		UpdateFooterButtonBadge();

		switch(AppMgrs.page.currentPageInfo.pageCtrl.pageDispOpt.pageId){
		case DEFINE_APP.PAGE_ID.HOME:
			UtilComponent.SetSpriteAtlasUV(sprHomeButton,   sprHomeButtonActive.name);
			break;
		case DEFINE_APP.PAGE_ID.CARD:
		// Cocktail road highlights the card button and reception game highlights the room button;
		// SetTutorialFotter maps them the same way.
		case DEFINE_APP.PAGE_ID.COCKTAILROAD:
			UtilComponent.SetSpriteAtlasUV(sprCardButton,   sprCardButtonActive.name);
			break;
		case DEFINE_APP.PAGE_ID.EPISODE:
			UtilComponent.SetSpriteAtlasUV(sprEpisodeButton,sprEpisodeButtonActive.name);
			break;
		case DEFINE_APP.PAGE_ID.ROOM:
		case DEFINE_APP.PAGE_ID.RECEPTION_GAME:
			UtilComponent.SetSpriteAtlasUV(sprRoomButton,   sprRoomButtonActive.name);
			break;
		case DEFINE_APP.PAGE_ID.SHOP:
			UtilComponent.SetSpriteAtlasUV(sprShopButton,   sprShopButtonActive.name);
			break;
		case DEFINE_APP.PAGE_ID.GACHA:
			UtilComponent.SetSpriteAtlasUV(sprGachaButton,  sprGachaButtonActive.name);
			break;
		default:
			break;
		}
	}

	private void OnHomeButton()
	{
		if(isProcess){return;}
		NextPage(new HomePageDisplayOption());
	}

	private void OnCardButton()
	{
		if(isProcess){return;}
		NextPage(new CardPageDisplayOption());
	}

	private void OnEpisodeButton()
	{
		if(isProcess){return;}
		NextPage(new StoryPageDisplayOption());
	}

	private void OnRoomButton()
	{
		if(isProcess){return;}
		NextPage(new RoomPageDisplayOption(false,false,false));
	}

	private void OnShopButton()
	{
		if(isProcess){return;}
		NextPage(new ShopPageDisplayOption());
	}

	private void OnGachaButton()
	{
		if(isProcess){return;}
		NextPage(new GachaPageDisplayOption());
	}

	private void NextPage(PageDisplayOption pageDisplayOpt)
	{
		// No navigation happens while a notice is active.
		if(AppMgrs.notice.IsActiveNotice())
		{
			return;
		}

		// Modals are hidden even when the tap turns out to target the current page.
		AppMgrs.modal.HideModalAll(()=>{});
		// A tap does nothing when both the page and its first panel match the current ones; the
		// same page with a different panel still navigates.
		if(pageDisplayOpt.pageId.Equals(AppMgrs.page.currentPageId)){
			if(pageDisplayOpt.firstPnlDispOpt.panelId.Equals(AppMgrs.page.currentPanelId)){
				return;
			}
		}

		AppMgrs.scene.Next(pageDisplayOpt);
	}

	public void SetFotterActive(bool isActive, Action callback = null)
	{
		// Without a tween group, the bar toggles at once and the callback runs synchronously.
		if(appearTweenGroup == null){
			gameObject.SetActive(isActive);
			if(callback != null){callback();}
			return;
		}

		// CheckFrontActive gets the new state up front; when hiding, it is called with false again
		// after the fade ends and the object is deactivated.
		AppMgrs.scene.CheckFrontActive(isActive);
		if(isActive){
			gameObject.SetActive(true);
			// The process count stays raised for the whole tween, so the button handlers refuse
			// taps until the completion callback lowers it.
			ProcessIncrement();
			appearTweenGroup.SetActive(true, ()=>{
				ProcessDecrement();
				if(callback != null){callback();}
			});
		}
		else{
			ProcessIncrement();
			appearTweenGroup.SetActive(false, ()=>{
				ProcessDecrement();
				gameObject.SetActive(false);
				AppMgrs.scene.CheckFrontActive(false);
				if(callback != null){callback();}
			});
		}
	}



	/* TUTORIAL */
	public void SetTutorialFotterButtonActive(bool isActive=false)
	{
		// Shows or hides all six buttons at once; the default hides them.
		UtilComponent.SetActive(btnComps, isActive);
	}
	public void SetTutorialFotter(DEFINE_APP.PAGE_ID pageId)
	{
		ButtonComponent target = null;
		Action cb = null;
		switch(pageId){
		case DEFINE_APP.PAGE_ID.HOME:
			target = homeButton;
			cb = this.OnHomeButton;
			break;
		case DEFINE_APP.PAGE_ID.CARD:
		case DEFINE_APP.PAGE_ID.COCKTAILROAD:
			target = cardButton;
			cb = this.OnCardButton;
			break;
		case DEFINE_APP.PAGE_ID.EPISODE:
			target = episodeButton;
			cb = this.OnEpisodeButton;
			break;
		case DEFINE_APP.PAGE_ID.ROOM:
		case DEFINE_APP.PAGE_ID.RECEPTION_GAME:
			target = roomButton;
			cb = this.OnRoomButton;
			break;
		case DEFINE_APP.PAGE_ID.SHOP:
			target= shopButton;
			cb = this.OnShopButton;
			break;
		case DEFINE_APP.PAGE_ID.GACHA:
			target = gachaButton;
			cb = this.OnGachaButton;
			break;
		default:
			break;
		}

		// Page ids with no case leave target null, and nothing happens.
		if(target != null){
			// The original is enabled only for the copy call and then disabled. Tapping the copy
			// hides the copy, re-shows the original and runs the same handler as a normal tap; the
			// copy is registered as a mask object.
			target.SetEnabled(true);
			ButtonComponent copyBtn = AppMgrs.tutorial.TutorialCopyButton(target.transform);
			target.SetEnabled(false);
			copyBtn.BtnInit(
				()=>{
					UtilComponent.SetActive(copyBtn, false);
					UtilComponent.SetActive(target, true);
					cb();
				}
			);
			AppMgrs.tutorial.AddMaskObject(copyBtn.transform, true);
		}
	}
}
