/// <summary>
/// カード一覧のソート種別 (AppKvsLocal の CARD_SORT に int で保存される。デフォルト 1 = CARD_ID)
/// </summary>
public enum CARD_SORT_TYPE {
	NOT = 0,
	CARD_ID = 1,
	RARE,
	LEVEL,
	RELEASED_PANEL_COUNT,
	NEW,
	ATTRIBUTE,
	ATTRIBUTE_ALL,
	ATTRIBUTE_SWEET,
	ATTRIBUTE_BITTER,
	ATTRIBUTE_FRESH,
}
