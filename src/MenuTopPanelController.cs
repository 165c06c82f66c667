/*
 * Sets up the menu top panel, binding each menu button to a scene transition or a modal and
 * filling two banner lists. The debug button appears, and gets its callback, only when
 * MST_CONFIG.IS_DEBUG_MODE is set. The Twitter button is bound but then hidden. ViewInstantiated
 * is reported only after all of this setup.
 */
using System.Collections.Generic;

public class MenuTopPanelController : PanelController
{
	//----------Debug用
	[UnityEngine.HeaderAttribute("DEBUG用")]
	public ButtonComponent debugBtn;

	//----------
	[UnityEngine.HeaderAttribute("ButtonComponent用")]
	[UnityEngine.SerializeField]
	private ButtonComponent btnProfile;
	[UnityEngine.SerializeField]
	private ButtonComponent btnItem;
	[UnityEngine.SerializeField]
	private ButtonComponent btnFollower;
	[UnityEngine.SerializeField]
	private ButtonComponent btnConfig;
	[UnityEngine.SerializeField]
	private ButtonComponent btnHelp;
	[UnityEngine.SerializeField]
	private ButtonComponent btnTwitter;
	[UnityEngine.SerializeField]
	private ButtonComponent btnTakeOver;
	[UnityEngine.SerializeField]
	private ButtonComponent btnSupport;
	[UnityEngine.SerializeField]
	private ButtonComponent brnProtcol;

	//----------
	// バナー関連
	[UnityEngine.HeaderAttribute("ButtonComponent用")]
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject wrapBanner;

	// 通常バナー
	[UnityEngine.SerializeField]
	private BannerDataListView normalBannerDataListView;
	// キャンペーンバナー
	[UnityEngine.SerializeField]
	private BannerDataListView campaignBannerDataListView;

	protected override void ViewActionInstantiate()
	{
		//---------------------ボタンの初期化とコールバックのセット
		//初期化
		InitializePanel();

		// Visibility follows the same debug flag that decides, inside InitializePanel, whether the
		// debug callback is bound.
		debugBtn.SetActive(MST_CONFIG.IS_DEBUG_MODE); // デバッグモードでのみ表示させる

		//非表示
		btnTwitter.SetActive(false);

		// Reported only after the buttons and banners are set up.
		ViewInstantiated();
	}

	// 初期化
	private void InitializePanel()
	{
		if (MST_CONFIG.IS_DEBUG_MODE)
		{
			debugBtn.BtnInit(new BtnOption(() => CallFromDebugButton()));
		}

		btnProfile	.BtnInit(() => OnProfile());
		btnItem		.BtnInit(() => OnUserItem());
		btnFollower	.BtnInit(() => OnFollower());
		btnConfig	.BtnInit(() => OnConfig());

		btnHelp     .BtnInit(() => OnHelp());
		btnTwitter  .BtnInit(() => OnTwitter());
		btnTakeOver .BtnInit(() => OnTakeOver());
		btnSupport  .BtnInit(() => OnSupport());
		brnProtcol  .BtnInit(() => OnProtcol());

		// The two banner lists read different display places, MENU and MENU_BUTTOM.
		normalBannerDataListView.Init(MstBannerData.DISPLAY_PLACE_ID.MENU);			// 通常バナー
		campaignBannerDataListView.Init(MstBannerData.DISPLAY_PLACE_ID.MENU_BUTTOM);	// キャンペーンバナー
	}

	// 次のパネルへ（プロフィール）
	void OnProfile()
	{
		// Each navigation handler passes a new panel option to AppMgrs.scene.Next.
		AppMgrs.scene.Next(new ProfileTopPanelDisplayOption());
	}

	// アイテム画面
	void OnUserItem()
	{
		AppMgrs.scene.Next(new ItemTopPanelDisplayOption());
	}

	// フォロワー一覧表示画面
	void OnFollower()
	{
		AppMgrs.scene.Next(new FollowTopPanelDisplayOption());
	}

	// 通知画面
	void OnConfig()
	{
		AppMgrs.scene.Next(new ConfigTopPanelDisplayOption());
	}

	// メニューボタン押下
	private void OnMenuButton(ModalDisplayOption preModalDispOpt)
	{
		// The argument is ignored; the parameter lets this method serve as a modal button action,
		// as it does for the debug modal's cancel.
		ModalDisplayOption option = new ModalDisplayOption("Prefabs/Modal/Menu/MenuModal");
		option.option["title"] = "MENU";
		AppMgrs.scene.ShowModal(option);
	}

	// Twitter押下
	void OnTwitter()
	{
		AppMgrs.scene.Next(new TwitterLinkTopPanelDisplayOption());
	}

	// 引継ぎ押下
	private void OnTakeOver()
	{
		AppMgrs.scene.Next(new TakeOverTopPanelDisplayOption());
	}

	//サポートを選択（FAQヘ遷移）
	private void OnSupport()
	{
		AppMgrs.scene.Next(new HelpCategoryDetailPanelDisplayOption(DEFINE_APP.MENU.FAQ));
	}

	//ヘルプを選択
	private void OnHelp()
	{
		AppMgrs.scene.Next(new HelpTopPanelDisplayOption());
	}

	//プロトコルを選択
	private void OnProtcol()
	{
		// In the protocol modal the done action is empty and cancel hides the modal through
		// obj.HideModal(null).
		ProtcolModalDisplayOption opt = new ProtcolModalDisplayOption("Prefabs/Modal/Protcol/ProtocolModal", ProtcolModalController.ProtocolType.PROTOCOL);

		opt.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
		{
			{BTN_TYPE.DONE,		new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE,		(obj)=>{ }, true)},
			{BTN_TYPE.CANCEL,	new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL,	(obj)=>{ obj.HideModal(null); }, true)}
		};

		AppMgrs.scene.ShowModal(opt);
	}

	/// <summary>
	/// デバッグボタンの押下時に呼ぶ
	/// </summary>
	private void CallFromDebugButton()
	{
		// In the debug modal the done action is empty and cancel opens the menu modal through
		// OnMenuButton.
		ModalDisplayOption option = new ModalDisplayOption("Prefabs/Modal/Debug/DebugTopModal");
		option.action = new Dictionary<BTN_TYPE, ModalBtnOption>()
		{
			{BTN_TYPE.DONE,		new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.DONE,		(obj)=>{ }, true)},
			{BTN_TYPE.CANCEL,	new ModalBtnOption(string.Empty, DEFINE_APP.SE_ID.CANCEL,	OnMenuButton, true)}
		};
		AppMgrs.scene.ShowModal(option);
	}

}
