/*
 * Debug modal for a room screen. When shown, it takes the RoomContext from its display option,
 * disables or hides button groups, and colours each toggle button light blue or white to match the
 * room's current state. Handlers either open another modal (some after a two-button confirm), run
 * a one-shot room action, or flip a display flag. They then recolour the matching button and show
 * a result message. That message fades in, stays eight seconds and fades out through one tracked
 * coroutine, which each new message restarts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;

public class RoomDebugModal : ModalController
{
	[SerializeField] private Text			txtActionMessage;
	[SerializeField] private ButtonComponent btnClose;
	/// <summary>
	/// Every button listed here is disabled each time the view appears.
	/// </summary>
	[SerializeField] private ButtonComponent[] disableButtons;
	/// <summary>
	/// Hidden each time the view appears when the viewer is not the room owner.
	/// </summary>
	[SerializeField] private ButtonComponent[] visitInactiveButtons;

	[Header("Buttons Group1")]
	[SerializeField] private ButtonComponent btnAvatarAnimation;
	[SerializeField] private ButtonComponent btnAvatarEmotionAndEffect;
	[SerializeField] private ButtonComponent btnAvatarActionRateSetting;

	[Header("Buttons Group2")]
	[SerializeField] private ButtonComponent btnInactiveDebug;
	[SerializeField] private ButtonComponent btnDeleteCache;
	[SerializeField] private ButtonComponent btnShowActionPoint;
	[SerializeField] private ButtonComponent btnStorageItemAll;
	[SerializeField] private ButtonComponent btnPopJobObject;
	[SerializeField] private ButtonComponent btnDisplayAssets;
	[SerializeField] private ButtonComponent btnDisplayHeightMap;
	[SerializeField] private ButtonComponent btnDisplayBarSkill;
	[SerializeField] private ButtonComponent btnOrder;
	[SerializeField] private ButtonComponent btnSalesEffect;
	[SerializeField] private ButtonComponent btnPopTrustBalloon;

	[Header("Buttons Group3")]
	[SerializeField] private ButtonComponent btnShowStatusLog;
	[SerializeField] private ButtonComponent btnShowChaseBounds;
	[SerializeField] private ButtonComponent btnShowFloor;
	[SerializeField] private ButtonComponent btnShowLWall;
	[SerializeField] private ButtonComponent btnShowRWall;
	[SerializeField] private ButtonComponent btnShowItem;
	[SerializeField] private ButtonComponent btnShowItemShape;
	[SerializeField] private ButtonComponent btnShowJobObject;
	[SerializeField] private ButtonComponent btnShowAvatar;
	[SerializeField] private ButtonComponent btnShowAvatarSelectCursor;
	[SerializeField] private ButtonComponent btnShowAvatarMoveRoute;

	/// <summary>
	/// Set in ViewActionWillAppear from the display option; every handler reads it, so handlers
	/// work only after the view has appeared.
	/// </summary>
	private RoomContext context;

	/// <summary>
	/// サブビューのイベント登録
	/// </summary>
	protected override void    ViewActionPrep()
	{
		// Base preparation runs first, then each button gets its click handler.
		base.ViewActionPrep();
		btnClose.BtnInit(OnCloseButton);

		btnAvatarAnimation			  .BtnInit(OnOpenAvatarAnimationMonitorButton);
		btnAvatarEmotionAndEffect	  .BtnInit(OnOpenAvatarEmotionAndEffectMonitorButton);
		btnAvatarActionRateSetting	  .BtnInit(OnOpenAvatarActionRateSettingButton);

		btnInactiveDebug              .BtnInit(OnDebugInactiveButton);
		btnDeleteCache                .BtnInit(OnDeleteCacheButton);
		btnShowActionPoint            .BtnInit(OnShowActionPointButton);
		btnStorageItemAll             .BtnInit(OnStorageItemAllButton);
		btnPopJobObject               .BtnInit(OnPopJobObjectButton);
		btnDisplayAssets              .BtnInit(OnDisplayAssetsButton);
		btnDisplayHeightMap           .BtnInit(OnDisplayHeightMapButton);
		btnDisplayBarSkill            .BtnInit(OnDisplayBarSkillButton);
		btnOrder                      .BtnInit(OnOrderButton);
		btnSalesEffect                .BtnInit(OnSalesEffectButton);
		btnPopTrustBalloon            .BtnInit(OnPopTrustBalloonButton);

		btnShowStatusLog              .BtnInit(OnShowStatusLogButton);
		btnShowChaseBounds            .BtnInit(OnShowChaseBoundsButton);
		btnShowFloor                  .BtnInit(OnShowFloorButton);
		btnShowLWall                  .BtnInit(OnShowLWallButton);
		btnShowRWall                  .BtnInit(OnShowRWallButton);
		btnShowItem                   .BtnInit(OnShowItemButton);
		btnShowItemShape              .BtnInit(OnShowItemShapeButton);
		btnShowJobObject              .BtnInit(OnShowJobObjectButton);
		btnShowAvatar                 .BtnInit(OnShowAvatarButton);
		btnShowAvatarSelectCursor     .BtnInit(ShowAvatarSelectCursorButton);
		btnShowAvatarMoveRoute        .BtnInit(OnShowAvatarMoveRouteButton);
	}

	/// <summary>
	/// サブビューのビューに遷移する直前の処理
	/// </summary>
	protected override void		ViewActionWillAppear()
	{
		// The modal must be opened with a RoomModalDisplayOptionBase (or subclass) that carries
		// the room context.
		RoomModalDisplayOptionBase option = GetOption<RoomModalDisplayOptionBase>();
		context = option.context;

		// Both arrays are null-checked, so either may be left unassigned.
		if (disableButtons != null)
		{
			foreach (ButtonComponent btn in disableButtons)
			{
				btn.SetEnabled(false);
			}
		}

		if (visitInactiveButtons != null && !context.isOwner)
		{
			foreach (ButtonComponent btn in visitInactiveButtons)
			{
				UtilComponent.SetActive(btn, false);
			}
		}

		// 状態ログ
		btnShowStatusLog.SetEnabled(context.debugLog != null);
		// Colour is read only when the log exists, since reading its gameObject needs a non-null
		// debugLog.
		if (context.debugLog != null)
		{
			SetButtonColor(btnShowStatusLog,      context.debugLog.gameObject.activeSelf);
		}
		// コンテンツ追従対象領域
		SetButtonColor(btnShowChaseBounds,	  context.contentChaser.isShowChaseBounds);
		// 床
		SetButtonColor(btnShowFloor,		  context.planeManager.isShowFloor);
		// 壁紙(左)
		SetButtonColor(btnShowLWall,		  context.planeManager.isShowLWall);
		// 壁紙(右)
		SetButtonColor(btnShowRWall,		  context.planeManager.isShowRWall);
		// 家具
		SetButtonColor(btnShowItem,           context.furnitureManager.gameObject.activeSelf);
		// 家具の当たり判定形状
		SetButtonColor(btnShowItemShape,	  context.furnitureManager.isShowColliderLine);
		// ジョブオブジェクト
		SetButtonColor(btnShowJobObject,      context.jobObjectManager.gameObject.activeSelf);
		// アバター
		SetButtonColor(btnShowAvatar,         context.avatarManager.gameObject.activeSelf);
		// アバターの選択カーソル
		SetButtonColor(btnShowAvatarSelectCursor,	context.avatarManager.isShowSelectCursor);
		// アバターの移動経路
		SetButtonColor(btnShowAvatarMoveRoute,		context.avatarManager.isShowAvatarMoveRoute);

		// The object is made active before the base appear step runs.
		UtilComponent.SetActive(gameObject, true);
		base.ViewActionWillAppear();
	}

	////////////////////////////////////////////////////////////

	#region Debug

	/// <summary>
	/// 指定フォルダ内を削除
	/// </summary>
	private void DeleteDirectory(string path)
	{
		// Deleting only an existing directory avoids the exception Directory.Delete throws for a
		// missing path; true also removes all contents.
		if (Directory.Exists(path))
		{
			Directory.Delete(path, true);
		}
	}

	#endregion

	#region Button

	/// <summary>
	/// フラグのON/OFFでボタンの色を変更する
	/// </summary>
	private void SetButtonColor(ButtonComponent button, bool isOn)
	{
		// A null button is ignored, so unassigned fields cause no error here.
		if (button == null)
		{
			return;
		}

		// On is light blue and off is white.
		Image image = button.gameObject.GetComponent<Image>();
		Color color = isOn
			? (Color)new Color32(135, 206, 250, 0xFF) // lightskyblue
			: Color.white;
		UtilComponent.SetImageColor(image, color);
	}

	#endregion

	#region Message

	/// <summary>
	/// アクション結果表示を更新する
	/// </summary>
	private void SetActionMessage(bool isEnabled, string enabledText, string disabledText)
	{
		// Picks the text for the new state: for example, true shows enabledText.
		SetActionMessage(isEnabled ? enabledText : disabledText);
	}
	private void SetActionMessage(string message)
	{
		UtilComponent.SetLabel(txtActionMessage, message);
		UtilComponent.SetActive(txtActionMessage, true);
		// Stops the previous fade so only one coroutine drives the label, and the new message
		// fades in again from alpha 0.
		if (SetActionMessageCoroutine != null)
		{
			StopCoroutine(SetActionMessageCoroutine);
		}
		SetActionMessageCoroutine = ShowActionMessage();
		StartCoroutine(SetActionMessageCoroutine);
	}
	/// <summary>
	/// Holds the running fade coroutine; ShowActionMessage clears it to null when it ends.
	/// </summary>
	private System.Collections.IEnumerator SetActionMessageCoroutine;

	private IEnumerator ShowActionMessage()
	{
		Color color = Color.white;
		color.a = 0.0f;

		// Adds 0.05 per frame, so the fade-in takes about 20 frames; alpha is then pinned to
		// exactly 1.
		while (color.a < 1.0f)
		{
			color.a = color.a + 0.05f;
			UtilComponent.SetLabelColor(txtActionMessage, color);
			yield return null;
		}
		color.a = 1.0f;
		UtilComponent.SetLabelColor(txtActionMessage, color);
		// The message stays fully visible for 8 seconds of scaled time.
		yield return new WaitForSeconds(8.0f);

		// Subtracts 0.02 per frame, so the fade-out takes about 50 frames before the label is
		// hidden.
		while (color.a > 0.0f)
		{
			color.a = color.a - 0.02f;
			UtilComponent.SetLabelColor(txtActionMessage, color);
			yield return null;
		}
		color.a = 0.0f;
		UtilComponent.SetLabelColor(txtActionMessage, color);
		UtilComponent.SetActive(txtActionMessage, false);

		// Cleared so the next message does not try to stop a finished coroutine.
		SetActionMessageCoroutine = null;
	}

	#endregion

	////////////////////////////////////////////////////////////

	/// <summary>
	/// クローズボタン: デバッグモーダルを閉じる
	/// </summary>
	private void OnCloseButton()
	{
		HideModal();
	}

	/// <summary>
	/// アバターアニメーションモニターボタン
	/// </summary>
	private void OnOpenAvatarAnimationMonitorButton()
	{
		// Opens the monitor modal, then closes this debug modal.
		AppMgrs.scene.ShowModal(new ModalDisplayOption("Prefabs/Modal/Avatar/AvatarAnimationModal"));
		OnCloseButton();
	}

	/// <summary>
	/// アバター感情・リアクションモニターボタン
	/// </summary>
	private void OnOpenAvatarEmotionAndEffectMonitorButton()
	{
		AppMgrs.scene.ShowModal(new RoomModalDisplayOptionBase(
			"Prefabs/Modal/Avatar/AvatarEmotionAndReactionModal",
			context));
		OnCloseButton();
	}

	/// <summary>
	/// アバター行動発生率ボタン
	/// </summary>
	private void OnOpenAvatarActionRateSettingButton()
	{
		AppMgrs.scene.ShowModal(new RoomModalDisplayOptionBase(
			"Prefabs/Modal/Room/RoomAvatarActionRateModal",
			context));
		OnCloseButton();
	}

	/// <summary>
	/// デバッグ不活性化ボタン
	/// </summary>
	private void OnDebugInactiveButton()
	{
		// Two-button confirm: yes turns off debug mode through the context and closes this modal,
		// and no does nothing.
		var option = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal");
		option.option["title"] = "デバッグ";
		option.option["message"] = "デバッグ機能を無効化します。\nよろしいですか？"
									+ "\n\n※アプリを再起動することで再度表示されます。";
		option.action = new Dictionary<BTN_TYPE, ModalBtnOption>
		{
			{ BTN_TYPE.DONE,   new ModalBtnOption("はい",    DEFINE_APP.SE_ID.DONE,   (modal) => { context.DisabledDebugMode(); OnCloseButton(); })},
			{ BTN_TYPE.CANCEL, new ModalBtnOption("いいえ",   DEFINE_APP.SE_ID.CANCEL, (modal) => {})},
		};
		AppMgrs.scene.ShowModal(option);
	}

	/// <summary>
	/// ローカルリソースデータ削除ボタン
	/// </summary>
	private void OnDeleteCacheButton()
	{
		// Paths are joined as plain strings with no Path.Combine, so each part must carry its own
		// separators.
		string billingPath = DEFINE_APP.FILE.TEMP_PATH;
		string assetBundlePath = DEFINE_APP.FILE.RESOURCE_DIRS[DEFINE_APP.FILE.RESOURCE_TYPE.UNITY_ASSET];
		assetBundlePath = billingPath + assetBundlePath;
		// Removes five asset bundle subfolders under the unity asset resource directory; missing
		// ones are skipped.
		DeleteDirectory(assetBundlePath + "avatar");
		DeleteDirectory(assetBundlePath + "avatar_half");
		DeleteDirectory(assetBundlePath + "room");
		DeleteDirectory(assetBundlePath + "room_half");
		DeleteDirectory(assetBundlePath + "animations");

		SetActionMessage("箱庭アセットバンドルのローカルファイルを削除しました。");
	}

	/// <summary>
	/// アクションポイント表示ボタン
	/// </summary>
	private void OnShowActionPointButton()
	{
		// アクションポイントを持っている(家具が設置されている)床上にハイライト表示する
		for (int d = 0; d < context.roomSize.depth; ++d)
		{
			for (int w = 0; w < context.roomSize.width; ++w)
			{
				RoomGridFloor grid = context.gridFloorManager.GetGrid(d, w);
				if (grid == null) continue;
				// Only cells holding at least one action point are highlighted in red.
				if (grid.actionPoints.Count > 0)
				{
					grid.SetHighlight();
					grid.SetColor(Color.red);
				}
			}
		}
		// The floor grid manager is shown at height 0 so the highlights are visible.
		context.gridFloorManager.SetActive(true);
		context.gridFloorManager.SetHeight(0);
		SetActionMessage("家具のアクションポイントを表示しました。");
	}

	/// <summary>
	/// 家具全て倉庫へ収納ボタン
	/// </summary>
	private void OnStorageItemAllButton()
	{
		// Same confirm pattern: only yes stores all placed furniture and reports it.
		var option = new ModalDisplayOption("Prefabs/Modal/Common/TwoBtnModal");
		option.option["title"] = "デバッグ";
		option.option["message"] = "設置中の家具を全て倉庫へ収納します。\nよろしいですか？";
		option.action = new Dictionary<BTN_TYPE, ModalBtnOption>
		{
			{ BTN_TYPE.DONE,   new ModalBtnOption("はい",    DEFINE_APP.SE_ID.DONE,
				(modal) =>
				{
					context.furnitureManager.StorageAll();
					SetActionMessage("設置中の家具を全て倉庫へ収納しました。");
				})},
			{ BTN_TYPE.CANCEL, new ModalBtnOption("いいえ",   DEFINE_APP.SE_ID.CANCEL, (modal) => {})},
		};
		AppMgrs.scene.ShowModal(option);
	}

	/// <summary>
	/// ジョブオブジェクト全て出現ボタン
	/// </summary>
	private void OnPopJobObjectButton()
	{
		// The job object manager is activated and its button recoloured before popping, so the
		// popped objects can be seen.
		context.jobObjectManager.gameObject.SetActive(true);
		SetButtonColor(btnShowJobObject,      context.jobObjectManager.gameObject.activeSelf);
		context.jobObjectManager.PopJobObjectAll();
		SetActionMessage("全てのジョブオブジェクトを出現させました。");
	}

	/// <summary>
	/// リソース表示ボタン
	/// </summary>
	private void OnDisplayAssetsButton()
	{
		// Shows the resource cache dump as text in a display modal titled with the given name.
		var option = new RoomDebugDisplayModalDisplayOption("アセット",
			RoomResourcesCache.instance.Dump());
		AppMgrs.scene.ShowModal(option);
	}

	/// <summary>
	/// 高さマップ表示ボタン
	/// </summary>
	private void OnDisplayHeightMapButton()
	{
		var option = new RoomDebugDisplayModalDisplayOption("高さマップ",
			context.gridFloorManager.DumpHeightMap());
		AppMgrs.scene.ShowModal(option);
	}

	/// <summary>
	/// バースキルデバッグログ表示(シミュレータ不使用版)
	/// </summary>
	private void OnDisplayBarSkillButton()
	{
		string name = "発動したバースキル (直近200件まで)";
		var option  = new RoomDebugDisplayModalDisplayOption(name,
			RoomFormula.Skill.JobObject.GetDebugLogText());
		AppMgrs.scene.ShowModal(option);
	}

	/// <summary>
	/// オーダー演出再生ボタン
	/// </summary>
	private void OnOrderButton()
	{
		// Plays the order effect for a random character taken from the avatar manager.
		int id = context.avatarManager.GetRandomCharaId();
		RoomOrderEffectModalDisplayOption option = new RoomOrderEffectModalDisplayOption(context, id, null);
		AppMgrs.scene.ShowModal(option);
	}

	/// <summary>
	/// 売上演出再生ボタン
	/// </summary>
	private void OnSalesEffectButton()
	{
		// The int overload of Random.Range excludes the maximum, so the first argument is between
		// 0 and 999998.
		ModalDisplayOption option = new RoomSalesModalDisplayOption(UnityEngine.Random.Range(0, 999999), null);
		AppMgrs.scene.ShowModal(option);
	}

	/// <summary>
	/// 親密度獲得バルーン一回再生ボタン
	/// </summary>
	private void OnPopTrustBalloonButton()
	{
		// Avatars are activated first so the balloon can be seen.
		context.avatarManager.gameObject.SetActive(true);
		SetButtonColor(btnShowAvatar,         context.avatarManager.gameObject.activeSelf);
		context.avatarManager.PopTrustBalloon();
		SetActionMessage("アバターに親密度獲得バルーンを出現させました。");
	}

	////////////////////////////////////////////////

	/// <summary>
	/// ステータスログの表示切り替えボタン
	/// </summary>
	private void OnShowStatusLogButton()
	{
		// Flips the log's active state; this is reachable only when debugLog exists, because the
		// button is disabled otherwise.
		UtilComponent.SetActive(context.debugLog.gameObject, !context.debugLog.gameObject.activeSelf);
		SetButtonColor(btnShowStatusLog,      context.debugLog.gameObject.activeSelf);
		SetActionMessage(context.debugLog.gameObject.activeSelf, "ステータスログの表示を有効化しました。", "ステータスログの表示を無効化しました。");
	}

	/// <summary>
	/// コンテンツ追従対象領域の表示切り替えボタン
	/// </summary>
	private void OnShowChaseBoundsButton()
	{
		// The chaser toggles its own flag, and the colour and message read that flag afterward.
		context.contentChaser.OnShowChaseBounds();
		SetButtonColor(btnShowChaseBounds,    context.contentChaser.isShowChaseBounds);
		SetActionMessage(context.contentChaser.isShowChaseBounds, "コンテンツの追従対象領域の表示を有効化しました。", "コンテンツの追従対象領域の表示を無効化しました。");
	}

	/// <summary>
	/// 床の表示切り替えボタン
	/// </summary>
	private void OnShowFloorButton()
	{
		// The plane manager flips the floor flag, and the new flag value then drives the colour
		// and message.
		context.planeManager.OnShowFloor();
		SetButtonColor(btnShowFloor,          context.planeManager.isShowFloor);
		SetActionMessage(context.planeManager.isShowFloor, "床の描画を有効化しました。", "床の描画を無効化しました。");
	}

	/// <summary>
	/// 壁紙(左側)の表示切り替えボタン
	/// </summary>
	private void OnShowLWallButton()
	{
		context.planeManager.OnShowLWall();
		SetButtonColor(btnShowLWall,          context.planeManager.isShowLWall);
		SetActionMessage(context.planeManager.isShowLWall, "壁紙(左側)の描画を有効化しました。", "壁紙(左側)の描画を無効化しました。");
	}

	/// <summary>
	/// 壁紙(右側)の表示切り替えボタン
	/// </summary>
	private void OnShowRWallButton()
	{
		context.planeManager.OnShowRWall();
		SetButtonColor(btnShowRWall,          context.planeManager.isShowRWall);
		SetActionMessage(context.planeManager.isShowRWall, "壁紙(右側)の描画を有効化しました。", "壁紙(右側)の描画を無効化しました。");
	}

	/// <summary>
	/// 家具の表示切り替えボタン
	/// </summary>
	private void OnShowItemButton()
	{
		// Toggles the furniture manager's active state directly.
		context.furnitureManager.gameObject.SetActive(!context.furnitureManager.gameObject.activeSelf);
		SetButtonColor(btnShowItem,           context.furnitureManager.gameObject.activeSelf);
		SetActionMessage(context.furnitureManager.gameObject.activeSelf, "家具の描画を有効化しました。", "家具の描画を無効化しました。");
	}

	/// <summary>
	/// 家具の当たり判定形状の表示切り替えボタン
	/// </summary>
	private void OnShowItemShapeButton()
	{
		// The furniture manager flips isShowColliderLine, which is then read back for the colour
		// and message.
		context.furnitureManager.OnShowItemShape();
		SetButtonColor(btnShowItemShape,    context.furnitureManager.isShowColliderLine);
		SetActionMessage(context.furnitureManager.isShowColliderLine, "家具の当たり判定形状の表示を有効化しました。", "家具の当たり判定形状の表示を無効化しました。");
	}

	/// <summary>
	/// ジョブオブジェクトの表示切り替えボタン
	/// </summary>
	private void OnShowJobObjectButton()
	{
		// Toggles the job object manager's active state, the same state that OnPopJobObjectButton
		// forces on.
		context.jobObjectManager.gameObject.SetActive(!context.jobObjectManager.gameObject.activeSelf);
		SetButtonColor(btnShowJobObject,      context.jobObjectManager.gameObject.activeSelf);
		SetActionMessage(context.jobObjectManager.gameObject.activeSelf, "ジョブオブジェクトの描画を有効化しました。", "ジョブオブジェクトの描画を無効化しました。");
	}

	/// <summary>
	/// アバターの表示切り替えボタン
	/// </summary>
	private void OnShowAvatarButton()
	{
		context.avatarManager.gameObject.SetActive(!context.avatarManager.gameObject.activeSelf);
		SetButtonColor(btnShowAvatar,         context.avatarManager.gameObject.activeSelf);
		SetActionMessage(context.avatarManager.gameObject.activeSelf, "アバターの描画を有効化しました。", "アバターの描画を無効化しました。");
	}

	/// <summary>
	/// アバターの選択カーソルの表示有効化ボタン
	/// </summary>
	private void ShowAvatarSelectCursorButton()
	{
		// The avatar manager toggles the cursor flag; the cursor follows the last avatar tapped.
		context.avatarManager.ShowAvatarSelectCursor();
		SetButtonColor(btnShowAvatarSelectCursor,    context.avatarManager.isShowSelectCursor);
		SetActionMessage(context.avatarManager.isShowSelectCursor, "アバターの選択カーソルの表示を有効化しました。\n最後にタップしたアバターの頭上にカーソルが表示されます。", "アバターの選択カーソルの表示を無効化しました。");
	}

	/// <summary>
	/// アバターの移動経路の表示有効化ボタン
	/// </summary>
	private void OnShowAvatarMoveRouteButton()
	{
		// Flips the property directly, unlike the other toggles, which call a manager method.
		context.avatarManager.isShowAvatarMoveRoute = !context.avatarManager.isShowAvatarMoveRoute;
		SetButtonColor(btnShowAvatarMoveRoute,    context.avatarManager.isShowAvatarMoveRoute);
		SetActionMessage(context.avatarManager.isShowAvatarMoveRoute, "アバターの移動経路の表示を有効化しました。\n最後にタップしたアバターの移動経路が表示されます。", "アバターの移動経路の表示を無効化しました。");
	}
}
