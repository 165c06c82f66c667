/*
 * Shows a character's owned costumes as a selectable list beside a live avatar preview, and saves
 * the chosen costume to the server. ViewActionInstantiate requests the worn costume's avatar
 * resources with CreateAvatar as the callback, and builds one cell per costume the character owns,
 * marking the one currently worn. Picking another cell moves the selection, reloads the avatar
 * through ChangeCostume and LoadEnd, and plays a random motion; picking the selected cell only
 * replays a motion. The change button calls the change_avatar API, notifies the caller through
 * callbackUpdate, and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラのコスチューム選択モーダル
/// </summary>
public class CharaCostumeSelectModalController : ModalController
{

	[SerializeField] private Transform trParentAvatar;
	[SerializeField] private Transform trParentCostume;
	[SerializeField] private ButtonComponent changeButton;
	[SerializeField] private ButtonComponent cancelButton;

	public override void Awake()
	{
		base.Awake();

		// 変更ボタン
		if (changeButton != null)
		{
			changeButton.BtnInit(OnChangeButton);
		}

		// 閉じるボタン取得
		if (cancelButton != null)
		{
			cancelButton.BtnInit(OnCancelButton);
			// The back action goes to the same close handler, but only when a cancel button is
			// assigned.
			this.SetOnBackCallback(OnCancelButton);
		}

	}

	// アバターのプレハブ
	private AvatarModelRoot avatarModelRoot;

	// 初期選択の要素
	private int selectedCostumeDataViewIndex = 0;

	// 表示しているセル参照
	private List<CharaCostumeDataView> dataViewList = null;

	// モーダルにセットされたキャラ情報
	private CharaCostumeSelectModalDisplayOption mdo;

	/// <summary>
	/// 生成時実行 座標等の初期化で実行する処理を定義
	/// </summary>
	protected override void ViewActionInstantiate()
	{
		//ModalDisplayOptionを取得
		this.mdo = this.GetOption<CharaCostumeSelectModalDisplayOption>();

		// アバター生成
		RoomResourcesPreload.instance.SetAvatar(this.mdo.userCharaData.costumeId, this.CreateAvatar, true);

		// 個体ごとのCHARA情報を取得してランタイムのリストに保管
		int idx = 0;
		// Cells are added in the same order that idx counts, so the index each cell passes back to
		// OnSelectButton is also its position in dataViewList.
		this.dataViewList = new List<CharaCostumeDataView>();
		foreach (KeyValuePair<int, UserCharaCostumeData> viewCostumeData in Cache.user.charaCostume[this.mdo.userCharaData.charaId])
		{
			// 表示パーツを作る
			var box = PrefabBehaviour.Load<CharaCostumeDataView>("Prefabs/Parts/Card/CharaCostumeDataView", this.trParentCostume);
			// 部分初期化
			box.Init(idx, viewCostumeData.Value, this.OnSelectButton);

			// 現在のコスチューム
			if (this.mdo.userCharaData.costumeId.Equals(viewCostumeData.Value.charaCostumeId))
			{
				// 選択済みにする
				this.selectedCostumeDataViewIndex = idx;
				// If no owned costume matches the worn one, the index stays 0 while no cell is
				// shown as selected.
				box.SetSelected();
			}
			else
			{
				box.SetUnSelected();
			}

			// 表示
			box.Show(null);

			// ランタイムに保管
			this.dataViewList.Add(box);
			idx++;
		}

		base.ViewActionInstantiate();
	}

	/// <summary>
	/// 生成完了時実行
	/// </summary>
	protected override void ViewActionDidAppear()
	{
		AppMgrs.audio.PlayVoice("v_sys_02_panel_costume", null, Cache.CACHE_TYPE.PANEL);

		base.ViewActionDidAppear();
	}

	/// <summary>
	/// アバター生成
	/// </summary>
	private void CreateAvatar()
	{
		// キャラアバター生成
		this.avatarModelRoot = PrefabBehaviour.Load<AvatarModelRoot>("Prefabs/Parts/Avatar/AvatarModelRoot", this.trParentAvatar);
		this.avatarModelRoot.Show();
		this.avatarModelRoot.Prepare(this.mdo.userCharaData.costumeId);
		// schildの影響を受けるためLayerを変更
		UtilComponent.SetLayer(this.avatarModelRoot.gameObject, DEFINE_APP.LAYERS.UI);
		// 表示順補正（card-list）
		this.avatarModelRoot.SetSortingLayer(DEFINE_APP.SORTING_LAYERS.Modal.ToString());
		// ChildSortingOrderをModal以下の04-01 & Backgraundの上に持ってくる、
		this.avatarModelRoot.SetDrawOrder(41);
		// アバターの向き
		var anim = new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL);
		anim.isLoop = true;
		this.avatarModelRoot.SetDirection(DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT, anim);
	}

	/// <summary>
	/// コスチューム選択ボタン押下
	/// </summary>
	private void OnSelectButton(int index)
	{
		// 表示しているものと同じだった場合は何もしない
		if (this.selectedCostumeDataViewIndex == index)
		{
			// モーションの再生だけ行う
			this.PlayMotion();
			return;
		}

		// 選択していたものを未選択状態にする
		this.dataViewList[this.selectedCostumeDataViewIndex].SetUnSelected();
		// 次のものを設定
		this.selectedCostumeDataViewIndex = index;
		// The old cell is deselected before the index moves; ChangeCostume then loads the new
		// costume's resources, and LoadEnd applies them to the existing avatar.
		this.dataViewList[this.selectedCostumeDataViewIndex].SetSelected();
		this.ChangeCostume();
	}

	private void ChangeCostume()
	{
		// アバターの生成
		RoomResourcesPreload.instance.SetAvatar(this.dataViewList[this.selectedCostumeDataViewIndex].costumeData.charaCostumeId, this.LoadEnd, true);
	}

	private void LoadEnd()
	{
		// Uses the avatar built by CreateAvatar, so the first load must have finished; the index
		// is read when loading ends, so the selection current at that moment is the one applied.
		this.avatarModelRoot.Prepare(this.dataViewList[this.selectedCostumeDataViewIndex].costumeData.charaCostumeId);
		this.PlayMotion();
	}

	/// <summary>
	/// Motions that PlayMotion picks from; preAnim starts at the enum's default value.
	/// </summary>
	private DEFINE_APP.AVATAR.ANIMATION[] anims = DEFINE_APP.AVATAR.COSTUME_PLAY;
	// 前回のモーション
	private DEFINE_APP.AVATAR.ANIMATION preAnim = new DEFINE_APP.AVATAR.ANIMATION();

	// モーション再生
	private void PlayMotion()
	{
		// Draws a random index and draws again by recursion when it hits the motion played last;
		// e.g. with three motions and preAnim equal to anims[1], drawing 1 recurses and drawing 2
		// plays anims[2].
		var num = UnityEngine.Random.Range(0, this.anims.Length);

		if (this.preAnim == this.anims[num])
		{
			this.PlayMotion();
			return;
		}

		AvatarAnimationUnit anim = new AvatarAnimationUnit(this.anims[num]);

		anim.isLoop = false;

		// The one-shot motion hands back to the looping neutral pose when it ends.
		anim.onAnimationEnded = () =>
		{
			this.SetNeutral();
		};

		this.avatarModelRoot.SetAnimation(anim);
		// 保存
		this.preAnim = this.anims[num];
	}

	/// <summary>ニュートラルアニメーション設定</summary>
	private void SetNeutral()
	{
		AvatarAnimationUnit anim = new AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION.NEUTRAL);
		anim.isLoop = true;
		this.avatarModelRoot.SetAnimation(anim);
	}

	/// <summary>
	/// 変更ボタン押下
	/// </summary>
	private void OnChangeButton()
	{
		// The id compared and sent comes from the cell's master costume data; if it matches the
		// worn costume, the modal closes without an API call.
		var selectedCostumeId = this.dataViewList[this.selectedCostumeDataViewIndex].costumeData.mstCharaCostumeData.charaCostumeId;
		// 同じだったら何もしない
		if (this.mdo.userCharaData.costumeId.Equals(selectedCostumeId))
		{
			// 閉じる
			this.OnCancelButton();
			return;
		}

		// API：コスチューム変更
		var api = new ApiAccess("room/status/change_avatar"
			, new Dictionary<object, object>
			{
				{ "chara_id", this.mdo.userCharaData.charaId }
			  ,	{ "costume_id", selectedCostumeId }
		  }
		  , (serverAccess, result) =>
		  {
			  // コールバックを実行して参照元モーダルのコスチューム情報と共に対象CHARAのコスチュームを更新する
			  if (this.mdo.callbackUpdate != null)
			  {
				  // The caller is notified only if the character appears in the main room's avatar
				  // list; the loop stops at the first match.
				  var userRoom = Cache.user.room;
				  var viewDatas = userRoom.GetMainRoomAvatarData() as List<AvatarData>;
				  // 変更したキャラを探し出して呼び出す
				  for (int i = 0; i < viewDatas.Count; i++)
				  {
					  if (this.mdo.userCharaData.charaId == viewDatas[i].userCharaData.charaId)
					  {
						  this.mdo.callbackUpdate.Invoke(viewDatas[i].userCharaData.charaId);
						  break;
					  }
				  }
			  }
			  // 閉じる
			  this.OnCancelButton();
		  }
		);

		// User情報反映
		api.SetUserTableData("user_chara");
		// All four user tables are registered on the request before it is queued with AccessSet.
		api.SetUserTableData("user_deck");
		api.SetUserTableData("user_chara_costume");
		api.SetUserTableData("user_room_deck");
		AppMgrs.access.AccessSet(api, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	/// <summary>
	/// 閉じるボタン押下
	/// </summary>
	private void OnCancelButton()
	{
		// Both cancelling and a completed change end here.
		this.HideModal();
	}

}
