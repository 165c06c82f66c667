/*
 * Shows one trust-gain animation per character after a reception result, then sends the player
 * back to the room. ViewActionPrep reads the result and reception context from the display option
 * and queues each character's trust voice packages for preloading. ViewActionWillAppear spawns one
 * animation view per entry in the trust dictionary, and ViewActionDidAppear starts them all. Each
 * view reports back through CallbackAnimationFinish, which counts completions and hides the skip
 * button once every view has finished. The OK button runs only once: it shows pending notices,
 * then an optional follow confirmation modal, and then loads the room scene.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 親愛度アニメーションパネル
/// </summary>
public class ReceptionResultCharaTrustPanelController : PanelController
{
	/// <summary>
	/// パーツ親
	/// </summary>
	[SerializeField] private Transform trParent;
	/// <summary>
	/// スキップボタン
	/// </summary>
	[SerializeField] private ButtonComponent skipButton;
	/// <summary>
	/// 戻るボタン
	/// </summary>
	[SerializeField] private ButtonComponent okButton;

	/// <summary>
	/// リザルトデータ
	/// </summary>
	private ReceptionResultData result;
	/// <summary>
	/// 接客コンテキスト
	/// </summary>
	private ReceptionContext context;
	/// <summary>
	/// アニメーション情報リスト
	/// </summary>
	private List<ReceptionResultCharaTrustAnimationView> animationViewList = new List<ReceptionResultCharaTrustAnimationView>();
	/// <summary>
	/// 終了フラグ
	/// </summary>
	private bool isSkip;
	/// <summary>
	/// 終了フラグ
	/// </summary>
	private bool isOk;
	/// <summary>
	/// コールバックカウント
	/// </summary>
	private int callbackCount;
	/// <summary>
	/// 親愛度上昇SEを再生実行したかどうか
	/// </summary>
	private bool isPlayCharaTrustUpSe;
	/// <summary>
	/// キャラクターの親愛度レベルが上がったかどうか
	/// </summary>
	private bool isCharaRankUp;

	/// <summary>
	/// 起動
	/// </summary>
	public override void Start()
	{
		// Buttons are bound here after the base start, so presses before Start has run do nothing.
		base.Start();

		// 各ボタン
		skipButton.BtnInit(OnSkip);
		okButton.BtnInit(OnOk);
	}

	/// <summary>
	/// 表示準備
	/// </summary>
	protected override void ViewActionPrep()
	{
		// パネル表示オプションの取得
		ReceptionResultCharaTrustPanelDisplayOption pdo = GetOption<ReceptionResultCharaTrustPanelDisplayOption>();
		// 結果情報の取得
		result = pdo.result;
		// 接客のコンテキストの取得
		context = pdo.context;

		// 対象キャラクターの親愛度音声Acb読み込み
		foreach (KeyValuePair<int, CharaTrustAnimationInfo> charaTrust in result.charaTrustInfo.charaTrustDict)
		{
			// 音声パッケージをPreloadに設定
			preDownLoad.AddAcb(
				AppMgrs.voice.GetTrustVoicePackageNames(charaTrust.Value.charaId).ToArray(),
				AppCriAtom.BIND_TYPE.TEMP, true);
		}

		// Must be called after the loop so the voice preloads are queued before the base
		// preparation continues.
		ViewPreped();
	}

	/// <summary>
	/// 表示前動作
	/// </summary>
	protected override void ViewActionWillAppear()
	{
		// Each view gets its position (0, 1, 2, ...) in the dictionary's enumeration order, so
		// with three characters the indices are 0, 1 and 2.
		int index = 0;
		// 各キャラクターの親愛度アニメーション情報
		foreach (KeyValuePair<int, CharaTrustAnimationInfo> animationInfo in result.charaTrustInfo.charaTrustDict)
		{
			// 親愛度アニメーションビューを作成
			ReceptionResultCharaTrustAnimationView animationView =
				PrefabBehaviour.Load<ReceptionResultCharaTrustAnimationView>(
					"Prefabs/Parts/Reception/ReceptionResultCharaTrustAnimationView", trParent);
			// The views call back here when they finish and whenever a trust rise should play a
			// sound effect.
			animationView.Init(index++, animationInfo.Value, CallbackAnimationFinish, PlayCharaTrustUpSE);
			animationView.Show();

			// リストに追加
			animationViewList.Add(animationView);
		}

		ViewDidAppear();
	}

	/// <summary>
	/// 表示後起動
	/// </summary>
	protected override void ViewActionDidAppear()
	{
		// 各アニメーション開始
		for (int i = 0; i < animationViewList.Count; i++)
		{
			// Every view's animation starts in the same frame, so their finish callbacks can
			// arrive in any order.
			animationViewList[i].Animation();
		}

		base.ViewActionDidAppear();
	}

	/// <summary>
	/// 親愛度上昇SE再生
	/// </summary>
	private void PlayCharaTrustUpSE()
	{
		// The flag throttles the sound effect to at most one play per 0.1 seconds. If three views
		// rise in the same frame, only the first call plays it.
		if (!isPlayCharaTrustUpSe)
		{
			isPlayCharaTrustUpSe = true;
			AppMgrs.audio.PlaySe("se_trust");
			// The flag is cleared through a DOTween delayed call, so the next rise after 0.1
			// seconds can play again.
			DOVirtual.DelayedCall(0.1f, () => { isPlayCharaTrustUpSe = false; });
		}
	}

	/// <summary>
	/// アニメーション完了時処理
	/// </summary>
	/// <param name="is_rank_up">ランクが上がったかどうか</param>
	private void CallbackAnimationFinish(bool is_rank_up)
	{
		// ランクアップしたものがあれば
		if (is_rank_up)
		{
			// The flag is only ever set to true, so a single rank-up among all views is enough to
			// play the panel voice.
			isCharaRankUp = is_rank_up;
		}

		callbackCount++;
		// The panel voice and the hiding of the skip button happen only when the count equals the
		// number of views. With an empty dictionary no view calls back, so this branch is never
		// reached.
		if (callbackCount.Equals(animationViewList.Count))
		{
			if (isCharaRankUp)
			{
				AppMgrs.audio.PlayVoice("v_sys_02_panel_trust");
			}

			// 全てのアニメーションが再生を終了したら、スキップボタンを非表示にする
			skipButton.SetActive(false);
			// From here on OnSkip returns immediately.
			isSkip = true;
		}
	}

	/// <summary>
	/// スキップ処理
	/// </summary>
	private void OnSkip()
	{
		// スキップ実行判定
		if (isSkip)
		{
			return;
		}

		// This is set before the views are ended, so a second press while they are ending does
		// nothing.
		isSkip = true;

		// 再生中アニメーションを停止し、すべて終了
		for (int i = 0; i < animationViewList.Count; i++)
		{
			// 既に終了しているアニメーションは除外
			if (animationViewList[i].status.Equals(ReceptionResultCharaTrustAnimationView.Status.FINISH))
			{
				// Views already in FINISH status are left alone, and only views still playing are
				// forced to their end state.
				continue;
			}

			animationViewList[i].AnimationAllEnd();
		}

		// スキップボタンを非表示にする
		skipButton.SetActive(false);
	}

	/// <summary>
	/// OKボタン押下時
	/// </summary>
	private void OnOk()
	{
		// OK押下判定
		if (isOk)
		{
			return;
		}

		// This is never reset, so only the first OK press leads to a transition.
		isOk = true;

		// Notices appear first; the room transition runs from the action handed to the notice
		// manager.
		CheckNotice();
	}

	/// <summary>
	/// ルームトップへ遷移
	/// </summary>
	private void TransitionRoomTop()
	{
		// The encount gauge values from before and after the reception are passed on so the room
		// can show the change.
		RoomPageDisplayOption toRoomOption = new RoomPageDisplayOption(result.beforeEncountGauge, result.afterEncountGauge);
	    AppMgrs.app.LoadLevel(new MainSceneDisplayOption(toRoomOption));

	}
	/// <summary>
	/// 通知チェック
	/// </summary>
	private void CheckNotice()
	{
		// 通知取得
		NoticeManager noticeMgr = AppMgrs.notice;
		// 通知を表示できるタイミング
		Action showAppButton = () =>
		{
			// 追従確認モーダルを表示するか
			if (context.IsShowFollowModal())
			{
				// The modal receives TransitionRoomTop as its callback, so the room loads only
				// after the modal is dealt with.
				AppMgrs.scene.ShowModal(
					new MiniGameFollowConfirmationModalDisplayOption(
						"GMCommon/Prefabs/Modal/MiniGameFollowConfirmationModal", context.supportInfo, TransitionRoomTop));
			}
			else
			{
				TransitionRoomTop();
			}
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
