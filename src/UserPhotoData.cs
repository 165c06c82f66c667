/// <summary>
/// プレーヤーが所持している写真データ
/// </summary>
public class UserPhotoData : IUserUnlockInfo, IUserBadgeData
{
	#region parameter define:初期設定/パラメータ

	/// <summary>
	/// デフォルトコンストラクタ
	/// </summary>
	public UserPhotoData(MstStoryPhotoData mstData, DEFINE_APP.EPISODE.READ_STATUS status = DEFINE_APP.EPISODE.READ_STATUS.NOT_OPEN)
	{
		// Built from the master only, so photoUniqueId stays 0. status defaults to NOT_OPEN, which
		// makes isOpen false unless another status is passed in.
		photoId = mstData.photoId;
		this.status = status;
	}

	/// <summary>
	/// 写真データをサーバーから取得したパラメータから生成
	/// </summary>
	public UserPhotoData(AppData appData)
    {
        SetData(appData);
    }

	/// <summary>
	/// 各ユニークID
	/// </summary>
	public int photoUniqueId { get; private set;}
	
	/// <summary>
	/// ユーザーID
	/// </summary>
	public string userId { get; private set;}

	/// <summary>
	/// 写真の固有ID
	/// </summary>
	public int photoId { get; private set;}
	
	/// <summary>
	/// 開放状態
	/// </summary>
	public DEFINE_APP.EPISODE.READ_STATUS status { get; private set;}
	/// <summary>
	/// 写真マスターデータ
	/// </summary>
	public MstStoryPhotoData mst
	{
		get
        {
			if (!Cache.mst.storyPhoto.ContainsKey(photoId))
			{
				AppDebug.LogError("<color=red>photoId:" + photoId + " のマスタが存在しない</color>");
				return null;
			}
			return Cache.mst.storyPhoto[photoId];
        }
	}

	/// <summary>
	/// 表示中か
	/// </summary>
	public bool isListing
	{
		get
		{
			// Every photo is listed, whatever its status.
			return true;
		}
	}

	/// <summary>
	/// 開放済みか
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

	public IMstUnlockInfo mstUnlock { get { return mst; } }

	#endregion

	#region IUserExistInfo implement

	public long uniqueID { get { return photoUniqueId;  } }

	/// <summary>
	/// Unlike the other user tables, the unique id column here is photo_unique_id.
	/// </summary>
	public string uniqueColumnName { get { return "photo_unique_id"; } }

	public string tableName { get { return "user_photo"; } }

	#endregion

	# region IUserBadgeData

	public bool isBadge { get; set;}

	/// <summary>
	/// Badges are grouped by photo type, which is read from the master entry.
	/// </summary>
	public long baseId1 { get { return (int)mst.photoType; } }

	public long baseId2 { get { return -1L; } }

	#endregion

	#region serverGet:APIからデータを取得して設定

	/// <summary>
	/// 写真データ更新
	/// </summary>
	/// <param name="appData">写真パラメータ</param>
	public void SetData(AppData appData)
    {
        photoUniqueId = (int)appData[ "photo_unique_id"];		// 写真ユニークID
        userId = (string)appData["user_id"];		// ユーザID
        photoId = (int)appData["photo_id"];
		// Any photo that comes from server data is marked cleared. This means isNew can be true
		// only for a photo built from a master with UNREAD passed in.
		status = DEFINE_APP.EPISODE.READ_STATUS.CLEARD;
		isBadge = (int)appData["badge_flg"] == 1 ? true : false;
    }

	#endregion

	/// <summary>
	/// 未読状態かどうか
	/// </summary>
	public bool isNew
	{
		get
		{
			return status == DEFINE_APP.EPISODE.READ_STATUS.UNREAD;
		}
	}
}
