using UnityEngine;

public class MstConfigData : MstBaseData
{
	public MstConfigData(AppData data) 
	{
		SetData(data);
	}

	/// <summary> 設定キー. </summary>
	public string configKey { get; protected set; }

	/// <summary> 設定値. </summary>
	public string configValue { get; protected set; }

	/// <summary>
	/// MstConfigデータを詰める
	/// </summary>
	/// <param name="data">AppData.</param>
	public override void SetData(AppData data) 
	{
		// Both values are raw strings; MST_CONFIG parses them as needed.
		configKey = (string)data["config_key"];

        configValue = (string)data["config_value"];
	}
}
