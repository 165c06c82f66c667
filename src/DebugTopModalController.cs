/*
 * Debug menu modal that wires its buttons to test actions and decides which buttons a user may
 * see. On instantiation it labels the user ID, binds handlers and hides buttons based on login,
 * tutorial state and loaded master tables. Its handlers call debug web API endpoints, open other
 * debug modals or pages, feed fixed notice data into the notice manager, show loaders for a set
 * time, or delete local cache and master files and reboot. Handlers that change screens close this
 * modal first or just after they request the next page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// ModalDebugScript
/// </summary>
public class DebugTopModalController : ModalController
{

	[SerializeField, Header("ButtonComponent")]
	private ButtonComponent debugModalEnd = null;
	[SerializeField]
	private ButtonComponent recoverHp = null;
	[SerializeField]
	private ButtonComponent btnTestStory = null;
	[SerializeField]
	private ButtonComponent templateListBtn = null;
	[SerializeField]
	private ButtonComponent gainItemButton = null;
	[SerializeField]
	private ButtonComponent gainAllMaterialsButton = null;
	[SerializeField]
	private ButtonComponent fontModalBtn = null;
	[SerializeField]
	private ButtonComponent userRankUpButton = null;
	[SerializeField]
	private ButtonComponent charaTrustRankUpButton = null;
	[SerializeField]
	private ButtonComponent charaTrustRankUpMaxButton = null;
	[SerializeField]
	private ButtonComponent charaTrustRankUpSpecialButton = null;
	[SerializeField]
	private ButtonComponent charaTrustRankUpMaxSpecialButton = null;
	[SerializeField]
	private ButtonComponent textMarqueeButton = null;
	[SerializeField]
	private ButtonComponent btnGainAllItemFull = null;
	[SerializeField]
	private ButtonComponent btnLoadingTips = null;
	[SerializeField]
	private ButtonComponent btnLoadingManga = null;
	[SerializeField]
	private ButtonComponent btnLoadingChara = null;
	[SerializeField]
	private ButtonComponent btnTimingGameDebug = null;
	[SerializeField]
	private ButtonComponent btnPuzzleTouchGameDebug = null;
	[SerializeField]
	private ButtonComponent btnTitle = null;
	[SerializeField]
	private ButtonComponent btnResourceDownLoadAll = null;
	[SerializeField]
	private ButtonComponent btnSkipTutorialMode = null;
	[SerializeField]
	private ButtonComponent btnTestNotice = null;
	[SerializeField]
	private ButtonComponent btnMentenance = null;
	[SerializeField]
	private ButtonComponent btnTwitterLink = null;
	[SerializeField]
	private ButtonComponent btnSubTutorial = null;
	[SerializeField]
	private ButtonComponent btnCacheDelete = null;
	[SerializeField]
	private ButtonComponent btnMasterDelete = null;
	[SerializeField]
	private ButtonComponent btnUserDelete = null;
	[SerializeField]
	private ButtonComponent btnMoviePlay = null;

	[SerializeField]
	private Text txtUserID = null;

	[SerializeField]
	private Text txtTutorialMode = null;
	[SerializeField]
	private ButtonComponent[] btnsUnlogin;


	//======================================================================
	//初期化処理:以下オーバーライド化させる場合がある関数
	//======================================================================

	//----------------Instantiate後の初期化処理----------------

	/// <summary>
	/// ViewActionInstantiate
	/// </summary>
	protected override void ViewActionInstantiate()
	{
		// Labels and buttons are set up before the base class runs its own instantiate handling.
		InitializeModal();
		base.ViewActionInstantiate();
	}


	// =========================================================================== //
	/// <summary>
	/// @InitializeModal
	/// 変更前:InitializeMenuModal
	/// </summary>
	void InitializeModal()
	{
		//----------------ラベル----------------
		UtilComponent.SetLabel(txtUserID, string.Format("USER ID : {0}", Cache.user.param.userId));

		//----------------ボタン----------------

		//モーダル終了ボタン
		debugModalEnd.BtnInit(
			new BtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, CallDebugModalEnd), 
			ButtonComponent.Trigger.OnClick);

		// Each button is bound in one of two ways: a BtnOption that adds the DONE sound effect, or
		// a bare handler.
		recoverHp.BtnInit(
			new BtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, CallRecoverHpDebugButton),
			ButtonComponent.Trigger.OnClick);

		btnUserDelete.BtnInit(OnUserDeleteButton, ButtonComponent.Trigger.OnClick);
		btnCacheDelete.BtnInit(OnCacheDeleteButton,ButtonComponent.Trigger.OnClick);
		btnMasterDelete.BtnInit (OnMasterDelete, ButtonComponent.Trigger.OnClick);
			
		//テンプレート画面を開くボタン
		templateListBtn.BtnInit(
			new BtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, CallFromTemplateListBtn),
			ButtonComponent.Trigger.OnClick);

		//アイテム付与ボタン
		gainItemButton.BtnInit(OnGainItemButton, ButtonComponent.Trigger.OnClick);

		gainAllMaterialsButton.BtnInit(OnGainAllMaterialsButton, ButtonComponent.Trigger.OnClick);

		//フォント確認画面開くボタン
		fontModalBtn.BtnInit(OpenFontModal, ButtonComponent.Trigger.OnClick);

		//ユーザーランクアップ解放通知ボタン
		userRankUpButton.BtnInit(OnUserRankUpButton, ButtonComponent.Trigger.OnClick);

		//キャラ信頼度ランクアップ解放通知ボタン
		charaTrustRankUpButton.BtnInit(OnCharaTrustRankUpButton, ButtonComponent.Trigger.OnClick);

		//キャラ信頼度ランクアップ解放通知ボタン(最大)
		charaTrustRankUpMaxButton.BtnInit(OnCharaTrustRankUpMaxButton, ButtonComponent.Trigger.OnClick);

		//キャラ信頼度ランクアップ解放通知ボタン(特別ランク)
		charaTrustRankUpSpecialButton.BtnInit(OnCharaTrustRankUpSpecialButton, ButtonComponent.Trigger.OnClick);

		//キャラ信頼度ランクアップ解放通知ボタン(最大特別ランク)
		charaTrustRankUpMaxSpecialButton.BtnInit(OnCharaTrustRankUpMaxSpecialButton, ButtonComponent.Trigger.OnClick);

		//本文に流すテキスト（マーキー）
		textMarqueeButton.BtnInit(OnTextMarqueeModal, ButtonComponent.Trigger.OnClick);

		btnMentenance.BtnInit(OnMentenance, ButtonComponent.Trigger.OnClick);
		btnTwitterLink.BtnInit(OnTwitterLink, ButtonComponent.Trigger.OnClick);
		btnSubTutorial.BtnInit(OnTestSubTutorial, ButtonComponent.Trigger.OnClick);
		// The modal is hidden before the scene changes, and the true flag is passed on to the
		// scene manager with the movie page option.
		btnMoviePlay.BtnInit(() => {
			HideModal();
			AppMgrs.scene.Next(new MoviePlayPageDisplayOption(), true);
		}, ButtonComponent.Trigger.OnClick);

		// Every ButtonComponent under this object is gathered, including the ones bound above, so
		// the visibility rule applies to all of them.
		ButtonComponent[] btns = GetComponentsInChildren<ButtonComponent>();
		for(int i = 0; i < btns.Length; i++){
			// A button stays visible only if the user is logged in and not in the tutorial, or if
			// it is listed in btnsUnlogin. For example, a logged-out user sees only the
			// btnsUnlogin buttons.
			bool check = Cache.user.isLogined && !Cache.user.param.isTutorial;
            check = check || btnsUnlogin.Contains( btns[i] );
            UtilComponent.SetActive(btns[i], check);
		}

		// The three loader preview buttons need the chara, loading tips and loading manga master
		// tables, and all three must exist.
		bool isMstLoading = Cache.mst.Exists("m_chara") && Cache.mst.Exists("m_front_loading_tips")
			&& Cache.mst.Exists("m_front_loading_manga");
		
		// This runs after the login loop, so for these three buttons it overrides whatever that
		// loop decided.
		UtilComponent.SetActive(new MonoBehaviour[]{ btnLoadingTips, btnLoadingManga, btnLoadingChara}, isMstLoading);
		// Handlers are bound only when the buttons are shown, so hidden loader buttons never get a
		// click action.
		if(isMstLoading){
			btnLoadingTips.BtnInit(OnLoadingTips, ButtonComponent.Trigger.OnClick);
			btnLoadingManga.BtnInit(OnLoadingManga, ButtonComponent.Trigger.OnClick);
			btnLoadingChara.BtnInit(OnLoadingChara, ButtonComponent.Trigger.OnClick);
		}
	}


	//モーダル終了処理
	void CallDebugModalEnd()
	{
		// The modal is closed through its display option, with a null callback.
		modalDispOpt.HideModal(null);
	}

	/// <summary>
	/// HP回復 API処理
	/// </summary>
	void CallRecoverHpDebugButton()
	{
		// The HP restore is delegated to RecoverHpApi, which sends the request.
		RecoverHpApi();
	}

	/// <summary>
	/// Sends an empty request to the debug HP recovery endpoint, using the Normal loader, and
	/// reports the result in RecoverHpApiSuccess.
	/// </summary>
	void RecoverHpApi()
	{
		//WebAPI準備
		IDictionary<object, object> dicRequest = new Dictionary<object, object>();

		ApiAccess access = new ApiAccess("debug/user/recover_hp", dicRequest, RecoverHpApiSuccess);
		AppMgrs.access.AccessSet(access, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	void RecoverHpApiSuccess(Access access, AppData resultData)
	{
		// Reuses the shared one-button modal prefab, with an empty title and a fixed message.
		var option = new ModalDisplayOption("Prefabs/Modal/Common/OneBtnModal");
		option.option["title"] = string.Empty;
		option.option["message"] = "HP全回復しました";
		AppMgrs.scene.ShowModal(option);
	}

	/// <summary>
	/// キャラストーリー読み込み test
	/// </summary>
	void CallStoryDebugButton()
	{
		// The modal is closed here through its display option, and TestStoryStart then calls
		// HideModal again before moving on.
		modalDispOpt.HideModal(null);
		TestStoryStart();
	}

	void TestStoryStart()
	{
		var mst = Cache.mst;

		// Fixed main story episode ID, used as the key into the storyMainEpisode master.
		int STORY_MAIN_ID_TEST = 101001;

		HideModal();

		// Moves to the adventure page and opens the chosen episode's panel, passing true flags to
		// both the panel option and Next.
		AppMgrs.scene.Next( new AdventurePageDsiplayOption(),
			new AdventurePanelDisplayOption(mst.storyMainEpisode[STORY_MAIN_ID_TEST],true), true);
	}

	//TemplateList_Btnを押すと、テンプレート一覧画面に行く
	void CallFromTemplateListBtn()
	{
		modalDispOpt.HideModal(null);
		// Opens the debug template page together with its top panel.
		AppMgrs.scene.Next(new DebugTemplatePageDisplayOption(), new DebugTemplateTopPanelDisplayOption(),true);
	}


	//--------------------ユーザ関連-----------------------

	void OnGainItemButton()
	{
		// The gain item modal gets a callback that shows a plain success message after the grant.
		AppMgrs.scene.ShowModal(new DebugGainItemModalDisplayOption(() =>
		{
			AppMgrs.modal.ShowOneBtnModal("DEBUG", "Gain Item Success.", null);
		}));
	}

	/// <summary>
	/// Builds one gain_item request per target: game coins, free paid coins, then every item in the
	/// item master. Each value is set to that item's limitCount.
	/// </summary>
	void OnGainAllItem()
	{
		List<Dictionary<object, object>> param_send_list = new List<Dictionary<object, object>>();
		param_send_list.Add (new Dictionary<object, object> { { "target_item", "game_coin" }, { "value", ITEM.GetIItem(DEFINE_APP.ITEM_TYPE.GAME_COIN).limitCount } });
		param_send_list.Add (new Dictionary<object, object> { { "target_item", "free_paid_coin" }, { "value", ITEM.GetIItem(DEFINE_APP.ITEM_TYPE.FREE_PAID_COIN).limitCount } });

		foreach(var item in Cache.mst.item){
			int item_id = item.Value.itemId;
			IItem ii = ITEM.GetIItem(DEFINE_APP.ITEM_TYPE.ITEM, item_id);
			param_send_list.Add(new Dictionary<object, object> { { "target_item", item_id }, { "value", ii.limitCount } }); 
		}

		// Each entry is queued as its own API request. Only the last one gets a callback that
		// shows the success modal. For example, with 2 currencies and 3 items, only index 4 of 0
		// to 4 reports.
		for(int i = 0; i < param_send_list.Count; ++i){
			// Every request needs a delegate, so all but the last get a lambda that does nothing.
			Action<ServerAccess, AppData> apiProc = null;
			if(i == param_send_list.Count - 1){
				apiProc = (_access, _appData)=>{
					AppMgrs.scene.modalMgr.ShowOneBtnModal("成功", "全アイテム付与しました。");
				};
			}else{
				apiProc = (_access, _appData)=>{
				};
			}
			var api_gain_item = new ApiAccess("debug/user/gain_item", param_send_list[i], apiProc);
			AppMgrs.access.AccessSet(api_gain_item, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
		}
	}

	void OnGainAllMaterialsButton()
	{
		// Fixed material item IDs, sent as strings in the target_item field.
		string[] matlList = {"101", "102", "103", "104", "105", "106", "107", "108", "109", "601"};
		// Starts as the do-nothing callback. It is swapped once the loop reaches the last index,
		// so earlier requests keep ActionNone.
		Action<ServerAccess, AppData> successApiProc = ActionNone;

		for (int i = 0; i < matlList.Length; ++i)
		{
			// With 10 IDs, only the request at index 9 gets SuccessGainAllMaterials.
			if (i == matlList.Length - 1)
			{
				successApiProc = SuccessGainAllMaterials;
			}
			string itemId = matlList[i];
			// The value field is sent as the string "500", not an integer.
			var api_gain_item = new ApiAccess("debug/user/gain_item",
				new Dictionary<object, object> {
					{"target_item", itemId},
					{"value", "500"}
				},
				successApiProc);
			AppMgrs.access.AccessSet(api_gain_item, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
		}
	}

	/// <summary>
	/// Empty success callback for the gain requests that should report nothing.
	/// </summary>
	void ActionNone(ServerAccess access, AppData data)
	{
	}

	void SuccessGainAllMaterials(ServerAccess access, AppData data)
	{
		// Called only from the final material request, which is queued after the others.
		AppMgrs.scene.modalMgr.ShowOneBtnModal("成功", "すべてのマテリアルの所持数が30になりました");
	}

	//--------------------フォント-----------------------
	void OpenFontModal()
	{
		// Loads the debug font check modal prefab from its resource path.
		ModalDisplayOption mdo = new ModalDisplayOption("Prefabs/Modal/Debug/FontModal");
		AppMgrs.scene.ShowModal(mdo);
	}

	//--------------------マーキー-----------------------
	void OnTextMarqueeModal()
	{
		// Opens the debug marquee text modal by prefab path, in the same way as the font modal.
		ModalDisplayOption mdo = new ModalDisplayOption("Prefabs/Modal/Debug/TextMarqueeModal");
		AppMgrs.scene.ShowModal(mdo);
	}

	// ========================== <twitter><link> ========================== //
	void OnTwitterLink(){

		// Moves to the debug link panel first, then hides this modal.
		AppMgrs.scene.Next(new DebugTwitterLinkPanelDisplayOption());
		HideModal();
	}


	//----------ユーザーランク解放通知ボタンタップ----------------
	void OnUserRankUpButton()
	{
		// Builds dummy rank-up data: before_rank is the current rank and after_rank is one higher.
		// For example, rank 12 gives 12 to 13.
		TreeData dicParam = TreeData.Map;
		int rank = Cache.user.param.rank;
		dicParam["before_rank"] = rank;
		dicParam["after_rank"] = rank + 1;

		TreeData contentsArray = TreeData.Array;
        // Random.Range with ints excludes the maximum, so this adds 2 to 5 numbered messages.
        // Indexing the array with -1 appends each one.
        for (int i = UnityEngine.Random.Range(2, 6), n = 0; n < i; ++n)
		{
            string msgstr = string.Format("解放されたコンテンツ通知{0}", n+1); 
			contentsArray[-1] = msgstr;

		}
		dicParam["unlock_info"] = contentsArray;
	}



	//カードランクアップボタンタップ
	void OnCharaTrustRankUpButton()
	{
		// Each trust rank-up handler returns with an error modal when the user owns no characters.
		// GetDummyCharaTrustRankUpData needs at least one character to pick from.
		if(Cache.user.chara.Count.Equals(0))
		{
			AppMgrs.modal.ShowOneBtnModal("ERROR","ユーザーキャラを所持している状態で行ってください");
			return;
		}
	}

	//カードランクアップボタンタップ(最大)
	void OnCharaTrustRankUpMaxButton()
	{
		if(Cache.user.chara.Count.Equals(0))
		{
			AppMgrs.modal.ShowOneBtnModal("ERROR","ユーザーキャラを所持している状態で行ってください");
			return;
		}
	}
	//カードランクアップボタンタップ
	void OnCharaTrustRankUpSpecialButton()
	{
		if(Cache.user.chara.Count.Equals(0))
		{
			AppMgrs.modal.ShowOneBtnModal("ERROR","ユーザーキャラを所持している状態で行ってください");
			return;
		}
	}

	//カードランクアップボタンタップ(最大)
	void OnCharaTrustRankUpMaxSpecialButton()
	{
		if(Cache.user.chara.Count.Equals(0))
		{
			AppMgrs.modal.ShowOneBtnModal("ERROR","ユーザーキャラを所持している状態で行ってください");
			return;
		}
	}

	//解放通知ダミーデータ作成
	AppData GetDummyCharaTrustRankUpData(bool isTrustRankMax, bool isSpecial)
	{
		//所持しているキャラクターからランダムに選出して設定
		int charaId = Cache.user.chara[Cache.user.chara.Keys.ToList()[UnityEngine.Random.Range(0,Cache.user.chara.Keys.Count)]].charaId;
		int beforeTrustRank = 0;
		// The character is then looked up again by its charaId, which is used as a key into the
		// same dictionary.
		int afterTrustRank = Cache.user.chara[charaId].trustMaxRank;
		// A trustMaxRank of 0 is treated as a maximum of 20.
		if(afterTrustRank.Equals(0))
		{
			afterTrustRank = 20;
		}
		// When not asking for the maximum rank, the target is drawn from 2 up to the maximum
		// inclusive. For example, with a maximum of 20 it might pick 7, which gives a before rank
		// of 6.
		if(!isTrustRankMax)
		{
			afterTrustRank = UnityEngine.Random.Range(2, afterTrustRank+1);
		}
		// The before rank is always one below the after rank, so the dummy shows a single step up.
		beforeTrustRank = afterTrustRank -1;

		TreeData dicParams = TreeData.Map;
		dicParams["chara_id"] = charaId;
		dicParams["before_trust_rank"] = beforeTrustRank;
		dicParams["after_trust_rank"] = afterTrustRank;
		// The special flag is sent as 1 or 0, not as a bool.
		dicParams["special_flg"] = isSpecial ? 1 : 0;

		TreeData contentsArray = TreeData.Array;
        // Uses the same 2-to-5 random unlock message list as the user rank-up dummy.
        for (int i = UnityEngine.Random.Range(2, 6), n = 0; n < i; ++n)
		{
            string msgstr = string.Format("解放されたコンテンツ通知{0}", n+1); 
			contentsArray[-1] = msgstr;
		}
		dicParams["unlock_info"] = contentsArray;

		return dicParams;
	}

	public void OnTestNotice(){
		// Fixed sample server notice payload that exercises the normal, user rank-up, trust
		// rank-up, mission, released episode and reward notice sections.
		string strjson = @"{
	        ""normal"": [
				{
	                ""title"": ""タイトル１"",
	                ""message"": ""メッセージ1"",
	                ""voice_name"": """"
                }, {
                    ""title"": ""タイトル2"",
                    ""message"": ""メッセージ2"",
                    ""voice_name"": """"
	            }
			],
	        ""user_rank_up"": {
	                ""before_rank"": 5,
	                ""after_rank"": 7,
	                ""main_episode_ids"": [101000, 101001, 101002]
	        },
	        ""chara_trust_rank_up"": {
	                ""3"": {
	                        ""chara_voice_ids"": [10031805],
	                        ""chara_radio_ids"":   [1003001, 1003002, 1003003],
	                        ""chara_costume_ids"": [1003001, 1003002],
	                        ""chara_episode_ids"": [1003001, 1003002, 1003003]
	                },
	                ""6"": {
	                        ""chara_voice_ids"": [10041805],
	                        ""chara_radio_ids"":   [1006001, 1006002, 1006003],
	                        ""chara_costume_ids"": [1006001, 1006002]
	                }
	        },
	        ""mission"": {
	          ""mission_ids"":[1,2,3]
	        },
	        ""released_episode"": {
	          ""main_episode_ids"":[101012]
	        },
	        ""reward"": [{
	          ""title"":""ストーリー読破報酬"",
	          ""message"":""ストーリ読破報酬を受け取りました。\nプレゼントBOXを確認してください。"",
	          ""reward"":[
				{
		          ""item_type"": ""3"",
		          ""item_id"": ""0"",
		          ""item_qty"": ""100""
				}
			  ]
	        }]
		}";
		// The JSON is parsed and queued in the notice manager before ShowNotice displays it, so
		// this order must be kept.
		NoticeManager.instance.AddServerNotice(MiniJsonData.Deserialize(strjson));
		NoticeManager.instance.ShowNotice();
	}

	//--------------------メンテナンス-----------------------
	void OnMentenance()
	{
		// The modal is hidden, then the scene moves to the maintenance page with a fixed sample
		// message, passing -1 for all three numeric arguments.
		HideModal();
		string message = "いつも「カクテル王子」をご利用いただき\n誠にありがとうございます。\n\n本日14:00より実施中の定期メンテナンスを下記の通り延長させていただきます。\n\n<color=#00cfff>メンテナンス終了予定日時\n2017年3月30日（水）14:00</color>\n\nお客様にはご迷惑をおかけいたしますが、\nご理解のほどよろしくお願いいたします。";
		AppMgrs.scene.Next(new MaintenancePageDisplayOption(message, -1, -1, -1), true);
	}


	void OnTapPuzzleTouchGameBtn()
	{
		// A null context means the needed reception data is absent. GetDummyReceptionContextData
		// has already shown the guidance modal, so nothing more happens here.
		ReceptionContext context = GetDummyReceptionContextData();
		if (context == null)
		{
			return;
		}
		// Wraps the reception game page in a mini game scene option and loads that level. The
		// false flag passed to the page option is kept as given.
		MiniGameSceneDisplayOption sceneDispOpt = new MiniGameSceneDisplayOption(new ReceptionGamePageDisplayOption(context, false));
		AppMgrs.app.LoadLevel(sceneDispOpt, false);
	}

	//接客ゲーム用ダミーデータ作成
	ReceptionContext GetDummyReceptionContextData()
	{
		// Needs the current room's special customer, which is only present after visiting the
		// room. Without it the user is told how to get one.
		if (Cache.user.room.reception == null || Cache.user.room.reception.customer == null)
		{
			AppMgrs.modal.ShowOneBtnModal("すみません", "すみません、特別客のデータ取得のために\n一旦ルームに入ってください。もし特別客がいなかったら、\nタイミングゲームをやって特別客を出現させてください。\nデバッグモードであれば、タイミングゲーム中\n画面左上タップでゲームをスキップできます", () =>
			{
				HideModal();
				PageDisplayOption roomPageDispOpt = new RoomPageDisplayOption(false, false, false);
				// When the room page and its first panel are already showing, the callback only
				// closes this modal and does not navigate again.
				if (roomPageDispOpt.pageId.Equals(AppMgrs.page.currentPageId)
					&& roomPageDispOpt.firstPnlDispOpt.panelId.Equals(AppMgrs.page.currentPanelId))
				{
					return;
				}
				AppMgrs.scene.Next(roomPageDispOpt, true);
			});
			return null;
		}

		// Fixed dummy values: stamina rate 1, attribute bonus 1 and double selection turned off,
		// with the user's main deck index.
		ReceptionContext context = new ReceptionContext();
		context.staminaRate = 1;
		context.deckIndex = Cache.user.param.mainDeck.deckNo;
		context.isEnableSelectDouble = false;
		context.attributeBonus = 1;

		//特別客データ
		var customer = Cache.user.room.reception.customer;
		TreeData customerParams = TreeData.Map;
		// Customer fields are copied from the cached special customer into the tree format that
		// ReceptionCustomerData parses.
		customerParams["time_limit"] = customer.leaveTime.ToString();
		customerParams["battle_count"] = customer.receptionCount;
		customerParams["customer_param_id"] = customer.mstCustomerParamSpecial.customerParamId;
		customerParams["current_hp"] = customer.customerCurrentHp;
		customerParams["max_hp"] = customer.customerMaxHp;
		ReceptionCustomerData customerData = new ReceptionCustomerData(customerParams, DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL);
		// The mini game ID is forced to a fixed value rather than read from the customer.
		customerData.SetMiniGameId(2503);

		//サポート情報
		TreeData supportParams = TreeData.Map;
		// Support info combines the user's own ID, rank and main deck leader card with fixed skill
		// and attribute values and placeholder text.
		supportParams["is_follow"] = 1;
		supportParams["user_id"] = Cache.user.param.userId;
		supportParams["rank"] = Cache.user.param.rank;
		supportParams["main_deck_no"] = Cache.user.param.mainDeckId;
		supportParams["main_leader_card_unique_id"] = Cache.user.param.mainDeck.leaderCardUniqueId;
		supportParams["main_leader_card_id"] = Cache.user.param.mainDeck.leaderCardData.cardId;
		supportParams["main_leader_card_lv"] = Cache.user.param.mainDeck.leaderCardData.level;
		supportParams["main_leader_card_is_evolved"] = 0;
		supportParams["main_leader_card_leader_skill_id"] = 1;
		supportParams["main_leader_card_action_skill_id"] = 1;
		supportParams["main_leader_card_attr_value_red"] = 100;
		supportParams["main_leader_card_attr_value_blue"] = 100;
		supportParams["main_leader_card_attr_value_yellow"] = 100;
		supportParams["nickname"] = "テスト";
		supportParams["comment"] = "テストコメント";
		// Uses the same fixed game ID as the customer above.
		supportParams["my_game_id"] = 2503;
		ReceptionSupportInfo supportInfo = new ReceptionSupportInfo(supportParams);

		context.selectedCustomer = customerData;
		context.supportInfo = supportInfo;
		return context;
	}

	void OnTapTimingGameDebugBtn()
	{
		// Opens the debug timing game test modal from its prefab path.
		ModalDisplayOption mdo = new ModalDisplayOption ("Prefabs/Modal/Debug/DebugTimingGameTestModal");
		AppMgrs.scene.ShowModal (mdo);
	}


	//タイトル遷移
	void OnTapTitleBtn()
	{
		// Returning to the title is done by a full app reboot.
		AppMgrs.app.Reboot();
	}

	void OnLoadingTips(){
		// Each loader preview runs the Loading coroutine with its own loader type and the default
		// 30 seconds.
		StartCoroutine(Loading(DEFINE_APP.ACCESS.LOADER_TYPE.TIPS));
	}
	void OnLoadingManga(){
		StartCoroutine(Loading(DEFINE_APP.ACCESS.LOADER_TYPE.MANGA));
	}
	void OnLoadingChara(){
		StartCoroutine(Loading(DEFINE_APP.ACCESS.LOADER_TYPE.CHARA));
	}
	void OnResourceDownLoadAll(){
		// Queues a download of every file in the cached resource list through the access keeper,
		// using the CHARA loader type.
		var resDn = new ResourceDownLoad (null);
		resDn.AddFileList(Cache.resource.fileAllList, true);
		AppMgrs.access.AccessKeeperSet(resDn, DEFINE_APP.ACCESS.LOADER_TYPE.CHARA, false);
	}

	/// <summary>
	/// Shows the loader, waits for the given time (default 30 seconds, scaled by Time.timeScale),
	/// then hides it. If this component is disabled, Unity stops the coroutine before HideLoader
	/// runs.
	/// </summary>
	IEnumerator Loading(DEFINE_APP.ACCESS.LOADER_TYPE loaderType, float time = 30){
		AppMgrs.access.ShowLoader(loaderType);
		yield return new WaitForSeconds(time);
		AppMgrs.access.HideLoader(loaderType);

	}

	void OnTutorialSkipMode()
	{
	}

	void SetTutorialSkipLable()
	{
		// Shows the current tutorial mode as text after a "TUTORIAL " prefix.
		UtilComponent.SetLabel(txtTutorialMode, "TUTORIAL " + AppMgrs.tutorial.tutorialMode.ToString());
	}


	//--------------------ユーザ削除/キャッシュ削除-----------------------
	//ユーザー削除
	protected void OnUserDeleteButton()
	{
	}

	//キャッシュ削除
	protected void OnCacheDeleteButton()
	{
		// Asks for confirmation with the two-button modal. Only the DONE button runs DeleteCache,
		// and CANCEL just closes.
		ModalDisplayOption mdo = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal");
		mdo.option["title"] = "キャッシュ削除選択";
		mdo.option["message"] = "キャッシュを削除しますか";

		mdo.action = new Dictionary<BTN_TYPE, ModalBtnOption>
		{ 
			{ BTN_TYPE.DONE, new ModalBtnOption("はい", DEFINE_APP.SE_ID.DONE, DeleteCache, true) },
			{ BTN_TYPE.CANCEL, new ModalBtnOption("いいえ", DEFINE_APP.SE_ID.CANCEL, (opt) => { }, true) }
		};
		AppMgrs.scene.ShowModal(mdo);
	}

	// マスタ削除.
	protected void OnMasterDelete()
	{
		// Deletes only the mst folder under the temp path. The app then reboots once the user
		// dismisses the modal.
		UtilFile.DirDelete(DEFINE_APP.FILE.TEMP_PATH + "mst/");

		AppMgrs.modal.ShowOneBtnModal("マスター削除", "マスター削除しました。再起動します。", ()=>
			{AppMgrs.app.Reboot();});
	}


	/// <summary>
	/// Receives the confirming modal's display option, which it does not read.
	/// </summary>
	void DeleteCache(ModalDisplayOption mdo)
	{
		//キャッシュ削除
		UtilFile.DirDelete(DEFINE_APP.FILE.TEMP_PATH, DEFINE_APP.FILE.DELETE_CACHE_IGNORE_DIR);

		AppMgrs.app.Reboot();
	}

	//強制再起動モーダル
	void ForceRebootModal(ModalDisplayOption mdo)
	{
		// The option passed in is replaced with a new one. Both buttons call this method again, so
		// closing the modal reopens it until the app restarts.
		mdo = new ModalDisplayOption("Prefabs/Modal/Common/OneBtnModal");
		mdo.action = new Dictionary<BTN_TYPE, ModalBtnOption>
		{ 
			{ BTN_TYPE.DONE, new ModalBtnOption("決定", DEFINE_APP.SE_ID.DONE, ForceRebootModal, true) },
			{ BTN_TYPE.CANCEL, new ModalBtnOption("閉じる", DEFINE_APP.SE_ID.CANCEL, ForceRebootModal, true) }
		};
		mdo.option["title"] = "再起動";
		mdo.option["message"] = "アプリを再起動してください。";
		AppMgrs.scene.ShowModal(mdo);
	}

	void OnTestSubTutorial(){
		// Opens the debug sub-tutorial modal from its prefab path.
		var mdo = new ModalDisplayOption("Prefabs/Modal/Debug/DebugSubTutorialModal");
		AppMgrs.scene.ShowModal(mdo);
	}
}
