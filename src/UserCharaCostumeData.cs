/// <summary>
/// ユーザーコスチュームデータ
/// </summary>
public class UserCharaCostumeData : IUserUnlockInfo, IUserBadgeData
{
	/// <summary>
	/// Built from master data only, so charaCostumeUniqueId stays 0 and isOpen then depends solely
	/// on the master's release condition.
	/// </summary>
	public UserCharaCostumeData( MstCharaCostumeData mstCharaCostumeData )
    {
        charaCostumeId	= mstCharaCostumeData.charaCostumeId;
        charaId			= mstCharaCostumeData.charaId;
    }
    public UserCharaCostumeData( AppData appData ) { SetData( appData ); }

    public int charaCostumeUniqueId { get; private set; }	// ユーザーキャラコスチュームID
    public int userId { get; private set; }					// ユーザーID
    public int charaCostumeId { get; private set; }			// キャラコスチュームID
    public int charaId { get; private set; }				// キャラID
    public bool isNew { get; private set; }					// 新規フラグ

	public bool isOpen {
		get {
            // The costume is open when the user owns it (a non-zero unique id) or when the master
            // defines no release condition. For example, an unowned costume whose releaseCondition
            // is empty still counts as open.
            return ( charaCostumeUniqueId != 0 
				|| string.IsNullOrEmpty( mstCharaCostumeData.releaseCondition ) );
		}
	}

    public void SetData( AppData appData )
	{
		// The unique id comes from user_chara_costume_id and the costume id from costume_id;
		// uniqueColumnName returns the same key that is read here.
		charaCostumeUniqueId = (int)appData[ "user_chara_costume_id" ];
        userId			= (int)appData[ "user_id" ];
        charaId			= (int)appData[ "chara_id" ];
        charaCostumeId	= (int)appData[ "costume_id" ];
		isBadge			= (int)appData[ "badge_flg"] == 1;
    }
	
	public MstCharaData mstCharaData {
		get {
			if( !Cache.mst.chara.ContainsKey( charaId ) )
			{
				AppDebug.LogError( "<color=red>[UserCharaData.mst] 存在しないキャラID: " + charaId + "</color>", "Develop" );
				return null;
			}
			return Cache.mst.chara[ charaId ];
		}
	}

	/// <summary>
	/// Both master lookups log and return null for an unknown id instead of throwing.
	/// </summary>
	public MstCharaCostumeData mstCharaCostumeData {
		get {
			if( !Cache.mst.charaCostume.ContainsKey( charaCostumeId ) )
			{
				AppDebug.LogError( "<color=red>[UserCharaData.mst] 存在しないコスチュームID: " + charaCostumeId + "</color>", "Develop" );
				return null;
			}
			return Cache.mst.charaCostume[ charaCostumeId ];
		}
	}

	/// <summary>
	/// Returns the costume master as the IMstUnlockInfo that IUserUnlockInfo requires.
	/// </summary>
	public IMstUnlockInfo mstUnlock{ get { return mstCharaCostumeData; } }

	// IUserBadgeData
	public long uniqueID{ get { return charaCostumeUniqueId; } }
	public string uniqueColumnName { get { return "user_chara_costume_id"; } }
	public string tableName { get { return "user_chara_costume"; } }
	public bool isBadge { get; set; }
	public long baseId1 { get { return charaId; } }
	public long baseId2 { get { return -1L; } }

}
