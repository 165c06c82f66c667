/// <summary>
/// ガチャ選択時に渡すタブ種別 (単発ガチャのみ SINGLE)
/// </summary>
public class UIGachaModal
{
	public enum TabKind
	{
		NONE = 0,
		SINGLE,
	}
}
