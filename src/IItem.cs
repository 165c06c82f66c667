/// <summary>
/// アイテム表示情報 (ITEM.GetIItem が返す: 基本アイテム、カード、消費アイテム、ルームアイテム、衣装)
/// </summary>
public interface IItem {
	string itemName { get; }
	string itemUnit { get; }
	/// <summary>
	/// These format variants differ by the parts their suffix names: Name, Qty, Unit, or Times
	/// before Qty.
	/// </summary>
	string itemDispFormatNameQtyUnit { get; }
	string itemDispFormatNameQty { get; }
	string itemDispFormatQtyUnit { get; }
	string itemDispFormatQty { get; }
	string itemDispFormatTimesQty { get; }
	int limitCount { get; }
	int limitDisplay { get; }
}
