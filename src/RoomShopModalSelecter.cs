/*
 * Drives the room furniture shop as a chain of modals, and supplies the data views and info
 * holders used by the room storage screen. RoomShopModalSelecter keeps a State value as it moves
 * from shop select to item select. From there it goes either to a placement preview
 * (FURNITURE_SET) and purchase confirm, or straight to a bulk purchase confirm, and ReOpenModal
 * uses the state to step back one screen. Every purchase ends in OnPurchaseButton, which checks
 * storage capacity, builds the server request, and on success shows a result modal and fires the
 * callbacks registered by SetFurnitureConfirm or PutStorageConfirm. The modalInfo object is shared
 * by every modal in the chain, and its isStoraged flag (0 place, 1 store) selects the request
 * shape, the room id, the message and the callback. RoomStorageItemDataView and
 * RoomStorageModalInfo share context.storageModalInfo.saleFurnitureDic, which maps a room item id
 * to the count selected for sale.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;

/// <summary>
/// ルーム編集家具ショップのモーダルセレクター
/// </summary>
public class RoomShopModalSelecter : RoomModalSelecterBase {

	#region Enum

	/// <summary>
	/// 状態遷移
	/// </summary>
	private enum State {
		NONE,						// 無し
		SHOP_SELECT,				// ショップセレクト
		ITEM_SELECT,				// アイテムセレクト
		/// <summary>
		/// Entered when a single item is picked for a placement preview; cancelling the purchase
		/// confirm that follows (ReOpenFurnitureSet) returns to this state.
		/// </summary>
		FURNITURE_SET,				// 家具セット
		PURCHASE_CONFIRM,			// 購入確認
		/// <summary>
		/// Reached only from the item list's bulk button; ReOpenModal sends it back to the item
		/// list, never to a placement screen.
		/// </summary>
		BULK_PUCHASE_CONFIRM,		// まとめ買い購入確認
	}

	#endregion // Enum

	#region Field

	/// <summary>モーダルに渡す情報</summary>
	public RoomShopModalInfo modalInfo;

	/// <summary>状態</summary>
	private State state;

	/// <summary>プレビュー情報</summary>
	private bool isPreview;

	/// <summary>購入成功時のコールバック</summary>
	private Action<long> callbackPurchaseSuccess;
	/// <summary>購入キャンセル時のコールバック</summary>
	private Action callbackPurchaseCancel;
	/// <summary>購入失敗時のコールバック</summary>
	private Action callbackPurchaseFailed;

	/// <summary>収納する時のコールバック</summary>
	private Action callbackStorageSuccess;

	/// <summary>選択中アイテム情報</summary>
	private UserRoomItemData selectedUserItemData;

	#endregion // Field

	#region Property

	/// <summary>
	/// Fixed to SHOP for every instance of this selecter.
	/// </summary>
	public override RoomModalSelecterBase.SELECT_TYPE selectType {
		get { return SELECT_TYPE.SHOP; }
	}

	#endregion

	#region Public

	/// <summary>
	/// ルームショップモーダルセレクターのボタンを押した時の処理
	/// </summary>
	public void OnShopSelectModalButton(RoomContext context = null) {
		// contextがない場合のガード
		if (context == null) { return; }

		// Stored before any modal opens, because OpenShopSelectModal copies it into the new
		// modalInfo. The capacity check, the server access and DestroySelecter also read it from
		// this field.
		this.context = context;

		// ショップセレクトモーダルを開く
		OpenShopSelectModal();
	}

	/// <summary>
	/// ショップセレクトモーダルを開く
	/// </summary>
	private void OpenShopSelectModal() {
		// 状態遷移
		this.state = State.SHOP_SELECT;

		// 新たにモーダルインフォを生成
		this.modalInfo = new RoomShopModalInfo ();

		/// contextをセット
		modalInfo.context = context;

		/// callbackReOpenにセット
		modalInfo.callbackReOpen = ReOpenModal;

		/// 前のモーダルインフォを破棄
		DeletePrevModalInfo();

		// ショップセレクトモーダルの表示オプションを作成
		RoomShopSelectModalDisplayOption displayOption = new RoomShopSelectModalDisplayOption(
			"Prefabs/Modal/Room/Shop/RoomShopSelectModal",
			modalInfo,
			OpenShopItemModal
		);

		/// アクションのボタンを作成&登録
		displayOption.action = new Dictionary<BTN_TYPE, ModalBtnOption>() {
			{ BTN_TYPE.CANCEL, new ModalBtnOption("", DEFINE_APP.SE_ID.CANCEL, (opt) => { DestroySelecter(); }, true) },
		};

		// 次のモーダルを表示オプションを元に生成
		NextModal (displayOption);
	}

	/// <summary>
	/// ショップアイテムモーダルを開く
	/// </summary>
	private void OpenShopItemModal() {
		// 状態遷移
		state = State.ITEM_SELECT;

		/// ショップアイテムモーダルの表示オプションを作成
		RoomShopItemModalDisplayOption displayOption = new RoomShopItemModalDisplayOption(
			"Prefabs/Modal/Room/Shop/RoomShopItemModal",
			modalInfo,
			// 個別買いのジャンプ
			OnFurnitureSetButton,
			// 一括買いのジャンプ
			OnShopBulkPurchaseButton,
			selectedCategoryId,
			selectedSubCategoryId
		);

		/// アクションのボタンを作成&登録
		displayOption.action = new Dictionary<BTN_TYPE, ModalBtnOption>() {
			{ BTN_TYPE.DONE, new ModalBtnOption("", DEFINE_APP.SE_ID.DONE, (opt) => { }, true) },
			{ BTN_TYPE.CANCEL, new ModalBtnOption("", DEFINE_APP.SE_ID.CANCEL, (opt) => { DestroySelecter(); }, true) },
		};

		// 次のモーダルを表示オプションを元に生成
		NextModal (displayOption);
	}

	/// <summary>
	/// 家具決定モーダルへのジャンプ
	/// </summary>
	/// <param name="shopItemModalDisplayOption">Shopアイテムパレットのモーダル情報</param>
	private void OnFurnitureSetButton(RoomShopItemModalDisplayOption shopItemModalDisplayOption) {
		/// 選択中のカテゴリーID
		selectedCategoryId = shopItemModalDisplayOption.mainCategoryId;

		/// 選択中のサブカテゴリーID
		selectedSubCategoryId = shopItemModalDisplayOption.subCategoryId;

		// 決定モーダルへ
		OnFurnitureSetForPurchase ();
	}

	/// <summary>
	/// 家具まとめ買い確認モーダルジャンプ
	/// </summary>
	/// <param name="shopItemModalDisplayOption">Shopアイテムパレットのモーダル情報</param>
	private void OnShopBulkPurchaseButton(RoomShopItemModalDisplayOption shopItemModalDisplayOption) {
		/// 選択中のカテゴリーID
		selectedCategoryId = shopItemModalDisplayOption.mainCategoryId;

		/// 選択中のサブカテゴリーID
		selectedSubCategoryId = shopItemModalDisplayOption.subCategoryId;

		// まとめ買い確認モーダルジャンプ
		OpenBulkPurchaseConfirmModal ();
	}

	/// <summary>
	/// ショップ購入モーダル
	/// </summary>
	private void OpenShopPurchase()
	{
		// 状態遷移
		state = State.PURCHASE_CONFIRM;

		/// 倉庫に保管する
		modalInfo.isStoraged = 1;

		/// プレビュー無効
		isPreview = false;

		/// 購入指定
		OpenPurchaseConfirmModal ();
	}

	/// <summary>
	/// 家具決定モーダル
	/// </summary>
	private void OnFurnitureSetForPurchase()
	{
		// 状態遷移
		state = State.FURNITURE_SET;

		/// プレビュー有効
		isPreview = true;

		/// アイテム登録判定
		FurnitureEntry(modalInfo.GetShopItemData ().room_item_id);
	}

	/// <summary>
	/// モーダルを再起動して開き直す
	/// </summary>
	public override void ReOpenModal() {
		/// 状態遷移
		switch (state) {
		// ReOpenModal steps back one screen: item select goes to shop select, placement or bulk
		// confirm goes to the item list, and purchase confirm goes to placement. NONE and
		// SHOP_SELECT do nothing.
		case State.NONE:
			break;
		case State.SHOP_SELECT:
			break;
		case State.ITEM_SELECT:
			// OpenShopSelectModal replaces modalInfo with a new instance, so the item list opened
			// after it works on a new info object.
			OpenShopSelectModal ();
			break;
		case State.FURNITURE_SET:
			OpenShopItemModal ();
			break;
		case State.PURCHASE_CONFIRM:
			// Purchase confirm goes back to placement by invoking the cancel callback registered
			// in SetFurnitureConfirm or PutStorageConfirm.
			ReOpenFurnitureSet ();
			break;
		case State.BULK_PUCHASE_CONFIRM:
			OpenShopItemModal ();
			break;
		}
	}

	/// <summary>
	/// 家具決定モーダルを再起動して開き直す
	/// </summary>
	private void ReOpenFurnitureSet()
	{
		// State is set before the callback runs, so a further ReOpenModal from the placement
		// screen goes to the item list.
		state = State.FURNITURE_SET;

		/// キャンセル
		callbackPurchaseCancel();
	}

	/// <summary>
	/// 家具決定確認モーダルを開く
	/// 勝手にドラッグしている動く場合があるので、reCalc情報も渡す
	/// </summary>
	/// <param name="callbackPurchaseSuccess">購入成功時のコールバック</param>
	/// <param name="callbackPurchaseCancel">購入キャンセル時のコールバック</param>
	/// <param name="callbackPurchaseFailed">購入失敗時のコールバック</param>
	/// <param name="furnitureBase">設置家具</param>
	public void SetFurnitureConfirm(Action<long> callbackPurchaseSuccess, Action callbackPurchaseCancel, Action callbackPurchaseFailed, RoomFurnitureBase furnitureBase)
	{
		// The furniture's item data is moved to its current cell and direction before confirming.
		// The coordinates later sent in the purchase request then match where the piece sits at
		// this moment.
		var itemData = furnitureBase.itemData;
		// 再計算
		itemData.Move (furnitureBase.cell.x, furnitureBase.cell.y, furnitureBase.cell.z, furnitureBase.direction);

		// Hands the recalculated data to the overload below, which stores it in
		// selectedUserItemData for PurchaseShopItemAccess to read.
		SetFurnitureConfirm (callbackPurchaseSuccess, callbackPurchaseCancel, callbackPurchaseFailed, itemData);
	}

	/// <summary>
	/// 家具決定確認モーダルを開く
	/// </summary>
	/// <param name="callbackPurchaseSuccess">購入成功時のコールバック</param>
	/// <param name="callbackPurchaseCancel">購入キャンセル時のコールバック</param>
	/// <param name="callbackPurchaseFailed">購入失敗時のコールバック</param>
	/// <param name="userItemData">購入アイテム</param>
	public void SetFurnitureConfirm(Action<long> callbackPurchaseSuccess, Action callbackPurchaseCancel, Action callbackPurchaseFailed, UserRoomItemData userItemData)
	{

		// 状態遷移
		state = State.PURCHASE_CONFIRM;

		/// コールバック登録
		this.callbackPurchaseSuccess = callbackPurchaseSuccess;
		// These overwrite any callbacks from an earlier confirm; callbackStorageSuccess keeps
		// whatever value it had.
		this.callbackPurchaseCancel  = callbackPurchaseCancel;
		this.callbackPurchaseFailed  = callbackPurchaseFailed;

		/// 倉庫に保管しない
		modalInfo.isStoraged = 0;

		/// 情報を更新する
		selectedUserItemData = userItemData;

		/// 確認モーダルを開く
		OpenPurchaseConfirmModal ();
	}

	/// <summary>
	/// 家具を収納する
	/// </summary>
	/// <param name="callbackPurchaseSuccessInStorage">Callback purchase success in storage.</param>
	public void PutStorageConfirm(Action callbackPurchaseSuccessInStorage, Action callbackPurchaseCancel, Action callbackPurchaseFailed)
	{
		// 状態遷移
		state = State.PURCHASE_CONFIRM;

		/// コールバック登録
		this.callbackStorageSuccess = callbackPurchaseSuccessInStorage;
		// callbackPurchaseSuccess is not replaced here, and PurchaseSuccess does not call it while
		// isStoraged is 1.
		this.callbackPurchaseCancel  = callbackPurchaseCancel;
		this.callbackPurchaseFailed  = callbackPurchaseFailed;

		/// 倉庫に保管する
		modalInfo.isStoraged = 1;

		/// 購入確認モーダルを開く
		OpenPurchaseConfirmModal();
	}

	#endregion // Public

	#region Private

	/// <summary>
	/// 基本購入モーダルを開く
	/// </summary>
	private void OpenPurchaseConfirmModal()
	{
		// 次のモーダルを表示オプションを元に生成
		RoomShopPurchaseConfirmModalDisplayOption displayOption = new RoomShopPurchaseConfirmModalDisplayOption(
			"Prefabs/Modal/Room/Shop/RoomShopPurchaseConfirmModal",
			modalInfo,
			OnPurchaseButton
		);
		// The same confirm prefab serves single placement (isStoraged 0) and purchase into storage
		// (isStoraged 1); the flag already set on modalInfo decides how OnPurchaseButton proceeds.
		NextModal (displayOption);
	}

	/// <summary>
	/// まとめ買いモーダルを開く
	/// </summary>
	private void OpenBulkPurchaseConfirmModal()
	{
		// 状態遷移
		state = State.BULK_PUCHASE_CONFIRM;

		/// 倉庫に保管する
		modalInfo.isStoraged = 1;

		// 次のモーダルを表示オプションを元に生成
		RoomShopPurchaseConfirmModalDisplayOption displayOption = new RoomShopPurchaseConfirmModalDisplayOption(
			"Prefabs/Modal/Room/Shop/RoomShopBulkPurchaseConfirmModal",
			modalInfo,
			OnPurchaseButton
		);
		// Bulk purchases always go to storage because isStoraged was set to 1 above, so the
		// capacity check in OnPurchaseButton always applies to them.
		NextModal (displayOption);
	}

	/// <summary>
	/// 購入アクセス
	/// </summary>
	/// <param name="purchaseConfirmModalDisplayOption">購入確認モーダルのオプション</param>
	private void OnPurchaseButton(RoomShopPurchaseConfirmModalDisplayOption purchaseConfirmModalDisplayOption)
	{
		// Only purchases into storage are counted against capacity; placing an item directly skips
		// the check. Example: storageCount 95, itemCount 6 and boxCount 100 give 101 > 100, so
		// FullStorage opens and no request is sent. With itemCount 5 the sum equals 100 and the
		// purchase goes ahead.
		if (modalInfo.isStoraged == 1) {
			// 個数チェック
			if (context.storageCount + (purchaseConfirmModalDisplayOption.modalInfo.itemCount) > Cache.user.room.status.boxCount) {
				/// 倉庫いっぱい
				FullStorage ();
				// Returning here leaves modalInfo and its selection as they are, and no server
				// access happens.
				return;
			}
		}

		// 購入アクセス
		PurchaseShopItemAccess (modalInfo.selectedItemDic, modalInfo.isStoraged);
	}

	/// <summary>
	/// ショップ品パラメータ取得をアクセス
	/// </summary>
	/// <param name="selectedItemDic">ルームショップアイテム購入リストDic</param>
	/// <param name="isStoraged">収納への購入する事を判断する：0は家具購入、1は家具収納購入</param>
	private void PurchaseShopItemAccess(Dictionary<int, int> selectedItemDic, int isStoraged)
	{
		// Parameters posted to room/shop/purchase_shop_item: the comma-joined shop item ids, the
		// shop id, the target room id and the establish data JSON.
		Dictionary<object, object> objParam = new Dictionary<object, object>();

		/// 家具情報を表すjson
		/// 納品先情報：no_flunishとするとインベントリへ納品
		/// room_item_id	:int	表示ID
		/// x				:int	座標 X
		/// y				:int	座標 Y
		/// z				:int	座標 Z
		/// item_direction	:int	向き（0-3)
		string establishData = "[]";

		/// 購入家具ID郡（room_shop_item_id_x,room_shop_item_id_y,room_shop_item_id_xのようなイメージ）
		/// MstRoomShopItem.room_shop_item_id
		List<string> availableItemId = new List<string>();

		/// 家具情報リスト
		List<object> establishDatas = new List<object>();

		// Placement branch: position and direction come from selectedUserItemData, set by
		// SetFurnitureConfirm, not from the dictionary entry.
		if (modalInfo.isStoraged == 0) {
			/// 家具情報を表すjson
			/// 納品先情報：no_flunishとするとインベントリへ納品
			/// room_item_id				:int	表示ID（We do not use it judgment is within the establish data）
			/// x				:int	座標 X
			/// y				:int	座標 Y
			/// z				:int	座標 Z
			/// item_direction	:int	向き（0-3)
			foreach (KeyValuePair<int, int> pair in selectedItemDic)
			{
				// Because of the two breaks, only the first dictionary entry is used, and it adds
				// exactly one establish entry and one shop item id even if its count is 3. If that
				// first entry has count 0, nothing is added and the outer loop still ends.
				for (int i = 0; i < pair.Value; i++)
				{
					// 家具情報を表すDic
					Dictionary<string, object> establishDic = new Dictionary<string, object>();
					// This room_item_id comes from the placed item data, whereas the storage
					// branch looks it up in the shop master.
					establishDic.Add("room_item_id", selectedUserItemData.room_item_id);
					establishDic.Add("x", selectedUserItemData.x);
					establishDic.Add("y", selectedUserItemData.y);
					establishDic.Add("z", selectedUserItemData.z);
					establishDic.Add("item_direction", selectedUserItemData.item_direction);

					//現状家具は1個ずつしか購入できないので購入個数の数値に関係なく個数ぶん追加
					availableItemId.Add(Cache.mst.room.roomShopItemDic[modalInfo.shopId][pair.Key].room_shop_item_id.ToString());
					establishDatas.Add(establishDic);
					//30-40個同時購入のせいで切り替えてしまったので一旦戻す
					break;
				}
				//30-40個同時購入のせいで切り替えてしまったので一旦戻す
				break;
			}

			// Listをjson化
			establishData = MiniJSON.Json.Serialize(establishDatas);

		} else if (modalInfo.isStoraged == 1) {

			/// 家具情報を表すjson
			/// 納品先情報：no_flunishとするとインベントリへ納品
			/// room_item_id				:int	表示ID
			foreach (KeyValuePair<int, int> pair in selectedItemDic)
			{
				// Storage branch: each unit counts separately. An entry with count 3 adds three
				// establish entries with the same room_item_id and three copies of its shop item
				// id.
				for (int i = 0; i < pair.Value; i++)
				{
					// 家具情報を表すDic
					Dictionary<string, object> establishDic = new Dictionary<string, object>();
					// Both room_item_id and room_shop_item_id come from the shop master entry
					// stored under modalInfo.shopId and the dictionary key.
					establishDic.Add("room_item_id", Cache.mst.room.roomShopItemDic[modalInfo.shopId][pair.Key].room_item_id);
					availableItemId.Add(Cache.mst.room.roomShopItemDic[modalInfo.shopId][pair.Key].room_shop_item_id.ToString());
					establishDatas.Add(establishDic);
				}
			}

			// Listをjson化
			establishData = MiniJSON.Json.Serialize(establishDatas);

		}

		// 購入家具ID郡をカンマ区切りにする
		string roomShopItemIdArrayJson = string.Join(",", availableItemId.ToArray() );

		// The ids go as one comma-separated string; for the three-unit storage example, with
		// room_shop_item_id 12, it is "12,12,12".
		objParam.Add("room_shop_item_ids", roomShopItemIdArrayJson);
		objParam.Add("room_shop_id", modalInfo.shopId);
		// Storage purchases send -1 as room_id; placements send the user's main room id.
		objParam.Add("room_id", modalInfo.isStoraged == 1 ? -1 : Cache.user.param.mainRoomId);
		// Sent as a JSON string such as [{"room_item_id":5}] for storage. It keeps its initial
		// "[]" only when isStoraged is neither 0 nor 1.
		objParam.Add("establish_data", establishData);

		/// アクセス
		context.connecter.AccessSet("room/shop/purchase_shop_item", objParam, PurchaseSuccess, new string[]{"user_room_status", "user_room_item"}, DEFINE_APP.ACCESS.LOADER_TYPE.Normal, true, true);
	}

	/// <summary>
	/// 販売成功時
	/// </summary>
	private void PurchaseSuccess(ServerAccess access, AppData success)
	{
		/// 購入完了
		CreatePurchaseSuccessModal();

		/// 情報更新
		context.UpdateUserRoomData();

		// isStoraged is read after the result modal and the data refresh, so it still holds the
		// value set when the confirm opened; DeletePrevModalInfo runs last.
		if (modalInfo.isStoraged == 0) {
			/// 家具を購入成功時
			long roomItemId = (long)success["action"]["user_data"]["purchase_room_item_ids"][0];
			// Only the first id in purchase_room_item_ids is passed on, which lines up with the
			// single establish entry sent for a placement.
			callbackPurchaseSuccess(roomItemId);
		} else if (modalInfo.isStoraged == 1) {
			/// 家具を収納成功時
			if (callbackStorageSuccess != null) {
				// The storage callback is null-checked; it stays null unless PutStorageConfirm
				// assigned one.
				callbackStorageSuccess();
			}
		}

		/// 前のデータを削除する
		DeletePrevModalInfo();

	}

	/// <summary>
	/// 購入完了モーダルを開く
	/// </summary>
	private void CreatePurchaseSuccessModal()
	{
		/// アクションも変更する
		string prefabName = string.Empty;
		// isBulkPurchase picks both the prefab and where the shop button leads: bulk goes to the
		// storage screen and closes the selecter, while single returns to the item list.
		Action callbackJumpToShop = null;
		if (modalInfo.isBulkPurchase) {
			// まとめ買い
			prefabName = "Prefabs/Modal/Room/Shop/RoomShopBulkPurchaseSuccessModal";
			callbackJumpToShop = GoToOrderStorage;
		} else {
			// 個別
			prefabName = "Prefabs/Modal/Room/Shop/RoomShopPurchaseSuccessModal";
			callbackJumpToShop = OpenShopItemModal;
		}

		// Closing the result modal ends the selecter after a storage purchase or when isContinue
		// is false. Otherwise it calls OnFurnitureSetForPurchase for the item from
		// modalInfo.GetShopItemData, which starts another placement.
		Action callBackClose = (modalInfo.isStoraged == 1 || !modalInfo.isContinue) ? (Action)DestroySelecter : OnFurnitureSetForPurchase;
		RoomShopPurchaseSuccessModalDisplayOption success = new RoomShopPurchaseSuccessModalDisplayOption (
			prefabName,
			callbackJumpToShop,
			modalInfo
		);
		/// アクションのボタンを作成&登録
		success.action = new Dictionary<BTN_TYPE, ModalBtnOption>() {
			{ BTN_TYPE.DONE, new ModalBtnOption("", DEFINE_APP.SE_ID.DONE, (opt) => { }, true) },
			{ BTN_TYPE.CANCEL, new ModalBtnOption("", DEFINE_APP.SE_ID.CANCEL, (opt) => { callBackClose(); }, true) },
		};

		if (modalInfo.isStoraged == 1) {
			success.option["message"] = "を購入して収納しました";
		} else {
			success.option["message"] = "を設置して購入しました";
		}

		/// モーダルを表示
		AppMgrs.scene.ShowModal(success);
	}
		
	/// <summary>
	/// 倉庫が満杯時のモーダル
	/// </summary>
	private void FullStorage()
	{
		/// 保存上限の拡張と収納上限を満たす為に残りの家具を売却
		RoomFullStorageModalDisplayOption displayOption = new RoomFullStorageModalDisplayOption("Prefabs/Modal/Room/Shop/RoomFullStorageModal", context);
		// Both exits from the full-storage modal close this selecter: one opens the storage
		// extension modal, the other opens the storage screen.
		displayOption.callbackAddStorageLimit = GoToAddStorage;
		displayOption.callbackOrderStorage   = GoToOrderStorage;
		displayOption.action = new Dictionary<BTN_TYPE, ModalBtnOption>() {
			{ BTN_TYPE.DONE, new ModalBtnOption (string.Empty, DEFINE_APP.SE_ID.DONE, (opt) => { }, true) },
			{ BTN_TYPE.CANCEL, new ModalBtnOption (string.Empty, DEFINE_APP.SE_ID.CANCEL, (opt) => { }, true) },
		};

		/// モーダルを表示
		AppMgrs.scene.ShowModal(displayOption);

		/// モーダル表示が終わってから反応できるのはおかしいので、ここに実装
		if (callbackPurchaseFailed != null) {
			// FullStorage is reached only when isStoraged is 1, and both branches call the same
			// callback. It therefore fires whenever one is registered, right after the modal is
			// shown and before the user responds to it.
			if (modalInfo.isStoraged == 0) {
				// 家具を購入失敗時
				callbackPurchaseFailed(); 
			} else if (modalInfo.isStoraged == 1) {
				// 家具を収納失敗時
				callbackPurchaseFailed ();
			}
		}
	}

	/// <summary>
	/// 倉庫拡張画面へ移動
	/// </summary>
	private void GoToAddStorage()
	{
		/// 倉庫枠が上限です
		ConsumeItemCommonModalDisplayOption displayOption = new ConsumeItemCommonModalDisplayOption(
			"Prefabs/Modal/Shop/ConsumeItemCommonModal",
			DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY,
			DEFINE_APP.ITEM_TYPE.CRYSTAL,
			0,
			null
		);
		// The crystal extension modal is shown first, then DestroySelecter ends the shop chain.
		AppMgrs.scene.ShowModal(displayOption);

		/// アプリ制御
		DestroySelecter ();
	}

	/// <summary>
	/// 発注画収納画に移動
	/// </summary>
	private void GoToOrderStorage()
	{
		context.sideMenu.main.OpenStorage (); /// ルーム家具倉庫モーダルを開く（右下メニュー）

		/// アプリ制御
		DestroySelecter ();
	}

	/// <summary>
	/// Every exit from the shop ends here. It saves the access ticks for the current shop and rank,
	/// refreshes the footer and side-menu badges, and notifies the view before the base teardown.
	/// </summary>
	public override void DestroySelecter() {
		/// ルームショップモーダルを開いた時間を保存（あとでNEW付けない処理に使用）
		Cache.kvsUser.SaveRoomShopAccess(modalInfo.shopId, Cache.user.param.rank, AppDateTime.Now.Ticks);
		AppMgrs.scene.footerCtrl.UpdateFooterButtonBadge();

		context.sideMenu.main.UpdateMenuBadge();

		// Viewの消去開始を通知
		ViewActionWillDisappear();

		// Runs after the badge updates and the disappear notice, which read modalInfo and context
		// first.
		base.DestroySelecter();
	}
	#endregion // Private
}


/// <summary>
/// ルームショップ選択のデータビュー
/// </summary>
public class RoomShopSelectDataView : BaseDataView
{
	[SerializeField] private GameImageView imgView; //!< エンティティイメージ
	[SerializeField] private GameObject objNew;		//!< NEWオブジェクト
	[SerializeField] private GameObject objSale;	//!< セールオブジェクト
	[SerializeField] private Text txtSaleInfo;		//!< セール情報テキスト
	[SerializeField] private UGUITextMarquee marquee;	//!< セール情報テキストのマーキー
	[SerializeField] private ButtonComponent btnOnTap;	//!< タップボタンコンポーネント
	[SerializeField] private GameObject objLock;		//!< ロック中のオブジェクト

	/// <summary>
	/// Set by Init and read by SetData, SetSaleInfo and OnTap.
	/// </summary>
	public MstRoomShopData shopData { get; private set; }	//!< ルームショップマスタの情報
	private Action<BaseDataView> callBackOnTap;		//!< タップ時のコールバック

	#region Init

	/// <summary>
	/// Binds OnTap once when the component wakes; Init can run later, and repeatedly, without
	/// rebinding.
	/// </summary>
	public override void Awake()
	{
		if (btnOnTap != null)
		{
			btnOnTap.BtnInit(OnTap, ButtonComponent.Trigger.OnClick);
		}

		base.Awake();
	}

	/// <summary>
	/// Init may be called again to show another shop; SetData refreshes the image, the badges and
	/// the sale label each time.
	/// </summary>
	public void Init(MstRoomShopData data, Action<BaseDataView> callBackOnTap = null)
	{
		this.shopData = data;
		this.callBackOnTap = callBackOnTap;

		SetData();
	}

	private void SetData()
	{
		/// 画像セット
		imgView.LoadImage(
			DEFINE_APP.FILE.IMAGE_TYPE.ROOM_SHOPSELECT_DATAVIEW,
			this.shopData.room_shop_id
		);

		/// NEW表示
		bool isPurchase = shopData.isPurchase;
		// NEW shows only for shops that are both new and purchasable; a locked shop shows the lock
		// and never NEW.
		UtilComponent.SetActive(objNew, (shopData.isNew && isPurchase) );

		/// ロック表示
		UtilComponent.SetActive(objLock, !isPurchase);

		SetSaleInfo ();
	}

	/// <summary>
	/// セール情報設定
	/// </summary>
	private void SetSaleInfo()
	{
		// Hidden first, so a reused view ends with no sale label when there is no current sale, an
		// ORDER sale or a locked shop.
		UtilComponent.SetActive(objSale, false);

		/// セール情報取得
		MstRoomSaleData saleData = shopData.GetPresentSaleGroup();
		if (saleData == null) {
			return;
		}
		string info = string.Empty;
		// PERIOD and WEEK sales produce the same label, e.g. discount_rate 20 gives "20%OFF".
		// ORDER and unknown types leave info empty, so the label stays hidden.
		switch (saleData.sale_type) {
		case DEFINE_APP.ROOM.ROOM_SHOP_SALE_TYPE.PERIOD:	//!< 期間中 have Start-and-end
			info = string.Format ("{0}%OFF", saleData.discount_rate);
			break;
		case DEFINE_APP.ROOM.ROOM_SHOP_SALE_TYPE.WEEK:	//!< 毎週 have Start-and-end
			info = string.Format ("{0}%OFF", saleData.discount_rate);
			break;
		case DEFINE_APP.ROOM.ROOM_SHOP_SALE_TYPE.ORDER:	//!< 発注時 no Start-and-end
			break;
		default:
			break;
		}

		// A PERIOD or WEEK sale on a locked shop still leaves the label hidden, in line with the
		// lock shown by SetData.
		if (string.IsNullOrEmpty(info) || !shopData.isPurchase) {
			return;
		}

		// 表示
		UtilComponent.SetActive(objSale, true);
		txtSaleInfo.text = info;

		// When the text is wider than its rect, it is left-aligned and scrolled by the marquee.
		// Otherwise only the marquee is turned off and the alignment stays as it was.
		if (txtSaleInfo.preferredWidth > txtSaleInfo.rectTransform.sizeDelta.x)
		{
			txtSaleInfo.alignment = TextAnchor.MiddleLeft;
			marquee.enabled = true;
		}
		else
		{
			marquee.enabled = false;
		}
	}
	#endregion // Init

	#region Button Event

	/// <summary>
	/// タップした時
	/// </summary>
	private void OnTap()
	{
		/// 購入していない
		if (!shopData.isPurchase) {

			/// 開放条件を満たしていない家具
			UnlockInfoLockModalDisplayOption displayOption = new UnlockInfoLockModalDisplayOption("Prefabs/Modal/Common/UnlockInfoLockModal", shopData);
			// A locked shop never reaches callBackOnTap; the unlock info modal is shown instead.
			AppMgrs.scene.ShowModal(displayOption);
			return;
		}

		// コールバックがある場合
		if (callBackOnTap != null)
		{
			// データビュー自身を渡して処理を依頼
			callBackOnTap(this);
		}
	}
	#endregion // Button Event

}

/// <summary>
/// ルーム倉庫アイテム
/// </summary>
public class RoomStorageItemDataView : RoomItemDataView
{
	/// <summary>売却価格テキスト</summary>
	[SerializeField] Text txtPrice;

	/// <summary>売却不可オブジェクト</summary>
	[SerializeField] GameObject objUnsaleable;

	/// <summary>レア家具警告オブジェクト</summary>
	[SerializeField] GameObject objWarning;

	/// <summary>レア家具警告テキスト</summary>
	[SerializeField] Text txtWarning;

	/// <summary>所持数テキスト</summary>
	[SerializeField] Text txtStorageCount;

	/// <summary>
	/// Overlay shown when an unselected item cannot be added to the sale, with its reason text from
	/// ITEM_PURCHASE_LIMIT_OPTIONS.
	/// </summary>
	[SerializeField] GameObject objSellBlock;

	[SerializeField] Text txtBlockReason;

	/// <summary>
	/// Reset runs before base.Init, clearing marks left from a previous item; UpdateDisplay then
	/// applies the current sale selection.
	/// </summary>
	public override void Init(RoomContext roomContext, UserRoomItemData itemData)
	{
		Reset();

		base.Init(roomContext, itemData);

		UpdateDisplay ();
	}

	public void Reset()
	{
		// isBulkMode keeps its value; only the visibility of the marks is reset.
		UtilComponent.SetActive(objBulk, isBulkMode);
		UtilComponent.SetActive(objSelectedMark, false);
		UtilComponent.SetActive(objUnsaleable, false);
		UtilComponent.SetActive(objWarning, false);
	}

	protected override void SetUserData()
	{
		base.SetUserData();

		if (userItemData == null) {
			return;
		}

		/// 家具の所持数
		int roomItemCount = Cache.user.room.storageItem [userItemData.mstItem.category_id][userItemData.mstItem.sub_category_id] [userItemData.room_item_id].Count;
		// Shows how many copies of this room item the storage cache holds under the item's
		// category and sub category.
		UtilComponent.SetLabel(txtStorageCount, roomItemCount, false);
	}

	protected override void SetMasterData()
	{
		base.SetMasterData ();

		UtilComponent.SetLabel(txtPrice, ITEM.GetDisplayCount (DEFINE_APP.ITEM_TYPE.GAME_COIN, mstItemData.sale_price, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY, false));

		UtilComponent.SetActive (objWarning, false);
		// Rare items get a warning label next to the price; unsaleable items show a separate
		// marker below.
		if (userItemData.mstItem.is_rare) {
			/// レア家具
			UtilComponent.SetLabel(txtWarning, "手に入らない家具です");
			UtilComponent.SetActive (objWarning, true);
		}

		UtilComponent.SetActive (objUnsaleable, mstItemData.is_unsaleable);
	}

	/// <summary>
	/// 表示アップデート
	/// </summary>
	public void UpdateDisplay()
	{
		if (context == null) {
			return;
		}

		// 販売対象
		int setCount = 0;
		// Selection comes from the shared sale map, so every view of the same room item id shows
		// the same count.
		bool isContainKey = context.storageModalInfo.saleFurnitureDic.ContainsKey(mstItemData.room_item_id);
		if (isContainKey) {
			setCount = context.storageModalInfo.saleFurnitureDic[mstItemData.room_item_id];
		}
		SetSelectedItem(isContainKey, setCount);
		// A locked item that is currently selected is passed to OnItemSelectButton; in bulk mode
		// that override calls UpdateDisplay again.
		if (userItemData.is_locked == true && isSelected == true) {
			this.OnItemSelectButton();
		}

		/// ロックしてあるかどうか
		bool isLock = userItemData.is_locked;
		UtilComponent.SetActive(objLock, isLock);
		UtilComponent.SetActive(objUnlock, !isLock);

		/// 非活性表示用のフラグ
		bool active = false;
		// Selected items are never blocked; an unselected item is blocked only when CheckLimitType
		// reports a limit.
		DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE limitType = DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.CAN;

		/// 選択していない
		if (isSelected == false) {
			// 売却制限
			limitType = CheckLimitType ();
			active = (limitType != DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.CAN);
		}
		SetActiveBlock (active, limitType);

		// 増減ボタン
		SetActiveIncreaseDecreaseButton();
	}

	/// <summary>
	/// 売却制限確認
	/// </summary>
	/// <returns></returns>
	private DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE CheckLimitType()
	{
		/// 売却選択が30個に達したら
		if (context.storageModalInfo.itemCount >= DEFINE_APP.ROOM.MAX_ITEM_BUY_AND_SELL) {
			// Example: once itemCount, the total units selected across all items, equals
			// MAX_ITEM_BUY_AND_SELL, every unselected item shows the MAX_SALE block.
			return DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.MAX_SALE;
		}

		return DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.CAN;
	}

	/// <summary>
	/// 売却制限ブロック表示設定
	/// </summary>
	/// <param name="isBlock">対象のブロック状態</param>
	private void SetActiveBlock(bool isBlock, DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE limitType = DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_TYPE.CAN) {
		UtilComponent.SetActive (objSellBlock, isBlock);
		// The reason label is set even when the block is hidden, using the CAN entry in that case.
		UtilComponent.SetLabel (txtBlockReason, DEFINE_APP.ROOM.ITEM_PURCHASE_LIMIT_OPTIONS [limitType]);
	}

	protected override void OnItemSelectButton()
	{
		// In bulk mode an unsaleable item ignores taps, so it cannot enter the sale map this way.
		if (isBulkMode && userItemData.mstItem.is_unsaleable) {
			return;
		}

		base.OnItemSelectButton ();

		if (isBulkMode) {
			// Only bulk mode refreshes here; single selection leaves the display as it was.
			UpdateDisplay ();
		}
	}

	protected override void OnItemIncreaseButton()
	{
		base.OnItemIncreaseButton ();

		UpdateDisplay ();
	}

	protected override void OnItemDecreaseButton()
	{
		base.OnItemDecreaseButton ();

		UpdateDisplay ();
	}

	/// <summary>
	/// 増加ボタンのアクティブチェック（倉庫の制限に達しているかチェック）
	/// </summary>
	/// <returns>増加ボタンのアクティブ状態</returns>
	private bool CheckIncreaseButtonActive()
	{
		/// 増加ボタンの活性フラグ
		bool active = false;

		// 選択中の数量
		int selectCount = 0;
		int allCount = 0;
		if (context.storageModalInfo.saleFurnitureDic.ContainsKey(mstItemData.room_item_id)) {
			selectCount = context.storageModalInfo.saleFurnitureDic[mstItemData.room_item_id];
		}
		allCount = Cache.user.room.storageItem [mstItemData.category_id] [mstItemData.sub_category_id] [mstItemData.room_item_id].Count;
		// Here active means every owned copy is already selected. Example: owning 3 with 2
		// selected and the total under the limit keeps increase enabled; selecting the third makes
		// allCount <= selectCount true and disables it.
		active = (allCount <= selectCount);

		// 売却選択数の上限
		bool isMaxStorage = (context.storageModalInfo.itemCount >= DEFINE_APP.ROOM.MAX_ITEM_BUY_AND_SELL);

		/// 所持数か売却上限に達したら非活性
		return (!active && !isMaxStorage);
	}

	/// <summary>
	/// 減少ボタンのアクティブチェック
	/// </summary>
	/// <returns>減少ボタンのアクティブ状態</returns>
	private bool CheckDecreaseButtonActive()
	{
		/// 減少ボタンの活性フラグ
		bool active = false;

		// 選択中の数量
		int selectCount = 0;
		if (context.storageModalInfo.saleFurnitureDic.ContainsKey(mstItemData.room_item_id)) {
			selectCount = context.storageModalInfo.saleFurnitureDic[mstItemData.room_item_id];
		}

		/// 選択配列0かどうか
		active = (selectCount == 0);
		// Enabled whenever the selected count for this item is not zero.
		return !active;
	}
	protected override void SetActiveIncreaseDecreaseButton()
	{
		// 増加BTN
		if (btnItemIncrease != null)
		{
			bool active = this.CheckIncreaseButtonActive();
			btnItemIncrease.SetEnabled(active);
			// The matching press component is enabled or disabled together with its button.
			pressItemIncrease.enabled = active;
		}

		// 减少BTN
		if (btnItemDecrease != null)
		{
			bool active = this.CheckDecreaseButtonActive();
			btnItemDecrease.SetEnabled(active);
			pressItemDecrease.enabled = active;
		}
	}

	/// <summary>
	/// Polls the shared context each frame after Update. A change of context.isMultiSelect switches
	/// bulk mode and redraws, and context.checkData forces a redraw on every frame it is set.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (context == null) {
			return;
		}

		/// まとめ売り更新用
		if (isBulkMode != context.isMultiSelect) {
			isBulkMode = context.isMultiSelect;
			UtilComponent.SetActive (objBulk, isBulkMode);
			UpdateDisplay ();

			// Leaving bulk mode redraws a second time, after the UpdateDisplay above.
			if (!isBulkMode) {
				UpdateDisplay ();
			}
		}

		// 倉庫数チェック
		if (context.checkData) {
			UpdateDisplay ();
		}
	}
}

/// <summary>
/// Shared holder for the storage sale screen. Its derived values are recomputed from
/// saleFurnitureDic on every read, so they follow any change to the map.
/// </summary>
public class RoomStorageModalInfo {

	#region Public

	/// <summary>セットアイテム</summary>
	public UserRoomItemData setUserItem;

	/// <summary>選択中に家具</summary>
	public Dictionary<long, int> saleFurnitureDic;

	/// <summary>売却を完了させた家具</summary>
	private List<UserRoomItemData> _saleFurnitureList;
	/// <summary>
	/// Builds a new list on each access and skips ids that GetItemData cannot find; each id gives
	/// one entry whatever its count.
	/// </summary>
	public List<UserRoomItemData> saleFurnitureList {
		get {
			// 一回クリア
			_saleFurnitureList = new List<UserRoomItemData>();
			
			foreach (var pair in saleFurnitureDic)
			{
				if (this.GetItemData (pair.Key) == null) {
					continue;
				}
				_saleFurnitureList.Add(this.GetItemData (pair.Key));
			}
			
			return _saleFurnitureList;
		}
	}

	/// <summary>一括売却か</summary>
	public bool isBulkSale;

	private int _priceSum;

	/// <summary>売却合計金額</summary>
	public int priceSum {
		get {
			// リセット
			_priceSum = 0;

			// Example: id A priced 100 with count 2 and id B priced 50 with count 1 give 250; ids
			// GetItemData cannot find add nothing.
			foreach (var pair in saleFurnitureDic) {
				if (this.GetItemData (pair.Key) != null) {
					_priceSum += GetItemData (pair.Key).mstItem.sale_price * pair.Value;
				}
			}

			return _priceSum;
		}
	}

	private int _itemCount;

	/// <summary>売却アイテム個数</summary>
	public int itemCount {
		get {
			// リセット
			_itemCount = 0;

			// Counts units, not ids: counts 2 and 1 give 3, the value the storage item views
			// compare against MAX_ITEM_BUY_AND_SELL.
			foreach (var pair in saleFurnitureDic) {
				_itemCount += pair.Value;
			}

			return _itemCount;
		}
	}

	/// <summary>保存データの倉庫家具にアクセスする時のコンテキスト</summary>
	public RoomContext context;

	#endregion // Public

	#region Function

	/// <summary>
	/// データ処理のヘルパー
	/// </summary>
	/// <returns>家具アイテム</returns>
	/// <param name="roomItemId">家具ID</param>
	public UserRoomItemData GetItemData(long roomItemId)
	{
		// Looks only under category index 0 and sub category index 0, and returns the first stored
		// copy for the id, or null when the id is absent there.
		if (!Cache.user.room.storageItem[ 0 ][ 0 ].ContainsKey(roomItemId)) {
			return null;
		}
		return Cache.user.room.storageItem[ 0 ][ 0 ][roomItemId][0];
	}

	/// <summary>
	/// 指定のモード表示の時のcontext情報を重複して作りたくないので、modeInfoを作る
	/// </summary>
	public RoomStorageModalInfo()
	{
		/// Dic初期化
		saleFurnitureDic = new Dictionary<long, int>();
	}

	#endregion // Function
}

#region ModalDisplayOption

/// <summary>
/// ルーム倉庫のモーダルの表示オプションのベースクラス
/// </summary>
public class RoomStorageModalDisplayOptionBase : RoomModalDisplayOptionBase
{
	public RoomStorageModalInfo modalInfo { get; private set; }

	/// <summary>
	/// The base receives modalInfo.context, so modalInfo must be non-null and its context set
	/// before the option is built.
	/// </summary>
	public RoomStorageModalDisplayOptionBase(string prefabPath, RoomStorageModalInfo modalInfo) : base(prefabPath, modalInfo.context)
	{
		this.modalInfo = modalInfo;
	}
}

/// <summary>
/// ルーム購入モーダルの表示オプション
/// </summary>
public class RoomStorageItemInfoModalDisplayOption : RoomStorageModalDisplayOptionBase
{
	public Action callbackPurchase { get; private set; }
	public Action callbackPreview { get; private set; }

	/// <summary>
	/// Carries the purchase and preview actions for the storage item info modal alongside the
	/// shared modal info.
	/// </summary>
	public RoomStorageItemInfoModalDisplayOption(string prefabPath, RoomStorageModalInfo modalInfo, Action callbackPurchase, Action callbackPreview) : base(prefabPath, modalInfo)
	{
		this.callbackPurchase = callbackPurchase;
		this.callbackPreview = callbackPreview;

    }
}

/// <summary>
/// ルーム売却家具選択モーダルの表示オプション
/// </summary>
public class RoomStorageSaleFurnitureSelectModalDisplayOption : RoomStorageModalDisplayOptionBase
{
	public Action<RoomStorageSaleFurnitureSelectModalDisplayOption> callbackSaleFurnitureConfirm { get; private set; }

	/// <summary>
	/// The confirm callback receives this option, which gives the handler access to modalInfo and
	/// its sale map.
	/// </summary>
	public RoomStorageSaleFurnitureSelectModalDisplayOption(string prefabPath, Action<RoomStorageSaleFurnitureSelectModalDisplayOption> callbackSaleFurnitureConfirm, RoomStorageModalInfo modalInfo) : base(prefabPath, modalInfo)
	{
		this.callbackSaleFurnitureConfirm = callbackSaleFurnitureConfirm;
	}
}
#endregion // ModalDisplayOption
