using System;

/// <summary>
/// 部屋拡張モーダル用表示オプション.
/// </summary>
public class RoomExtendModalDisplayOption : ModalDisplayOption {
	/// <summary>
	/// 拡張決定押下時処理.
	/// </summary>
	public Action<int> onExecute { get; private set; }

	/// <summary>
	/// 拡張モーダル用表示オプション.
	/// </summary>
	/// <param name="onExecute">拡張決定押下時コールバック.</param>
	public RoomExtendModalDisplayOption(Action<int> onExecute) : base("Prefabs/Modal/Room/RoomExtendModal") {
		// The callback receives the coin cost that the modal computed.
		this.onExecute = onExecute;
	}
}
