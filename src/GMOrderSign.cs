/// <summary>
/// 注文データ
/// </summary>
public class GMOrderItem {
	/// <summary>
	/// Stays -1 until the constructor sets the drink id this customer ordered.
	/// </summary>
	public int orderId = -1;
	public GMOrderCustomer customer = null;

	public GMOrderItem(GMOrderCustomer customer, int orderId)
	{
		this.orderId = orderId;
		this.customer = customer;
	}
}
/// <summary>
/// ヘビードランカー用注文データ
/// </summary>
public class GMOrderHDItem {
	public int orderId = -1;
	public GMOrderBossBalloon balloon = null;
	/// <summary>
	/// The node currently holding this item: in listHDOrder while pending, and in listHDFinish
	/// after a correct answer.
	/// </summary>
	public System.Collections.Generic.LinkedListNode<GMOrderHDItem> node = null;

	public GMOrderHDItem(GMOrderBossBalloon balloon, int orderId)
	{
		this.orderId = orderId;
		this.balloon = balloon;
	}
}
