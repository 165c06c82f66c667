/*
 * Shows the confirmation modal for enlarging the main room: it looks up the next extension's coin
 * price from the main room's extend count, shows the current and next room sizes, and shows the
 * coin balance before and after paying. The confirm button passes the price to the option's
 * onExecute callback and then closes the modal, while cancel and back only close it. When money is
 * below the price, confirm is disabled, the warning is shown and the after-payment row is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 部屋拡張モーダル.
/// </summary>
public class RoomExtendModal : ModalController {
	[SerializeField] private ButtonComponent btnDone = default;
	[SerializeField] private ButtonComponent btnCancel = default;
	[Header("### Current")]
	[SerializeField] private GameImageView currentRoomSizeImageView = default;
	[SerializeField] private Text txtCurrentRoomSize = default;
	[Header("### Next")]
	[SerializeField] private GameImageView nextRoomSizeImageView = default;
	[SerializeField] private Text txtNextRoomSize = default;
	[Header("### Consume")]
	[SerializeField] private Text txtBeforeConsumeItemCount = default;
	[SerializeField] private Text txtAfterConsumeItemCount = default;
	[SerializeField] private GameObject objAfterConsumeItem = default;
	[SerializeField] private Text txtWarning = default;

	private RoomExtendModalDisplayOption displayOption;
	

	/// <summary>
	/// 生成処理
	/// </summary>
	protected override void ViewActionInstantiate() {
		// フロアを取得.
		var nextFloor = Cache.user.room.room[Cache.user.param.mainRoomId].extend_count + 1;
		// 次のフロア金額.
		var needItemCount = Cache.mst.room.floorPrice[nextFloor].value;

		// needItemCount is read from the price table indexed by extend count plus one, so a room
		// already extended twice pays floorPrice[3]. The done-button closure below captures that
		// value.
		this.displayOption = this.GetOption<RoomExtendModalDisplayOption>();

		this.btnDone.BtnInit(() => {
			// 拡張実行コールバック.
			if (this.displayOption != null &&
				this.displayOption.onExecute != null) {
				// The callback receives the same price the modal displays. The modal hides
				// afterwards whether or not a callback was supplied.
				this.displayOption.onExecute(needItemCount);
			}
			this.HideModal();
		}, ButtonComponent.Trigger.OnClick);

		this.btnCancel.BtnInit(() => { this.HideModal(); }, ButtonComponent.Trigger.OnClick);

		// 戻るの処理.
		this.SetOnBackCallback (() => { this.HideModal (); });

		// 拡張金額表示.
		UtilComponent.SetLabel(this.txtMessage, ITEM.GetDisplayCount(DEFINE_APP.ITEM_TYPE.GAME_COIN, needItemCount));

		// 現在のサイズ表示.
		var width = (int)this.modalDispOpt.option["room_size_width"];
		// Both sizes must be in the option dictionary as boxed ints, because the unboxing casts
		// throw on a missing key or another type.
		var depth = (int)this.modalDispOpt.option["room_size_depth"];
		if (this.currentRoomSizeImageView != null) {
			this.currentRoomSizeImageView.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.ROOM_SIZE, width, depth);
		}
		UtilComponent.SetLabel(this.txtCurrentRoomSize, string.Format("{0}マスx{1}マス",width, depth));
		
		// 次のサイズ表示.
		width += 2;
		// The next size adds 2 to each side, so a 6x6 room is shown as 8x8.
		depth += 2;
		if(this.nextRoomSizeImageView != null) {
			this.nextRoomSizeImageView.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.ROOM_SIZE_EXTEND, width, depth);
		}
		UtilComponent.SetLabel(this.txtNextRoomSize, string.Format("{0}マスx{1}マス", width, depth));

		// 残りアイテム数.
		var userItemCount = ITEM.GetUserItemCount(DEFINE_APP.ITEM_TYPE.GAME_COIN, 0);
		var message = ITEM.GetDisplayCount(DEFINE_APP.ITEM_TYPE.GAME_COIN, userItemCount);
		UtilComponent.SetLabel(this.txtBeforeConsumeItemCount, message);

		// This value goes negative when coins are short; in that case objAfterConsumeItem is
		// hidden below.
		message = ITEM.GetDisplayCount(DEFINE_APP.ITEM_TYPE.GAME_COIN, userItemCount - needItemCount);
		UtilComponent.SetLabel(this.txtAfterConsumeItemCount, message);

		// コインが足りない場合.
		if (Cache.user.param.money < needItemCount) {
			// Affordability compares Cache.user.param.money with the price, so an equal amount is
			// enough.
			this.btnDone.SetEnabled(false);
			UtilComponent.SetActive(this.txtWarning,true);
			UtilComponent.SetActive(this.objAfterConsumeItem,false);
		// コインがある場合.
		} else {
			UtilComponent.SetActive(this.txtWarning,false);
			UtilComponent.SetActive(this.objAfterConsumeItem,true);
		}

		base.ViewActionInstantiate();
	}
}
