/// <summary>
/// 解放条件マスター
/// </summary>
public class MstUnlockConditionData : MstBaseData
{
	/// <summary>
	/// The constructor fills every property at once through SetData, so an instance is never seen
	/// half-filled.
	/// </summary>
	public MstUnlockConditionData( AppData data ) { SetData( data ); }

	public int unlockConditionId { get; private set; }		//< 解放条件ID
	public int unlockType { get; private set; }				//< 解放条件種別
	public int conditionId { get; private set; }			//< 条件対象ID
	public int conditionValue { get; private set; }			//< 条件値
	public string description { get; private set; }			//< 解放方法

	/// <summary>
	/// マスター情報からパラメーターをセットする
	/// </summary>
	/// <param name="appData"></param>
	public override void SetData( AppData appData )
	{
		// All five columns are read with no ContainsKey check, so every row must carry each of
		// them, unlike the optional columns in MstShopData and MstUserRankData.
		unlockConditionId	= (int)appData[ "unlock_condition_id" ];		
		unlockType			= (int)appData[ "unlock_type" ];
		conditionId			= (int)appData[ "condition_id" ];
		conditionValue		= (int)appData[ "condition_value" ];
		description			= (string)appData[ "description" ];
	}
}
