/// <summary>
/// カード一覧の属性フィルタ (AppKvsLocal の CARD_FILTER に int で保存される。デフォルト 0 = ALL)
/// </summary>
public enum CARD_FILTER_TYPE {
	ALL = 0,
	SWEET = 1,
	BITTER = 2,
	FRESH = 3,
}
