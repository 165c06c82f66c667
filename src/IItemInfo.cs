/// <summary>
/// アイテム情報 (ItemInfo)。nothing reads an ItemInfo through this interface, so it carries no members.
/// </summary>
public interface IItemInfo {
}
