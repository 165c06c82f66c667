/// <summary>
/// カード一覧の並び順 (AppKvsLocal の CARD_ORDER に int で保存される。デフォルト 0 = 昇順)
/// </summary>
public enum CARD_ORDER {
	ASCEND = 0,
	DESCEND = 1,
}
