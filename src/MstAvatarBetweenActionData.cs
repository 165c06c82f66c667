/*
 * Holds one row of the master for a two-avatar exchange: two avatar IDs and, for each side, an
 * animation, a balloon type and an emotion. The constructor fills every property through SetData.
 * SetData reads each column from the AppData row by key, casts it to int, and then casts it to the
 * enum for the enum-typed fields. The setters are private, so these values change only through
 * SetData.
 */
using UnityEngine;

/// <summary>
/// アバター同士の掛け合いアクションマスターデータ
/// </summary>
public class MstAvatarBetweenActionData : MstBaseData
{
	public MstAvatarBetweenActionData(AppData data)
	{
		SetData(data);
	}

	/// <summary>
	/// m_avatar_between_actionマスタID
	/// </summary>
	public int avatar_action_id { get; private set; }

	/// <summary>
	/// 1人目・2人目のキャラID (0以下は誰でもよい)
	/// </summary>
	public int avatar_id1 { get; private set; }
	public int avatar_id2 { get; private set; }

	public DEFINE_APP.AVATAR.ANIMATION animation1 { get; private set; }
	public DEFINE_APP.AVATAR.ANIMATION animation2 { get; private set; }

	public DEFINE_APP.ROOM.BALLOON_TYPE balloonType1 { get; private set; }
	public DEFINE_APP.ROOM.BALLOON_TYPE balloonType2 { get; private set; }

	public DEFINE_APP.AVATAR.EMOTION emotionType1 { get; private set; }
	public DEFINE_APP.AVATAR.EMOTION emotionType2 { get; private set; }

	public override void SetData(AppData appData)
	{
		avatar_action_id = (int)appData["avatar_action_id"];
		avatar_id1 = (int)appData["avatar_id1"];
		avatar_id2 = (int)appData["avatar_id2"];
		// Columns are cast from int to the enum without a range check, so a stored number outside
		// the enum keeps its raw value.
		animation1 = (DEFINE_APP.AVATAR.ANIMATION)(int)appData["animation1"];
		animation2 = (DEFINE_APP.AVATAR.ANIMATION)(int)appData["animation2"];
		balloonType1 = (DEFINE_APP.ROOM.BALLOON_TYPE)(int)appData["balloon_type1"];
		balloonType2 = (DEFINE_APP.ROOM.BALLOON_TYPE)(int)appData["balloon_type2"];
		emotionType1 = (DEFINE_APP.AVATAR.EMOTION)(int)appData["emotion_type1"];
		emotionType2 = (DEFINE_APP.AVATAR.EMOTION)(int)appData["emotion_type2"];
	}
}
