/// <summary>
/// エピソード全体データ
/// </summary>
public abstract class UserStoryEpisodeBaseData : IUserUnlockInfo, IUserBadgeData
{
	#region parameter define:初期設定/パラメータ

	/// <summary>
	/// マスターデータ
	/// </summary>
	/// <value>The mst.</value>
	public abstract IMstUnlockInfo mstUnlock { get; }

	/// <summary>
	/// 説明文
	/// </summary>
	/// <value>The description.</value>
	public abstract string description { get; }

	/// <summary>
	/// tableName
	/// </summary>
	/// <value>The table name.</value>
	public abstract string tableName { get; }

	/// <summary>
	/// baseId1
	/// </summary>
	public abstract long baseId1 { get; }

	/// <summary>
	/// baseId2
	/// </summary>
	public abstract long baseId2 { get; }

	/// <summary>
	/// デフォルトコンストラクタ
	/// 継承先でインスタンスの保持する値などは適時初期化すること
	/// </summary>
	protected UserStoryEpisodeBaseData()
	{
	}

	/// <summary>
	/// ID
	/// </summary>
	public long id { get; private set;}

	/// <summary>
	/// ユーザーID
	/// </summary>
	public string userId { get; private set;}

	/// <summary>
	/// 開放状態
	/// </summary>
	public DEFINE_APP.EPISODE.READ_STATUS status { get; protected set;}

	/// <summary>
	/// 開放済みかどうか
	/// </summary>
	public bool isOpen
	{
		get
		{
			return status != DEFINE_APP.EPISODE.READ_STATUS.NOT_OPEN;
		}
	}
	#endregion
	#region IUserUnlockInfo

	public long uniqueID { get { return id; } }

	public string uniqueColumnName { get { return "id"; } }

	public bool isBadge { get; set; }

	/// <summary>
	/// New is the same as the badge flag, which SetBaseData derives from the UNREAD status.
	/// </summary>
	public bool isNew { get { return isBadge; } }

	#endregion

	#region server get:APIからデータを取得して設定
	/// <summary>
	/// エピソードデータ更新
	/// </summary>
	/// <param name="appData">エピソードパラメータ</param>
	protected void SetBaseData(AppData appData)
    {
		id = (long)appData["id"];								// 独自ID
		userId = (string)appData["user_id"];							// ユーザーID
        // The status integer is cast without range checking.
        status = (DEFINE_APP.EPISODE.READ_STATUS)(int)appData["status"];			// 状態

        //未読
        isBadge = status == DEFINE_APP.EPISODE.READ_STATUS.UNREAD ? true : false;
    }

	#endregion
}
