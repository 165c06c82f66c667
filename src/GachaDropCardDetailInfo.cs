//========================================
// ガチャ内に実際に落ちるカードの情報クラス
//========================================


/// <summary>
/// ガチャ内に実際に落ちるカードの情報クラス
/// </summary>
public class GachaDropCardDetailInfo
{
	/// <summary>
	/// カードのID
	/// </summary>
	int cardId;

	/// <summary>
	/// カードのデータ
	/// </summary>
	public MstCardData mstCardData { get { return Cache.mst.card[cardId]; } }

	/// <summary>
	/// コスチュームをすでに持っているかどうか
	/// </summary>
	public bool isHavingCostume { get; private set; }

	/// <summary>
	/// 配置をすでに持っているかどうか
	/// </summary>
	public bool isHavingInterior { get; private set; }

	/// <summary>
	/// ストーリーをすでに持っているかどうか（解放されているかどうか）
	/// </summary>
	public bool isHavingStory { get; private set; }

	/// <summary>
	/// Initializes a new instance of the <see cref="GachaDropCardDetailInfo"/> class.
	/// </summary>
	/// <param name="cardId">Card identifier.</param>
	/// <param name="isHavingCostume">If set to <c>true</c> is having costume.</param>
	/// <param name="isHavingInterior">If set to <c>true</c> is having interior.</param>
	/// <param name="isHavingStory">If set to <c>true</c> is having story.</param>
	public GachaDropCardDetailInfo(int cardId, bool isHavingCostume, bool isHavingInterior, bool isHavingStory)
	{
		this.cardId = cardId;
		this.isHavingCostume = isHavingCostume;
		this.isHavingInterior = isHavingInterior;
		this.isHavingStory = isHavingStory;
	}
}
