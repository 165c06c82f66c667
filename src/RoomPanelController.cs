/*
 * Runs the room screen through the PanelController lifecycle, with a RoomContext holding the state
 * that every stage shares. On first display, ViewActionPrep fetches the room from the server (the
 * user's own room or a visited one) and records its size and story. ResourcesDownload then queues
 * prefabs, voices and images and calls ViewPreped. ViewActionInstantiate preloads resources and
 * builds grids, background and furniture, and ViewActionWillAppear runs Launch, the sales modal,
 * notices and the gauge. When `displayed` is already true, each stage takes a shorter path that
 * reuses the built room. Leaving saves job objects and posts an update only when the history
 * changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Also registers itself as the pointing-device listener, though only onZoom acts on input.
/// </summary>
public class RoomPanelController : PanelController, RoomPointingDevice.IRoomPointingDeviceListener
{
	// ============================== Static ==============================

	// ============================== Public ==============================

	public RoomPanelController()
	{

	}

	// ============================== Parameter ==============================

	[Header("### Components")]
	[SerializeField] private RoomBackgroundInputModule bgInputModule;
	[SerializeField] private RoomOffsetBehavior offsetBehavior;

	// ============================== Property ==============================

	[Header("### Room Context")]
	[SerializeField] private RoomContext context = null;

	// ============================== Field ==============================

	private RoomPointingDevice pointingDevice;
	/// <summary>
	/// Decided in ViewActionInstantiate and cleared in Launched, so the sales modal plays at most
	/// once per launch.
	/// </summary>
	private bool isPlayDailySalesEffect;
	/// <summary>
	/// Copied from the notice manager during prep and read later by the tutorial rank-up branch and
	/// the check_user_rank_up command.
	/// </summary>
	private bool isUserRankUp;
	/// <summary>
	/// Set once in ViewActionPrep, and guards both ProcessIncrement there and ProcessDecrement in
	/// OnGaugeAnimationEnded, keeping the pair balanced.
	/// </summary>
	private bool isSpecialCustomerGaugeAnimation;

	// ============================== Call "PanelController" ==============================
	// ================================================================================
	// ViewActionPrep

	/// <summary>
	/// パネルの前処理
	/// </summary>
	protected override void ViewActionPrep()
	{
		// 表示が終了している
		if (displayed) {
			// 復帰時に受付モーダルを開く
			if (context.isKeepCommonCustomerModal) {
				// Cleared before opening, so the reception modal reopens only on the first return
				// after it was kept.
				context.isKeepCommonCustomerModal = false;
				// ResourcesDownload is the modal's callback, so preparation resumes only after the
				// modal finishes.
				context.sideMenu.OpenReceptionCommonCustomerModal(ResourcesDownload);

			} else if (context.isKeepSpecialCustomerModal) {
				context.isKeepSpecialCustomerModal = false;
				context.sideMenu.OpenReceptionSpecialCustomerModal(ResourcesDownload);

			} else {
				ResourcesDownload();
			}

			// A return to an already shown room skips the server fetch and reuses the cached room
			// data.
			return;
		}

		// ユーザーランクアップ
		isUserRankUp = AppMgrs.notice.isUserRankUp;

		RoomPanelDisplayOption option = GetOption<RoomPanelDisplayOption>();

		// ユーザーID
		context.ownerUserId = option.userId;

		// アクセスインジケータ
		DEFINE_APP.ACCESS.LOADER_TYPE loaderType = DEFINE_APP.ACCESS.LOADER_TYPE.Normal;

		// 臨時開放
		if (!option.isExtendRoomSize) {
			// Unless the room is being extended, the loader type comes from the panel's display
			// options.
			loaderType = panelDispOpt.baseLoaderType;
		}

		AppMgrs.access.ShowLoader(loaderType);

		context.SetupDebugMode();
		// The connecter must be prepared before GetUserRoom issues its request through it.
		context.connecter.Prepare(context);

		// ゲージアニメーションの初期化
		isSpecialCustomerGaugeAnimation = true;
		isSpecialCustomerGaugeAnimation &= !AppMgrs.tutorial.isTutorial;
		// True only outside a tutorial and when the gauge rises: before 40 and after 60 animates,
		// while 60 to 40 or 50 to 50 does not.
		isSpecialCustomerGaugeAnimation &= !option.beforeGaugePercentage.Equals(option.afterGaugePercentage);
		isSpecialCustomerGaugeAnimation &= option.beforeGaugePercentage < option.afterGaugePercentage;

		// ゲージアニメーションあり
		if (isSpecialCustomerGaugeAnimation) {
			ProcessIncrement();
		}

		// Keeps Update idle until Launch sets this back to true, since the pointing device does
		// not exist before then.
		context.isLaunched = false;

		GetUserRoom();
	}

	/// <summary>
	/// ユーザールーム取得
	/// </summary>
	private void GetUserRoom()
	{
		RoomPanelDisplayOption option = GetOption<RoomPanelDisplayOption>();

		// アクセスインジケータ
		DEFINE_APP.ACCESS.LOADER_TYPE loaderType = DEFINE_APP.ACCESS.LOADER_TYPE.Normal;

		// 臨時開放
		if (!option.isExtendRoomSize) {
			loaderType = panelDispOpt.baseLoaderType;
		}

		string uri;
		string[] changeKeys;
		Dictionary<object, object> args;

		// オーナー
		if (context.isOwner) {
			uri = "room/status/get_user_room";

			args = new Dictionary<object, object>() {
				{ "user_id", Cache.user.param.userId},
				{ "room_id", Cache.user.param.mainRoomId},
			};

			// Only the owner request passes these keys; the visitor request passes null and
			// different trailing flags.
			changeKeys = new string[] {
				"user_room_status",
				"user_room",
				"user_chara",
				"user_chara_costume",
				"user_room_deck",
				"user_room_item",
				"user_chara_radio"
			};

			// 自室
			context.connecter.AccessSet(uri, args, GetUserRoomSuccess, changeKeys, loaderType, false, false);

		} else {
			uri = "room/status/visit_other_room";

			args = new Dictionary<object, object>() {
				{ "user_id", Cache.user.param.userId},
				{ "target_user_id", context.ownerUserId}
			};

			// 訪問部屋
			context.connecter.AccessSet(uri, args, GetUserRoomSuccess, null, loaderType, true, true);
		}
	}

	/// <summary>
	/// ユーザールーム取得成功
	/// </summary>
	/// <param name="access">アクセス</param>
	/// <param name="appData">アプリデータ</param>
	private void GetUserRoomSuccess(ServerAccess access, AppData appData)
	{
		// ユーザールーム作成
		Cache.user.room.CreateUserRoomData(appData);
		// The context is refreshed from the freshly created cache before the main room data is
		// read below.
		context.UpdateUserRoomData();

		// ルームサイズ
		var data = Cache.user.room.GetMainRoomData();

		// The current size comes from the server data, while the max and min bounds below come
		// from fixed config constants.
		context.roomSize.width = data.width;
		context.roomSize.height = data.height;
		context.roomSize.depth = data.depth;

		context.roomSizeMax.width = MST_CONFIG.MAX_ROOM_WIDTH;
		context.roomSizeMax.height = MST_CONFIG.MAX_ROOM_HEIGHT;
		context.roomSizeMax.depth = MST_CONFIG.MAX_ROOM_DEPTH;

		context.roomSizeMin.width = MST_CONFIG.MIN_ROOM_WIDTH;
		context.roomSizeMin.height = MST_CONFIG.MIN_ROOM_HEIGHT;
		context.roomSizeMin.depth = MST_CONFIG.MIN_ROOM_DEPTH;

		// ルームストーリー
		SetRoomStory();

		// Runs for both owner and visitor, because SetRoomStory returns early for visitors.
		ResourcesDownload();
	}

	/// <summary>
	/// ルームストーリー設定
	/// </summary>
	private void SetRoomStory()
	{
		// Only the owner's room shows a story.
		if (!context.isOwner) {
			return;
		}

		// 画面遷移中
		if (RoomStaticData.saveRoomStoryData != null) {
			// A story saved by an earlier roll is reused, so moving between screens does not roll
			// again.
			context.story = RoomStaticData.saveRoomStoryData;
			return;
		}

		var storyData = Cache.user.room.common.GetStoryData();

		if (storyData != null) {
			// Unity's float Range includes both ends; with an appear rate of 30, a roll of 30.0 or
			// below shows the story, about 30% of the time.
			float percent = UnityEngine.Random.Range(0.0f, 100.0f);

			if (percent <= MST_CONFIG.BAR_STORY_BALLOON_APPEAR_RATE) {
				// Saved statically so later visits to this panel hit the early return above.
				context.story = storyData;

				// 画面遷移中
				RoomStaticData.saveRoomStoryData = storyData;
			}
		}
	}

	/// <summary>
	/// リソースダウンロード
	/// </summary>
	private void ResourcesDownload()
	{
		var userRoomAvatarData = Cache.user.room.GetMainRoomAvatarData();
		var cache = RoomResourcesCache.instance;

		// 初期部屋プレロード


		List<string> prefabPaths = new List<string>();

		// Only items not in storage are preloaded. Contains removes duplicates, so two items that
		// share a prefab add its path once.
		foreach (var v in Cache.user.room.item.Values) {
			if (!v.is_storaged) {
				var preloadPaths = cache.GetPreloadPathsOfRoomItem(v.room_item_id);

				for (int n = 0; n < preloadPaths.Count; n++) {
					if (!prefabPaths.Contains(preloadPaths[n])) {
						prefabPaths.Add(preloadPaths[n]);
					}
				}
			}
		}

		// Avatar costume paths are merged into the same deduplicated list as the items.
		foreach (var avatarData in userRoomAvatarData) {
			var preloadPaths = cache.GetPreloadPathsOfAvatar(avatarData.costumeId);

			for (int n = 0; n < preloadPaths.Count; n++) {
				if (!prefabPaths.Contains(preloadPaths[n])) {
					prefabPaths.Add(preloadPaths[n]);
				}
			}
		}

		// 他プレイヤーとは部屋内でインタラクションした時しか会話が見れないので気にせず部屋を正常なデータでロードしています
		panelDispOpt.preDownload.AddUnityAsset(prefabPaths.ToArray());

		// ===============================================================================
		// ボイス

		List<string> acbNames = new List<string>();
		Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> charaVoices = new Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>();
		var voiceManager = AppVoiceManager.instance;

		// Fills acbNames and charaVoices through ref, passing the inverse of ownership as its
		// second argument.
		voiceManager.GetAvatarVoice(userRoomAvatarData, !context.isOwner, 0, ref acbNames, ref charaVoices, true);
		context.charaVoices = charaVoices;
		preDownLoad.AddAcb(acbNames.ToArray(), AppCriAtom.BIND_TYPE.TEMP);

		// Each avatar's trust voice packages are queued as well, with the same TEMP binding.
		foreach (var avatar in userRoomAvatarData) {
			preDownLoad.AddAcb(AppMgrs.voice.GetTrustVoicePackageNames(avatar.charaId).ToArray(), AppCriAtom.BIND_TYPE.TEMP);
		}

		// ===============================================================================
		// 怪盗プレイアニメーション

		prefabPaths = new List<string>();

		foreach (var mstJobObjData in Cache.mst.room.jobObj.Values) {
			var typeData = mstJobObjData.mstJobObjType;

			// Job objects without a type record are skipped.
			if (typeData != null) {
				if (!prefabPaths.Contains(mstJobObjData.mstJobObjType.imagePath)) {
					prefabPaths.Add(typeData.imagePath);
					preDownLoad.AddImage(typeData.imagePath);
				}
			}
		}

		// Called synchronously once everything is queued, which lets the base lifecycle go on to
		// its download step.
		ViewPreped();
	}

	// ================================================================================
	// ViewActionInstantiate

	/// <summary>
	/// パネルの生成
	/// </summary>
	protected override void ViewActionInstantiate()
	{
		// cache
		RoomPanelDisplayOption option = GetOption<RoomPanelDisplayOption>();

		// オーナー確立
		RoomResourcesCache.instance.SetOwner(context.isOwner);

		// リスナーが閉じている
		if (displayed) {
			// The room is already built, so only the preloads run before the base instantiate, and
			// CreateRoom is skipped.
			ResourcesPreloadAvatar(() => {
				ResourcesPreloadItem(() => {
					base.ViewActionInstantiate();
				});
			});
			return;
		}

		// フラグ
		isPlayDailySalesEffect = true;
		// The sales effect needs daily sales data and never plays during a tutorial.
		isPlayDailySalesEffect &= Cache.user.room.dailySales != null;
		isPlayDailySalesEffect &= !AppMgrs.tutorial.isTutorial;

		bool isResourcesReady = false;

		// Items must be loaded before the room is created when the sales modal, visit modal or
		// storage will open right after launch.
		isResourcesReady |= isPlayDailySalesEffect;
		isResourcesReady |= option.isOpenVisitModal;
		isResourcesReady |= option.isOpenStorage;

		// リソース準備してから
		if (isResourcesReady) {
			ResourcesPreloadAvatar(() => {
				ResourcesPreloadItem(() => {
					CreateRoom();
				});
			});
			return;
		}

		// リソースだけ準備
		ResourcesPreloadAvatar(CreateRoom);
	}

	/// <summary>
	/// リソースプレロードアバター
	/// </summary>
	/// <param name="onLoaded">読込完了時のコールバック</param>
	private void ResourcesPreloadAvatar(Action onLoaded)
	{
		// アバターデータ
		var avatarData = Cache.user.room.GetMainRoomAvatarData();

		// キャラクター
		RoomResourcesPreload.instance.SetAvatar(avatarData, onLoaded, false);
	}

	/// <summary>
	/// リソースプレロードアイテム
	/// </summary>
	/// <param name="onLoaded">読込完了時のコールバック</param>
	private void ResourcesPreloadItem(Action onLoaded)
	{
		// Despite the variable name, this collects the items whose is_storaged is false, meaning
		// the ones placed in the room.
		IList<UserRoomItemData> storageItems = new List<UserRoomItemData>();

		// アイテム
		foreach (var roomItem in Cache.user.room.item.Values) {
			if (!roomItem.is_storaged) {
				storageItems.Add(roomItem);
			}
		}

		RoomResourcesPreload.instance.SetRoomItem(storageItems, onLoaded);
	}

	/// <summary>
	/// 部屋の生成
	/// </summary>
	private void CreateRoom()
	{
		// 高さ = ヨコ + タテ割る2分の1の斜辺 * テーブルで使われてある突起部割合分をかける
		// 3Dの高さ = ヨコ x タテ
		// 高さ = √ ( 2D1つのヨコ ^ 2 ) + ( 2D1つのタテ ^ 2 )
		// 高さ = √ ( 2D1つのヨコ ^ 2 ) + ( 2D1つのタテ ^ 2 ) / 2

		RoomGrid gridUnit = context.gridUnit;

		// Half-tile diagonal: an image of 200×100 gives √(100²+50²) ≈ 111.8. With a heightAmount
		// of 0.5, the height below is about 55.9.
		gridUnit.hypotenuse = Mathf.Sqrt(Mathf.Pow(gridUnit.imageSize.x * 0.5f, 2.0f) + Mathf.Pow(gridUnit.imageSize.y * 0.5f, 2.0f));
		gridUnit.height = gridUnit.hypotenuse * gridUnit.heightAmount;

		// RoomGrid is written back after editing, which matters if it is a value type.
		context.gridUnit = gridUnit;

		// グリッドマネージャー
		context.gridFloorManager.Prepare(context);
		// Grids, background, planes and furniture are prepared in this order, each taking the
		// shared context.
		context.gridWallManager.Prepare(context);

		context.background.Prepare(context);
		context.planeManager.Prepare(context);
		context.furnitureManager.Prepare(context);
		// The base instantiate step waits until the plane and background have been created.
		context.furnitureManager.CreatePlaneAndBackground(() => {
			base.ViewActionInstantiate();
		});
	}

	// ================================================================================
	// ViewActionWillAppear

	/// <summary>
	/// パネルの遷移開始
	/// </summary>
	protected override void ViewActionWillAppear()
	{
		// 画面が閉じている
		if (displayed) {
			// 表示時
			if (context.isTransitionToRoomDeckEdit) {
				// Avatars are rebuilt only when returning from deck editing, and the flag is
				// cleared so a later return skips this.
				context.avatarManager.Prepare(context);
				context.isTransitionToRoomDeckEdit = false;
			}

			context.avatarManager.PlaySerif("in");
			context.sideMenu.Resume();

			// A returning panel skips Launch and completes the appear step at once.
			ViewDidAppear();
			return;
		}

		// 初期化開始
		Launch();
	}

	/// <summary>
	/// 初期化開始
	/// </summary>
	private void Launch()
	{
		RoomPanelDisplayOption option = GetOption<RoomPanelDisplayOption>();

		// Reinitialized on every launch, before any manager is prepared.
		RoomFormula.Initialize();

		// サイドメニュー
		context.sideMenu.Prepare(context);

		// コンテンツチェイサー
		context.contentChaser.Prepare(context);

		// 背景
		bgInputModule.Prepare(context);

		// ポインティングデバイス
		pointingDevice = RoomPointingDevice.CreateInstance();
		// The device is recreated the same way in OnApplicationPause.
		pointingDevice.Init();
		pointingDevice.SetListener(this);

		// インスタンスの優先度を手動管理する
		context.drawOrder.SetPrecisely(true);

		// インジケータ
		context.indicatorManager.Prepare(context);

		// ルームに置かれているアイテム
		context.furnitureManager.CreateItems(null);

		// 怪盗アイテム
		context.jobObjectManager.Prepare(context);
		// Runs after jobObjectManager.Prepare.
		context.balloonIndicatorPool.Preload();

		// 前景外壁
		offsetBehavior.Prepare(context);

		// アクセスインジケータ
		DEFINE_APP.ACCESS.LOADER_TYPE loaderType = DEFINE_APP.ACCESS.LOADER_TYPE.Normal;

		// 臨時開放
		if (!option.isExtendRoomSize) {
			loaderType = panelDispOpt.baseLoaderType;
		}

		// 読込終了
		AppMgrs.access.HideLoader(loaderType);
		// Hides the loader and unloads the cache with false here; ExitRoom later unloads it with
		// true.
		RoomResourcesCache.instance.Unload(false);

		// インスタンス作成完了
		context.isLaunched = true;

		// 売上エフェクト
		CallSubTutorialOnce(SalesEffect);

		// ビュー出現
		ViewDidAppear();
	}

	/// <summary>
	/// 売上エフェクト
	/// </summary>
	private void SalesEffect()
	{
		// 売上表示
		if (isPlayDailySalesEffect) {
			// OnSalesEffectEnded runs when the modal closes; without sales it is called directly
			// below, so both paths converge.
			var option = new RoomSalesModalDisplayOption(Cache.user.room.dailySales.total_sales, OnSalesEffectEnded);
			AppMgrs.scene.ShowModal(option);

		} else {
			OnSalesEffectEnded();
		}
	}

	/// <summary>
	/// 売上エフェクト終了
	/// </summary>
	private void OnSalesEffectEnded()
	{
		// アバター
		context.avatarManager.Prepare(context);
		// Draw order, set to precise in Launch, is switched back to automatic right after the
		// avatars are prepared.
		context.avatarManager.PlaySerif("in");

		// インスタンスの優先度を自動管理する
		context.drawOrder.SetPrecisely(false);

		// チュートリアル中にランクアップ確認
		if (AppMgrs.tutorial.isTutorial && isUserRankUp) {
			// During a tutorial with a rank-up, closing the notice advances the tutorial, and the
			// parameter refresh and gauge are skipped.
			AppMgrs.notice.ShowNotice(() => {
				AppMgrs.tutorial.NextAction();
			});

			Launched();
			return;
		}

		// 売上加算時にキャストのパラメータ再取得
		if (isPlayDailySalesEffect) {
			// After sales are added the user parameters are fetched again before notices show, and
			// InitGauge runs once the notices close.
			UserParamDataView.UpdateUserParamData(true, () => {
				// お知らせ
				AppMgrs.notice.ShowNotice(InitGauge);
			});

		} else {
			// お知らせ
			AppMgrs.notice.ShowNotice(InitGauge);
		}
		
		// 初期化終了
		Launched();
	}

	/// <summary>
	/// 部屋初期化完了
	/// </summary>
	private void Launched()
	{
		// 通常アイテムの入場演出をスムーズな動きに変える
		context.isSmoothItemEntry = true;

		// 売上フラグ
		isPlayDailySalesEffect = false;

		// 最初に開くモーダル
		OpenFirstModal();
	}

	/// <summary>
	/// 最初に開くモーダル
	/// </summary>
	private void OpenFirstModal()
	{
		RoomPanelDisplayOption option = GetOption<RoomPanelDisplayOption>();

		// 訪問中
		if (option.isOpenVisitModal) {
			// Both modals can open when both options are set.
			context.sideMenu.main.OpenVisitModal();
		}

		// プレゼント箱
		if (option.isOpenStorage) {
			context.sideMenu.main.OpenStorage();
		}
	}

	// ================================================================================
	// ViewActionWillDisappear

	/// <summary>
	/// パネルの遷移終了
	/// </summary>
	protected override void ViewActionWillDisappear()
	{
		// out
		context.avatarManager.PlaySerif("out");
		// The job object save comes last, and its callback continues the disappear step.
		context.avatarManager.RoomDisappear();

		// 怪盗のアイテムセーブ
		context.jobObjectManager.Save(UpdateRoom);
	}

	// ================================================================================
	// ViewActionFinish

	/// <summary>
	/// ルーム更新
	/// </summary>
	private void UpdateRoom()
	{
		// 更新が必要
		if (context.history.isUpdate && !AppMgrs.tutorial.isTutorial) {
			// The update is posted only when the history changed and outside a tutorial;
			// ViewDidDisappear waits for the response.
			context.connecter.AccessSet("room/status/update_room", null, (access, appdata) => {
				ViewDidDisappear();
			}, null, DEFINE_APP.ACCESS.LOADER_TYPE.Normal, true, true);

			return;
		}

		// ビュー消滅
		ViewDidDisappear();
	}

	/// <summary>
	/// ルーム移動ステップ終了
	/// </summary>
	private void ExitRoom()
	{
		// 他のプレイヤーから見られない様に処理を処理を追加
		if (context.isOwner == true) {
			// Popups are saved only for the owner.
			context.jobObjectManager.SavePopups();
		}

		// The preload and cache are torn down only when the current page is no longer the room
		// page, so moving between rooms keeps them.
		if (!AppMgrs.page.currentPageInfo.pageCtrl.pageDispOpt.pageId.Equals(DEFINE_APP.PAGE_ID.ROOM)) {
			RoomResourcesPreload.instance.Destroy();
			RoomResourcesCache.instance.Unload(true);
		}
	}

	// ================================================================================
	// カメラ操作

	/// <summary>
	/// Update
	/// </summary>
	private void Update()
	{
		// Guards against using pointingDevice before Launch creates it, and during the loading
		// phase.
		if (!context.isLaunched) {
			return;
		}

		// Reset every frame; onZoom sets it back to true when it applies a zoom, so it reflects
		// only the current frame.
		context.isGesture = false;
		pointingDevice.UpdateStatus();

		// 画面と連動
		context.roomScreenScaler.localScale = context.canvasStatic.localScale;
	}

	/// <summary>
	/// デストロイ
	/// </summary>
	public override void OnDestroy()
	{
		// Cleanup runs whenever the panel is destroyed, not only after the disappear step.
		ExitRoom();
	}

	// ================================================================================
	// タッチ操作

	/// <summary>
	/// アプリケーションのポーズ
	/// </summary>
	/// <param name="isPause">ポーズ中</param>
	void OnApplicationPause(bool isPause)
	{
		// On resume the pointing device is rebuilt and the listener is registered again.
		if (isPause == false) {
			pointingDevice = RoomPointingDevice.CreateInstance();
			pointingDevice.Init();
			pointingDevice.SetListener(this);
		}

	}

	/// <summary>
	/// タップ
	/// </summary>
	/// <param name="id">ID</param>
	/// <param name="x">ｘ座標</param>
	/// <param name="y">ｙ座標</param>
	public void onTap(int id, float x, float y)
	{

	}

	/// <summary>
	/// ドラッグ
	/// </summary>
	/// <param name="id">ID</param>
	/// <param name="x">ｘ座標</param>
	/// <param name="y">ｙ座標</param>
	/// <param name="vec">移動座標</param>
	public void onDrag(int id, float x, float y, ref Vector2 vec)
	{ 

	}

	/// <summary>
	/// フレーム
	/// </summary>
	/// <param name="id">ID</param>
	/// <param name="x">ｘ座標</param>
	/// <param name="y">ｙ座標</param>
	/// <param name="vec">移動座標</param>
	public void onDragFrame(int id, float x, float y, ref Vector2 vec)
	{

	}

	/// <summary>
	/// リリース
	/// </summary>
	/// <param name="id">ID</param>
	/// <param name="x">ｘ座標</param>
	/// <param name="y">ｙ座標</param>
	/// <param name="vec">移動座標</param>
	public void onRelease(int id, float x, float y, ref Vector2 vec)
	{

	}

	/// <summary>
	/// 回転
	/// </summary>
	/// <param name="is_release">リリース中か</param>
	/// <param name="sin_t">サイン値</param>
	/// <param name="cos_t">コサイン値</param>
	public void onRotate(bool is_release, float sin_t, float cos_t)
	{

	}

	/// <summary>
	/// ズーム
	/// </summary>
	/// <param name="is_release">リリース中か</param>
	public void onZoom(bool is_release, float rate)
	{
		bool lockCondition = false;

		// Zoom is ignored while a modal is processing or during a tutorial.
		lockCondition |= AppMgrs.modal.IsProcess(true, true, true);
		lockCondition |= AppMgrs.tutorial.isTutorial;

		if (lockCondition) {
			return;
		}

		context.isGesture = true;

		// The rate is applied as an offset: scale 1.0 with rate 1.1 gives 1.1. With a roomMin of
		// 0.5 and a roomMax of 1.5, the result is clamped to 0.3 to 1.8.
		float v = Mathf.Clamp(context.roomScale + (rate - 1.0f), context.displayScale.roomMin - 0.2f, context.displayScale.roomMax + 0.3f);
		context.roomScale = v;
	}

	// ================================================================================
	// private

	/// <summary>
	/// ゲージ初期化
	/// </summary>
	private void InitGauge()
	{
		// No gauge is shown during a tutorial, whether animated or not.
		if (AppMgrs.tutorial.isTutorial) {
			return;
		}

		RoomPanelDisplayOption option = GetOption<RoomPanelDisplayOption>();

		// ゲージアニメーションあり
		if (isSpecialCustomerGaugeAnimation) {
			context.sideMenu.InitSpecialCustomerGaugeAnimation(option.beforeGaugePercentage, option.afterGaugePercentage, OnGaugeAnimationEnded);

		} else {
			context.sideMenu.InitSpecialCustomerGauge();
		}
	}

	/// <summary>
	/// ゲージアニメーション終了時
	/// </summary>
	private void OnGaugeAnimationEnded()
	{
		// ゲージアニメーションあり
		if (isSpecialCustomerGaugeAnimation) {
			// Matches the ProcessIncrement done in ViewActionPrep under the same flag.
			ProcessDecrement();
		}

		// カットインアニメーション
		if (Cache.user.room.reception.isCutInAnimation) {
			// Cut-in plays whenever the reception data asks for it, whether or not the gauge
			// animated.
			context.sideMenu.PlayGaugeMaxAnimation();
		}
	}

	/// <summary>
	/// tutorial action
	/// </summary>
	/// <param name="tutorialAction">tutorial action</param>
	public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
	{
		switch (tutorialAction.command) {
			// ユーザーランクアップ
			case "check_user_rank_up": {
				// Without a rank-up the tutorial advances at once; with one, the notice callback
				// in OnSalesEffectEnded advances it instead.
				if (!isUserRankUp) {
					AppMgrs.tutorial.NextAction();
				}
				break;
			}

			// アバター非表示
			case "avatar_inactive": {
				context.avatarManager.SetActive(false);

				// 次のアクションへ
				AppMgrs.tutorial.NextAction();
				break;
			}

			// 名前変更
			case "room_set_room_name": {
				AppMgrs.scene.ShowModal(
					new ProfileBarNameChangeModalDisplayOption(
						"Prefabs/Modal/Profile/ProfileBarNameChangeModal",
						() => { AppMgrs.tutorial.NextAction(); }
					)
				);
				break;
			}

			// プリセットコーデ
			case "room_set_item": {
				OpenPresetModal();
				break;
			}

			// アイテムオブジェクト
			case "room_job_object": {
				// Comma lists become int arrays, so "3,5" gives {3,5}. Both arrays go to
				// PlayTutorial together.
				int[] roomJobObjIds = RoomUtility.ToIntArray(((string)tutorialAction.parameter["room_job_obj_ids"]).Split(','));
				int[] popupGridIndexes = RoomUtility.ToIntArray(((string)tutorialAction.parameter["popup_grid_indexes"]).Split(','));

				context.jobObjectManager.PlayTutorial(roomJobObjIds, popupGridIndexes, () => { AppMgrs.tutorial.NextAction(); });
				break;
			}

			// 特別編集のカットイン演出
			case "special_customer_cut_in_animation": {
				if (Cache.user.room.reception != null) {
					float beforePercentage = 0.0f;
					// The int cast drops any fraction of the config value, so 99.5 would become
					// 99.
					float afterPercentage = (int)MST_CONFIG.ENCOUNT_SPECIAL_CUSTOMER_GAUGE;
					// Animates from empty to the configured value, reusing the normal end callback
					// so the cut-in can play.
					context.sideMenu.InitSpecialCustomerGaugeAnimation(beforePercentage, afterPercentage, OnGaugeAnimationEnded);
				} else {
					// 次のアクションへ
					AppMgrs.tutorial.NextAction();
				}
				break;
			}

			// マスク
			case "mask": {
				// Targets other than these two are ignored here.
				switch((string)tutorialAction.parameter["target"]) {
					case "room_common_customer": {
						context.sideMenu.SetTutorialCommonCustomer();
						break;
					}
					case "room_special_customer": {
						context.sideMenu.SetTutorialSpecialCustomer();
						break;
					}
				}
				break;
			}
		}

		// Reached for every command, including ones with no case here.
		base.CallTutorialAction(tutorialAction);
	}

	/// <summary>
	/// プリセット選択モーダルOpen
	/// </summary>
	private void OpenPresetModal()
	{
		// Selecting a preset opens the confirm modal, whose cancel path returns here, forming a
		// loop until a preset is confirmed.
		var option = new RoomTutorialPresetSelectModalDisplayOption(context, OpenPresetConfirmModal);
		AppMgrs.scene.ShowModal(option);
	}

	/// <summary>
	/// プリセット確認モーダルOpen
	/// </summary>
	/// <param name="defaultPresetData">プリセットデータ</param>
	private void OpenPresetConfirmModal(MstRoomDefaultSetData defaultPresetData)
	{
		// Confirming posts the preset to the server, and the other callback reopens the selection
		// modal.
		var option = new RoomTutorialPresetConfirmModalDisplayOption(context, defaultPresetData, SetDefaultPreset, OpenPresetModal);
		AppMgrs.scene.ShowModal(option);
	}

	/// <summary>
	/// デフォルトセットの反映
	/// </summary>
	/// <param name="defaultPresetData">プリセットデータ</param>
	private void SetDefaultPreset(MstRoomDefaultSetData defaultPresetData)
	{
		// args
		Dictionary<object, object> args = new Dictionary<object, object>() {
			{ "user_id", Cache.user.param.userId },
			{ "set_id", defaultPresetData.room_default_set_id}
		};

		// 更新
		string[] changes = new[] {
			"user_room_status",
			"user_room",
			"user_room_item",
		};

		// connect
		context.connecter.AccessSet("room/status/create_default_set", args, TutorialResourcesDownload, changes, DEFINE_APP.ACCESS.LOADER_TYPE.Normal, true);
	}

	/// <summary>
	/// リソースダウンロード
	/// </summary>
	private void TutorialResourcesDownload(ServerAccess access, AppData appData)
	{
		var cache = RoomResourcesCache.instance;

		// 初期部屋プレロード

		List<string> prefabPaths = new List<string>();

		// Unlike ResourcesDownload, storaged items are included here.
		foreach (var v in Cache.user.room.item.Values) {
			var preloadPaths = cache.GetPreloadPathsOfRoomItem(v.room_item_id);

			for (int n = 0; n < preloadPaths.Count; n++) {
				if (!prefabPaths.Contains(preloadPaths[n])) {
					prefabPaths.Add(preloadPaths[n]);
				}
			}
		}

		// TutorialCreateRoom runs after the download completes.
		ResourceDownLoad download = new ResourceDownLoad(TutorialCreateRoom);
		download.AddUnityAsset(prefabPaths.ToArray());
		AppMgrs.access.AccessKeeperSet(download, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	/// <summary>
	/// 部屋の生成
	/// </summary>
	private void TutorialCreateRoom(AccessKeeper accessKeeper)
	{
		// Brackets the synchronous rebuild, which resets the items from the refreshed cache data.
		context.isLaunched = false;

		// ルームアイテムリセット
		context.UpdateUserRoomData();
		context.furnitureManager.CreatePlaneAndBackground(null);
		// The tutorial advances once items are created; the invalid item list passed to the
		// callback is not used.
		context.furnitureManager.CreateItems((List<UserRoomItemData> invalidItems) => {
			AppMgrs.tutorial.NextAction();
		});

		context.isLaunched = true;
	}
}
