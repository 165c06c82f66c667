/// <summary>
/// 受付ミニゲーム
/// </summary>
public partial class ReceptionGameStorage
{
	/// <summary>
	/// 中断データの game_status に入れる値（オーダーメモリー用の名前）。
	/// ReceptionBattleBreakDataCheckModal は 1 ならゲームから再開し、それ以外は結果画面へ進む。
	/// </summary>
	public static class LEVELUP_TABLE
	{
		public const int ORDER_MEMORY = 1;
		public const int ORDER_MEMORY_RESULT = 2;
	}
}
