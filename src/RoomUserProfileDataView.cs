/*
 * Extends the user profile cell for room lists. It records the room profile, shows the order date
 * row only in order-history mode and shows the ordered icon from order_flg. It also wires a select
 * button that hands the profile back to the caller and a profile button that opens that user's
 * profile panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 部屋ユーザプロフィールデータビュー.
/// </summary>
public class RoomUserProfileDataView : UserProfileDataView {
	[SerializeField] private ButtonComponent selectButton;
	[SerializeField] private ButtonComponent profileButton;
	[SerializeField] private Text orderHistoryDateText;
	[SerializeField] private GameObject orderHistoryObject;
	[SerializeField] private GameObject orderedIconObject;

	/// <summary>
	/// ルームルーザプロファイル.
	/// </summary>
	UserRoomProfileData roomProfile;

    /// <summary>
    /// 初期化処理.
    /// </summary>
    /// <param name="profile">Data.</param>
    /// <param name="isOrderHistory">If set to <c>true</c> is order history.</param>
    /// <param name="onClick">On click.</param>
	public void Init(UserRoomProfileData profile, bool isOrderHistory, System.Action<UserRoomProfileData> onClick) {
		// The base Init gets no click handler, because clicks are handled by the buttons below.
		this.Init (profile, null);
		this.roomProfile = profile;

		UtilComponent.SetActive(this.orderHistoryObject, isOrderHistory);
		// 注文履歴表示.
		if (isOrderHistory) {
			UtilComponent.SetLabel(this.orderHistoryDateText, this.roomProfile.orderDate);
		}

		// 来訪済アイコン表示.
		UtilComponent.SetActive(this.orderedIconObject, this.roomProfile.order_flg);

		// 選択ボタン.
		if (this.selectButton != null) {
			this.selectButton.BtnInit(() => {
				// onClick is checked when the button is tapped, so a null callback makes the
				// select button do nothing.
				if (onClick != null) {
					onClick(this.roomProfile);
				}
			}, ButtonComponent.Trigger.OnClick);
		}

		// ユーザー詳細ボタン.
		if (this.profileButton != null) {
			this.profileButton.BtnInit(this.OnProfileButton, ButtonComponent.Trigger.OnClick);
		}
	}
		
	/// <summary>
	/// ユーザー情報パネル展開.
	/// </summary>
	private void OnProfileButton() {
        // The panel is opened for the userId of the profile stored by Init.
        var option = new OthersProfileTopPanelDisplayOption(this.roomProfile.userId);
        AppMgrs.scene.Next(option);
	}
}
