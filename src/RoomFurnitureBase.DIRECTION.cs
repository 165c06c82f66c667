public partial class RoomFurnitureBase
{
	/// <summary>
	/// 家具の向き. 値は direction (右回りの 1/4 回転数) そのもの.
	/// </summary>
	public enum DIRECTION : int
	{
		LEFT_FRONT = 0,
		RIGHT_FRONT = 1,
		RIGHT_BACK = 2,
		LEFT_BACK = 3,
	}
}
