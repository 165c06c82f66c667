/// <summary>
/// UserProfileData
/// </summary>
using System;

/// <summary>
/// Adds a follow flag and a last-access time to the user parameters for showing other users'
/// profiles.
/// </summary>
public class UserProfileData : UserParamData {

	public bool isFollow { get; protected set; }
	DateTime lastLoginAt;//マイルームへアクセスした一番新しい日時
	TimeSpan lastLoginSpan{ get { return AppDateTime.Now - lastLoginAt; } } //マイルームへアクセスした一番新しい差分
	public string lastLoginTxt {
		get {
			// Picks the text from the elapsed time since the last access. Seven or more days gives
			// a fixed phrase, one to six days gives a day count such as "3日前", and less than a day
			// gives the access time as HH:mm.
			if (lastLoginSpan.Days >=  7) return "一週間以上前";
			if (lastLoginSpan.Days >=  1) return lastLoginSpan.Days + "日前";
			return lastLoginAt.ToString ("HH:mm");
		}
	}

	public UserProfileData (AppData param) : base (param) {
		// is_follow equal to 1 sets the flag, and any other value clears it. A missing key leaves
		// it false.
		if (param.ContainsKey ("is_follow")) {
			// フォローしているかどうか判定
			if ((int)param ["is_follow"] == 1) {
				isFollow = true;
			} else {
				isFollow = false;
			}
		}
		if (param.IsDate ("updated_at")) {
			//マイルームへアクセスした一番新しい日時
			lastLoginAt = (DateTime)param ["updated_at"];
		} else {
			// With no date, MinValue makes the elapsed span huge, so lastLoginTxt shows the
			// over-a-week text.
			lastLoginAt = DateTime.MinValue;
		}
	}

	/// <summary>
	/// The parameterless constructor leaves lastLoginAt at the default DateTime, which is the same
	/// as MinValue.
	/// </summary>
	public UserProfileData () {
	}

	public void SetUserLeaderCardData (UserCardData data) {
		userLeaderCard = data;
	}

	public void SetIsFollow (bool isFollow) {
		this.isFollow = isFollow;
	}
}
