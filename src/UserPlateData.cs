/// <summary>
/// ユーザ所持プレートデータ
/// </summary>
public class UserPlateData
{
	/// <summary>
	/// ユーザープレートParamからUserPlateDataの作成
	/// </summary>
	/// <param name="appData">プレートパラメータ</param>
	public UserPlateData(AppData appData)
	{
		// Each field is cast directly, so a missing key or another type throws.
		id			= (int)appData["id"];							// プレートデータid
		userId	= (string)appData["user_id"];		// ユーザーid
        plateId    = (int)appData["plate_id"];                  // プレートマスターID
	}

	/// <summary>
	/// ユニークid
	/// </summary>
	public int id { get; private set;}				
	
	/// <summary>
	/// ユーザーID
	/// </summary>
	public string userId { get; private set;}

	/// <summary>
	/// プレートマスターID
	/// </summary>
	public int plateId { get; private set;} 
}
