using System;

/// <summary>
/// ルーム売上演出のモーダル情報
/// </summary>
public class RoomSalesModalDisplayOption : ModalDisplayOption {

	#region プロパティ

	/// <summary>累計売上</summary>
	public int totalSales { get; private set; }
	/// <summary>演出（モーダル）終了時の処理</summary>
	public Action onEnded { get; private set; }

	#endregion //プロパティ

	/// <summary>
	/// モーダル情報
	/// </summary>
	/// <param name="totalSales">累計売上</param>
	/// <param name="onEnded">演出（モーダル）終了時の処理</param>
	public RoomSalesModalDisplayOption(int totalSales,
						Action onEnded
						)
				: base("Prefabs/Modal/Room/Sales/RoomSalesModal")
	{

		// totalSales drives the digit count of the roll-up; onEnded may be null and is then
		// skipped when the modal closes.
		this.totalSales = totalSales;
		this.onEnded = onEnded;
	}

}
