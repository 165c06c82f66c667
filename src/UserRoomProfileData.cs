/*
 * Extends the user profile with order information for the room: a formatted order-date label and
 * an order flag.
 */
using System;

/// <summary>
/// ユーザプロフィールデータ
/// </summary>
public class UserRoomProfileData : UserProfileData {
    public string orderDate { get; private set; }
    public bool   order_flg { get; private set; }

    public UserRoomProfileData() : base()
    {
    }

    /// <summary>
    /// カスタムコンストラクタ
    /// </summary>
    public UserRoomProfileData(AppData appData) : base(appData) {
        this.orderDate = string.Empty;
        if (appData.ContainsKey("order_date")) {
            DateTime date  = (DateTime)appData["order_date"];
            // orderDate is empty when the key is missing, while the parameterless constructor
            // leaves it null.
            this.orderDate = date.ToString("注文日 MM/dd HH:mm");
        }

        this.order_flg = false;
        if (appData.ContainsKey("order_flg")) {
            // The flag is true only when the raw value equals 1.
            this.order_flg = ((int)appData["order_flg"]).Equals(1);
        }
    }

    /// <summary>
    /// フォロー状態を変更
    /// </summary>
    public void ChangeFollow(bool isFollow) {
        this.isFollow = isFollow;
    }
}
