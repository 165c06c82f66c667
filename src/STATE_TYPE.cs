/// <summary>
/// 家具の関連選択で渡される状態値 (stateId). 0〜3 は DEFINE_APP.ROOM.FURNITURE_STATE と同じ値で、
/// MULTIPLE はその後ろに続く一括選択.
/// </summary>
public enum STATE_TYPE
{
	MULTIPLE = 4,
}
