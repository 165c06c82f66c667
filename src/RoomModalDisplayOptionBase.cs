/// <summary>
/// ルームモーダル用 表示オプション基底.
/// プレハブパスの設定、コンテキストの取得.
/// </summary>
public class RoomModalDisplayOptionBase : ModalDisplayOption {
	/// <summary>
	/// コンテキスト.
	/// </summary>
	/// <value>The context.</value>
	public RoomContext context { get; private set; }

	/// <summary>
	/// 初期化処理.
	/// </summary>
	/// <param name="prefabPath">プレハブパス.</param>
	/// <param name="context">コンテキスト.</param>
	public RoomModalDisplayOptionBase(string prefabPath, RoomContext context) : base(prefabPath) {
		this.SetContext(context);
	}

	/// <summary>
	/// コンテキストの設定
	/// </summary>
	/// <param name="context">コンテキスト.</param>
	private void SetContext(RoomContext context) {
		this.context = context;

		// The constructor argument takes priority, and the option dictionary's "context" entry is
		// used only when the argument is null.
		if (this.context == null &&
			this.option.ContainsKey("context")) {
			this.context = this.option["context"] as RoomContext;
		}
	}
}
