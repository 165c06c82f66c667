/// <summary>
/// Holds one player's character record together with the room it belongs to, and exposes character,
/// costume and trust values straight from that record. The constructor looks up the character and
/// costume master entries in the cache by those ids. A missing entry leaves the matching property
/// null and logs an error instead of throwing.
/// </summary>
public class AvatarData
{
public AvatarData(int roomId, UserCharaData userCharaData)
	{
		this.roomId = roomId;
		// The record must be set before the lookups, because charaId and costumeId read through
		// it.
		this.userCharaData = userCharaData;

		// ContainsKey guards the indexer, so an unknown id does not throw.
		if (Cache.mst.chara.ContainsKey(charaId))
		{
			mstChara = Cache.mst.chara[charaId];
		}
		// This check covers both an absent key and an entry cached as null.
		if (mstChara == null)
		{
			AppDebug.LogError("[UserAvatarData] m_charaに存在しないキー chara_id -> " + charaId.ToString(), "Develop");
		}

		if (Cache.mst.charaCostume.ContainsKey(costumeId))
		{
			mstCostume = Cache.mst.charaCostume[costumeId];
		}
		if (mstCostume == null)
		{
			AppDebug.LogError("[UserAvatarData] m_chara_costumeに存在しないキー chara_costume_id -> " + costumeId.ToString(), "Develop");
		}
	}

	/// <summary>
	/// キャラクターユーザーデータ.
	/// </summary>
	public UserCharaData userCharaData { get; private set; }

	/// <summary>
	/// あるプレイヤーが持つキャラのユニークID.
	/// </summary>
	public int charaUniqueId { get { return userCharaData.charaUniqueId; } }

	/// <summary>
	/// 部屋を一意に判別するのに使用.
	/// </summary>
	/// <value>The identifier.</value>
	public int roomId { get; private set; }

	/// <summary>
	/// キャラId.
	/// </summary>
	public int charaId { get { return userCharaData.charaId; } }

	/// <summary>
	/// コスチュームId.
	/// </summary>
	public int costumeId { get { return userCharaData.costumeId; } }

	/// <summary>
	/// 信頼ランク.
	/// </summary>
	public int trustRank { get { return userCharaData.trustRank; } }

	/// <summary>
	/// キャラマスタデータ.
	/// </summary>
	public MstCharaData mstChara { get; private set; }

	/// <summary>
	/// キャラコスチュームデータ.
	/// </summary>
	public MstCharaCostumeData mstCostume { get; private set; }
}
