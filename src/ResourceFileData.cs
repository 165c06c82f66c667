/// <summary>
/// リソースファイルの基本情報データ
/// </summary>
public class ResourceFileData
{
	/// <summary>
	/// Reads each field from one appData row by key; every key is read with a direct cast.
	/// </summary>
	public ResourceFileData(AppData appData)
	{
		resourceType			= (DEFINE_APP.FILE.RESOURCE_TYPE)((int)appData["resource_type"]);
		fileName				= (string)appData["file_name"];

		// リソース暗号化フラグがOFF or テーブル編集の場合は通常のMD5値を使用する
		bool isRawMd5Value		=      !DEFINE_APP.ACCESS.serverPathSetting.isResourceEncrypted
									|| DEFINE_APP.FILE.GetResourceCodeType(resourceType) == DEFINE_APP.FILE.CODE_TYPE.NONE;
		// Uses md5_value_local when resource encryption is off or the type's code type is NONE,
		// and md5_value otherwise.
		if (isRawMd5Value)
		{
			md5Value = (string)appData["md5_value_local"];
		}
		else
		{
			md5Value = (string)appData["md5_value"];
		}

		dlPoint					= (int)appData["dl_point"];
		isDLMust				= ((int)appData["dl_must_flg"] == 1);
		osType					= (int)appData["os_type"];
		// osType is a bitmask, and 0 matches every OS; for example osType 3 with a current OS flag
		// of 2 gives 3 & 2 = 2 > 0, so it matches.
		isSelfOS				= (osType == 0 || (osType & (int)DEFINE_APP.currentOSType) > 0);	//	OS指定がゼロかもしくはOS指定が有効
		isFrontRemove			= ((int)appData["front_remove_flg"] == 1);
	}

	/// <summary>
	/// 単一でファイル情報を出力したい場合
	/// </summary>
	public ResourceFileData(
		DEFINE_APP.FILE.RESOURCE_TYPE	resourceType,
		string							fileName,
		bool							isDLMust = true)
	{
		// This constructor sets only these four values, so md5Value stays null and dlPoint and
		// osType stay 0.
		this.resourceType		= resourceType;
		this.fileName			= fileName;
		this.isDLMust			= isDLMust;
		this.isSelfOS			= true;
	}


	public string fileName		{ get; private set; }

	public DEFINE_APP.FILE.RESOURCE_TYPE resourceType	{ get; private set; }
	public string md5Value							{ get; private set; }
	public int dlPoint								{ get; private set; }
	public bool isDLMust							{ get; private set; }
	public int dlPriority							{ get; private set; }
	public int osType								{ get; private set; }
	public bool isSelfOS							{ get; private set; }
	public bool isFrontRemove						{ get; private set; }
}
