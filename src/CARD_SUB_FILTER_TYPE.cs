/// <summary>
/// カード一覧のサブフィルタ
/// </summary>
public enum CARD_SUB_FILTER_TYPE {
	ALL = 0,
	SERIES,
}
