/*
 * Lets the user pick one of their room preset slots, to load it or, in save mode, to save into it.
 * On open it builds one data view per cached user preset, preselects the first registered slot or
 * else the first view, and enables the select button by that view's selectability. Tapping a
 * locked slot opens the slot extension modal; its success callback refetches the presets and
 * rebuilds the list. A finished name edit in a row sends the new name to the server and stores the
 * returned registered date. Every frame the horizontal scroll and its edge arrows follow the
 * content width.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoomPresetSelectModalController : ModalController
{
	/// <summary>プリセットリスト表示オブジェクトの親</summary>
	[SerializeField]
	private Transform contents = null;

	/// <summary>プリセット選択ボタン</summary>
	[SerializeField]
	private ButtonComponent btnPresetSelect = null;

	//----------------------------------
	// UI Component {
	/// <summary>プリセット取消ボタン</summary>
	[SerializeField]
	private ButtonComponent btnPresetClose = null;

	/// <summary>プリセットデータリスト</summary>
	[SerializeField]
	private ScrollRect scrollRect = null;

	/// <summary>スクロールデータの量を表すオブジェクト、左</summary>
	[SerializeField]
	private GameObject objLeftArrow = null;

	/// <summary>スクロールデータの量を表すオブジェクト、右</summary>
	[SerializeField]
	private GameObject objRightArrow = null;
	// }
	//----------------------------------
	// 管理データ

	/// <summary>ディスプレイオプション</summary>
	private RoomPresetSelectModalDisplayOption displayOption = null;

	/// <summary>選択されたプリセット</summary>
	private RoomPresetDataView selectPresetDataView = null;

	/// <summary>プリセットデータリスト</summary>
	private RoomPresetDataView[] presetDataViewList = null;


	/// <summary>プリセットリストのレイアウト</summary>
	UnityEngine.UI.LayoutGroup contentLayoutGroup = null;

	//----------------------------------------------------------

	private void Update()
	{
		// Runs every frame because the content width changes when the list is rebuilt and the
		// scroll position changes with user drags.
		this.UpdateScrollArrow();
	}

	//----------------------------------------------------------

	protected override void ViewActionInstantiate()
	{
		// オプションの保存
		this.displayOption = this.GetOption<RoomPresetSelectModalDisplayOption>();

		// プリセット選択ボタン
		this.btnPresetSelect.BtnInit(this.OnPresetSelected);
		
		// プリセット取消ボタン
		this.btnPresetClose.BtnInit(this.OnClose);

		// 端末の戻る操作
		this.SetOnBackCallback(this.OnClose);

		// プリセットリストの生成
		this.CreateDataViewList();

		base.ViewActionInstantiate();
	}

	/// <summary>プリセットリストの生成</summary>
	private void CreateDataViewList()
	{
		// ユーザープリセットデータリストで、指定なしデータリストの生成
		{
			// Existing rows are destroyed first, since this method also runs again after a slot
			// extension and must not stack a second list.
			UtilComponent.DestroyChildren(this.contents);
			// Rows follow the enumeration order of the cached preset dictionary's values.
			List<UserRoomPresetData> userPresetDataList = new List<UserRoomPresetData>(Cache.user.room.preset.Values);

			// データリストビューの配列生成
			this.presetDataViewList = new RoomPresetDataView[userPresetDataList.Count];

			// isTapForSave is true only in SAVE select mode and is passed to every row.
			bool isTapForSave = (this.displayOption.selectMode == DEFINE_APP.ROOM.PRESET_SELECT_MODE.SAVE);
			for(int slotInx=0; slotInx < userPresetDataList.Count; ++slotInx)
			{
				// データリストビューの生成
				var recv = PrefabBehaviour.Load<RoomPresetDataView>("Prefabs/Parts/Room/Preset/RoomPresetDataView", this.contents);
				recv.Show(userPresetDataList[slotInx], isTapForSave, OnSelectChanged, OnNameEditEnded);

				// データリストビューの保存
				this.presetDataViewList[slotInx] = recv;
			}
		}

		// 選択データの決定
		this.selectPresetDataView = this.presetDataViewList[0];
		// Example: if the first two views are unregistered and the third is registered, the third
		// starts selected; if none is registered, the first view stays selected.
		for(int i=0; i < this.presetDataViewList.Length; ++i)
		{
			if(this.presetDataViewList[i].presetData.isRegister)
			{
				this.selectPresetDataView = this.presetDataViewList[i];
				break;
			}
		}
		this.selectPresetDataView.SetSelect(true);

		// The select button starts enabled only when the preselected view reports itself
		// selectable.
		this.btnPresetSelect.SetEnabled(this.selectPresetDataView.isSelectable);
	}

	/// <summary>プリセットリストの選択データ変更コールバック</summary>
	private void OnSelectChanged(BaseDataView dataView)
	{
		// 変換
		RoomPresetDataView select = dataView as RoomPresetDataView;
		
		// ロック中データをタッチした場合はスロット拡張のモーダルを表示して、更新は行わず処理を終了
		if(select.presetData.isLock)
		{
			// A locked slot never becomes selected and leaves the button state untouched; the list
			// is rebuilt only through the extension success path.
			this.OpenExtendPresetSlotModal();
			return;
		}

		// 選択ボタンの有効切り替え
		this.btnPresetSelect.SetEnabled(select.isSelectable);

		// An unselectable tap disables the select button and returns, leaving the previous
		// highlight in place.
		if(!select.isSelectable)
			return;

		// 選択の切り替え
		if(this.selectPresetDataView.presetData.slotIndex != select.presetData.slotIndex)
		{
			// Selection is compared by slotIndex, so tapping the already selected slot skips the
			// deselect and only reasserts the highlight.
			this.selectPresetDataView.SetSelect(false);
			this.selectPresetDataView = select;
		}

		this.selectPresetDataView.SetSelect(true);
	}

	//
	// UIの操作 {
	/// <summary>ScrollRectの横移動した場合矢印の更新 </summary>
	void UpdateScrollArrow()
	{
		var pos = scrollRect.content.rect.width;

		// layoutGroupのpadding分だけ余裕を持たせる
		if(this.contentLayoutGroup == null)
			this.contentLayoutGroup = scrollRect.content.GetComponent<LayoutGroup>();
		
		// The layout group is looked up once and cached; without one the raw content width is
		// used.
		if(this.contentLayoutGroup != null)
		{
			pos -= this.contentLayoutGroup.padding.left;
			pos -= this.contentLayoutGroup.padding.right;
		}

		// 表示領域を超える場合のみ横スクロールを有効にして、矢印の表示を切り替える
		scrollRect.horizontal = (pos > scrollRect.viewport.rect.width);
		// Example: content 1200 wide with 20 padding on each side gives 1160; against a 1000-wide
		// viewport scrolling turns on, and at normalized position 0 only the right arrow shows.
		if(scrollRect.horizontal)
		{
			// The 0.01 and 0.99 margins hide an arrow when the view is at, or within 1% of, that
			// end.
			SetArrowActive(objLeftArrow, (scrollRect.horizontalNormalizedPosition > 0.01f));
			SetArrowActive(objRightArrow, (scrollRect.horizontalNormalizedPosition < 0.99f));
		}
		else
		{
			SetArrowActive(objLeftArrow, false);
			SetArrowActive(objRightArrow, false);
		}
	}

	/// <summary> 状態変更</summary>
	void SetArrowActive(GameObject target, bool isActive)
	{
		// nullチェック
		if( target == null ) { return; }
		// 対象のオブジェクト表示状態と渡された状態が違う場合のみ状態を再設定する
		if ( target.activeSelf == isActive ) { return; }

		// Calls are skipped when the object is missing or already in the wanted state, since this
		// runs every frame.
		UtilComponent.SetActive(target, isActive);
	}
	// }
	//

	/// <summary>閉じるボタンの行動コールバック</summary>
	public void OnClose()
	{
		// モーダルを閉じる
		this.HideModal();
	}

	/// <summary>プリセット選択ボタンの行動コールバック</summary>
	public void OnPresetSelected()
	{
		// Passes the preset data of the highlighted view, which after a locked or unselectable tap
		// may still be the earlier selection.
		if(this.displayOption.onSelect != null)
			this.displayOption.onSelect(this.selectPresetDataView.presetData);
		
		// モーダルを閉じる
		this.OnClose();
	}

	/// <summary>入力欄の入力完了の行動コールバック</summary>
	private void OnNameEditEnded(UserRoomPresetData presetData)
	{
		// お気に入りルームの編集
		this.EditFavoriteRoomName(presetData);
	}

	/// <summary>お気に入りルームの編集</summary>
	private void EditFavoriteRoomName(UserRoomPresetData presetData)
	{
		// パラメーターの構築
		var param = new Dictionary<object, object>(){
			{"user_id", Cache.user.param.userId},
			{"user_room_favorite_id", presetData.user_room_favorite_id.ToString()},
			{"name", presetData.editName}
		};

		// API通信の準備
		var api = new ApiAccess("room/favorite/edit_favorite_room_name", param,
			(ServerAccess access, AppData appData) => {

			// 作成日時の更新
			DateTime registerdDate = (DateTime) appData["action"]["user_data"]["registered_date"];
			// The response's action.user_data.registered_date is cast to DateTime and written back
			// into the preset data that was edited.
			presetData.UpdateRegisteredDate(registerdDate);
		});

		// API通信
		AppMgrs.access.AccessSet(api);
	}

	//
	// プリセットスロット追加モーダル関連 {
	/// <summary>プリセットスロット拡張モーダルを表示</summary>
	private void OpenExtendPresetSlotModal()
	{
		// お気に入りのスロット追加
		var option = new ConsumeItemCommonModalDisplayOption(
												"Prefabs/Modal/Shop/ConsumeItemCommonModal",
												DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_FAVORITE_ROOM,
												DEFINE_APP.ITEM_TYPE.CRYSTAL,
												0,
												OnExtendPresetSlotSuccess);

		// The consume modal is of the favorite-room extension type paid in crystals, with
		// OnExtendPresetSlotSuccess passed as its completion callback.
		AppMgrs.scene.ShowModal(option);
	}

	/// <summary>プリセットスロット拡張が成功するとよばれるメソッド</summary>
	private void OnExtendPresetSlotSuccess()
	{
		// パラメーターの構築
		var param = new Dictionary<object, object>()
	    {
	        {"user_id",			Cache.user.param.userId},
	    };

		// データリクエスト
		var context = this.displayOption.context;
		// The server response replaces the cached preset data before the list is rebuilt, so
		// CreateDataViewList reads the updated cache.
		context.connecter.AccessSet("room/favorite/get_favorite_room", param,
			(ServerAccess access, AppData appData) => 
			{
				// プリセットデータに変換
				Cache.user.room.CreateUserPresetData(appData);
				
				// プリセットリスト生成
				this.CreateDataViewList();
			}
		);
	}
	// }
	//
}
