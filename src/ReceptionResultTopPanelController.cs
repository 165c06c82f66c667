/*
 * Runs the result screen of a reception minigame. ViewActionPrep preloads the customer image and
 * posts the score to a server endpoint chosen by customer type. AccessSuccess parses the response,
 * queues costume and minigame voice assets for preloading, and then continues the base
 * preparation. ViewActionInstantiate picks a result animation prefab by customer type, and for
 * special customers by whether the customer is finished. The animation calls Transition when it
 * ends, which goes either to the trust panel or back to the room.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// メインクエストバトルのリザルトパネル
/// </summary>
public class ReceptionResultTopPanelController : PanelController
{
	/// <summary>
	/// パーツ親
	/// </summary>
	[SerializeField] private Transform trParent;

	/// <summary>
	/// パネル表示オプション
	/// </summary>
	private ReceptionResultTopPanelDisplayOption pdo;
	/// <summary>
	/// サーバーアクセスデータ
	/// </summary>
	private ReceptionResultData result;
	/// <summary>
	/// リザルトアニメーション
	/// </summary>
	private ReceptionResultAnimationBase resultAnimation;
	/// <summary>
	/// 利用可能なミニゲーム音声
	/// </summary>
	private Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice;

	/// <summary>
	/// 表示準備
	/// </summary>
	protected override void ViewActionPrep()
	{
		// 表示オプションを取得
		pdo = GetOption<ReceptionResultTopPanelDisplayOption>();

		// 指定客の絵を読み込みする
		string path = DEFINE_APP.FILE.FORMAT_IMAGE_NAMES[DEFINE_APP.FILE.IMAGE_TYPE.RECEPTION_CUSTOMER_STAND];
		// The image name format is filled with the customer id and the numeric attribute id.
		string spritePath = string.Format(path, pdo.context.selectedCustomer.customerId, (int)pdo.context.selectedCustomer.attributeId);
		preDownLoad.AddImage(spritePath);

		// 客の種類によって読み込む
		ApiAccess api = null;
		// The special and common cases differ only in the endpoint and in which customer parameter
		// master supplies customer_param_id. Both responses are handled by AccessSuccess.
		switch (pdo.context.selectedCustomer.customerType)
		{
			case DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL:
			{
				// api取得
				api = new ApiAccess(
					"battle/result/special",
					// パラメータ
					new Dictionary<object, object>()
				    {
				        {"customer_param_id", pdo.context.selectedCustomer.mstCustomerParamSpecial.customerParamId},
						{"score", pdo.score},
						// 対応状況はresult_flag(ゲーム結果)と同期してない
						// result_flagを取得し補正処理が入るが等しい値にはならない
						{"give_up_flg", pdo.isGiveUp ? 1 : 0}
				    },
					// サーバ通信成功時のコールバック
					AccessSuccess);

				// サーバアクセスをキューに積んで、アクセス開始
				AppMgrs.access.AccessSet(api, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
				break;
			}
			case DEFINE_APP.RECEPTION.CUSTOMER.COMMON:
			{
				// api取得
				api = new ApiAccess(
					"battle/result/index",
					// パラメータ
					new Dictionary<object, object>()
				    {
				        {"customer_param_id", pdo.context.selectedCustomer.mstCustomerParam.customerParamId},
						{"score", pdo.score},
						// 対応状況はresult_flag(ゲーム結果)と同期してない
						// result_flagを取得し補正処理が入るが等しい値にはならない
						{"give_up_flg", pdo.isGiveUp ? 1 : 0}
				    },
					// サーバ通信成功時のコールバック
					AccessSuccess);

				// サーバアクセスをキューに積んで、アクセス開始
				AppMgrs.access.AccessSet(api, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
				break;
			}
			case DEFINE_APP.RECEPTION.CUSTOMER.EVENT:
			{
				break;
			}
		}
	}

	/// <summary>
	/// サーバアクセス成功
	/// </summary>
	/// <param name="serverAccess"></param>
	/// <param name="result"></param>
	private void AccessSuccess(ServerAccess serverAccess, AppData result)
	{
			AppDataDump.DumpData(result["action"], "RESULT_API");
			// The parameter hides the field of the same name, so this. is needed. The result is
			// built from the "action" node of the response.
			this.result = new ReceptionResultData(result["action"]);

		// 親愛度が登録されているかどうか確認
		if (this.result.charaTrustInfo == null)
		{
			// Without trust info, costume and voice preloading are skipped and preparation
			// finishes straight away; Transition later goes directly to the room.
			base.ViewActionPrep();
			return;
		}

		// キャラクター衣装更新
		RoomResourcesCache resourcesCache = RoomResourcesCache.instance;

		// 対象キャラクターの衣装モデルパス
		List<string> loadPathList = new List<string>();
		// Avatar preload paths for every character with trust info are merged without duplicates.
		// If two characters share a part path, it is queued only once.
		foreach (CharaTrustAnimationInfo charaTrustAnimationData in this.result.charaTrustInfo.charaTrustDict.Values)
		{
			// 対象キャラクターパーツ取得
			List<string> loadPaths = resourcesCache.GetPreloadPathsOfAvatar(charaTrustAnimationData.costumeId);
			for (int j = 0; j < loadPaths.Count; j++)
			{
				// リストに追加されていない場合に追加
				if (!loadPathList.Contains(loadPaths[j]))
				{
					loadPathList.Add(loadPaths[j]);
				}
			}
		}

		// キャラクター衣装の事前読み込み
		preDownLoad.AddUnityAsset(loadPathList.ToArray());

		// A voice map supplied by the display option is reused. Only when it is null is a new map
		// built from the current deck.
		availableMiniGameVoice = pdo.availableMiniGameVoice;
			// ミニゲーム用の音声データを一つも持っていない場合はここで生成する
		if (availableMiniGameVoice == null)
		{
			availableMiniGameVoice = new Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>();

			// 参加可能なミニゲーム音声リストを作成
			List<string> voicePaths = new List<string>();

			// デッキのキャラクターIDを集める
			List<int> charaIds = new List<int>();
			// The characters are taken from the deck at the context's deck index.
			foreach (UserCardData card in Cache.user.userDeck[pdo.context.deckIndex].cardList)
			{
			charaIds.Add(card.charaId);
			}
			// This is called once with the "minigame" key and later with "minigame2". Each call
			// fills voicePaths and the voice map by reference, and the paths are queued for
			// preloading after each call.
			AppVoiceManager.instance.GetMiniGameVoice(
			charaIds.ToArray(),
			"minigame",
			ref voicePaths,
			ref availableMiniGameVoice,
			true); 

			// ミニゲームのボイスを取得
			preDownLoad.AddAcb(
				voicePaths.ToArray(),
				AppCriAtom.BIND_TYPE.TEMP, true);

        // ミニゲームのボイスを取得
        AppVoiceManager.instance.GetMiniGameVoice(
            charaIds.ToArray(),
            "minigame2",
            ref voicePaths,
            ref availableMiniGameVoice,
            true);
        // ミニゲームのボイスを取得
        preDownLoad.AddAcb(
            voicePaths.ToArray(),
            AppCriAtom.BIND_TYPE.TEMP, true);
		}
		// 効果音追加
		preDownLoad.AddAcb("se_minigame.acb", AppCriAtom.BIND_TYPE.TEMP, true);

		// アナリテクス　パネル情報通知
		AppAnalysis.ViewPanel(pdo.panelId.ToString() + "_" + pdo.context.selectedCustomer.customerType.ToString());

		// 基底クラスのメソッドを通る
		// 実装しないと生成されない
		base.ViewActionPrep();

	}

	/// <summary>
	/// 生成
	/// </summary>
	protected override void ViewActionInstantiate()
	{
		// カスタマーの絵柄、種類、などのデータが入っているので
		// 一旦接客の途中中断データを削除する
    Cache.kvsBreak.ClearTemporarySaveData((DEFINE_APP.PANEL_ID)pdo.context.selectedCustomer.minigameId); 

		// The customer's minigame id is cast to a panel id to pick which interrupted reception
		// save to clear.
		switch (pdo.context.selectedCustomer.customerType)
		{
			case DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL:
			{
				// A special customer that is not yet finished gets the continue animation; a
				// finished one gets the success animation.
				if (!result.topInfo.isFinish)
				{
					resultAnimation = PrefabBehaviour.Load<ReceptionResultAnimationSpecialCustomerContinue>(
					"Prefabs/Parts/Reception/ReceptionResultContinueSpecialCustomer", trParent);
				}
				else
				{
					resultAnimation = PrefabBehaviour.Load<ReceptionResultAnimationSpecialCustomerSuccess>(
					"Prefabs/Parts/Reception/ReceptionResultSuccessSpecialCustomer", trParent);
				}
				
				break;
			}
			case DEFINE_APP.RECEPTION.CUSTOMER.COMMON:
			{
				resultAnimation = PrefabBehaviour.Load<ReceptionResultAnimationCommonCustomer>(
					"Prefabs/Parts/Reception/ReceptionResultCommonCustomer", trParent);
				break;
			}
			case DEFINE_APP.RECEPTION.CUSTOMER.EVENT:
			{
				break;
			}
		}

		// Transition is handed to the animation as its completion callback, which is how this
		// panel leaves the result screen.
		resultAnimation.Init(pdo.context, result.topInfo, Transition, availableMiniGameVoice);

		base.ViewActionInstantiate();
	}

	/// <summary>
	/// 表示前動作
	/// </summary>
	protected override void ViewActionWillAppear()
	{
		// The animation is started before the base will-appear step runs.
		resultAnimation.StartAnimation();
		base.ViewActionWillAppear();
	}

	private void PlayLeaderCardCharaVoice()
	{
	}

	/// <summary>
	/// 次パネルへ遷移
	/// </summary>
	private void Transition()
	{
		// The room route is taken when trust info is missing, or when its dictionary is null or
		// empty. Otherwise the trust panel is shown.
		if (result.charaTrustInfo == null ||
			(result.charaTrustInfo != null &&
			 (result.charaTrustInfo.charaTrustDict == null || result.charaTrustInfo.charaTrustDict.Count.Equals(0))))
		{
			// サブチュートリアルを終了するなら次に進む。
			if(AppMgrs.tutorial.isTutorial)
			{
				// A running tutorial is advanced before leaving the result screen.
				AppMgrs.tutorial.NextAction();
			}

			// 追従確認モーダルを表示するか
			if (pdo.context.IsShowFollowModal())
			{
				MiniGameFollowConfirmationModalDisplayOption opt =
					new MiniGameFollowConfirmationModalDisplayOption(
						"GMCommon/Prefabs/Modal/MiniGameFollowConfirmationModal", pdo.context.supportInfo, TransitionRoomTop);
				// The modal calls TransitionRoomTop itself, so the return below keeps the room
				// from loading twice.
				AppMgrs.scene.ShowModal(opt);
				return;
			}
		
			TransitionRoomTop();
		}
		else
		{
			// The trust panel receives the same result and context and handles the room transition
			// itself.
			AppMgrs.scene.Next(
			new ReceptionResultCharaTrustPanelDisplayOption(result, pdo.context));
		}
	}
	/// <summary>
	/// Shows pending trust rank-up notices, then loads the main scene on the room page with the
	/// before and after encount gauge values.
	/// </summary>
	private void TransitionRoomTop()
	{
		// 通知取得
		NoticeManager noticeMgr = AppMgrs.notice;
		// 通知を表示できるタイミング
		Action showAppButton = () =>
		{
			RoomPageDisplayOption toRoomOption = new RoomPageDisplayOption(result.beforeEncountGauge, result.afterEncountGauge);
			AppMgrs.app.LoadLevel(new MainSceneDisplayOption(toRoomOption));
		};
		
		// 必要な通知
		List<string> notices = new List<string>()
		{
			"chara_trust_rank_up",
		};

		// 通知表示
		noticeMgr.ShowNotice(showAppButton, notices);
	}
}
