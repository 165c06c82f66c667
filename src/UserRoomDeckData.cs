/// <summary>
/// 部屋デッキデータ
/// </summary>
public class UserRoomDeckData : UserDeckDataBase
{
	/// <summary>
	/// 部屋デッキParamからUserRoomDeckDataの作成
	/// </summary>
	/// <param name="deckParam">部屋デッキパラメータ</param>
	public UserRoomDeckData(AppData deckParam) : base(deckParam)
	{
        // Room decks have no deck number of their own; the room ID is used as the deck number, and
        // the name is left empty.
        roomId = (int)deckParam["room_id"];                // 部屋ID
		deckNo = (int)deckParam["room_id"];                // デッキ番号
		name = string.Empty;                        // デッキ名
    }

    /// <summary>
    /// 部屋ID
    /// </summary>
    public int roomId { get; private set; }

    /// <summary>
    /// デッキ番号
    /// </summary>
    public override int deckNo { get; protected set; }

    /// <summary>
    /// デッキ名
    /// </summary>
    public override string name { get; protected set; }
}
