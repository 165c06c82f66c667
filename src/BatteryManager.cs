using UnityEngine;

/// <summary>
/// 端末のバッテリー情報 (ヘッダー表示用)
/// </summary>
public static class BatteryManager
{
	/// <summary>
	/// バッテリー残量 (0～100)。取得できない端末では 100
	/// </summary>
	public static float GetBatteryInfo()
	{
		float level = SystemInfo.batteryLevel;
		if (level < 0f)
		{
			return 100f;
		}
		return Mathf.Round(level * 100f);
	}

	/// <summary>
	/// 充電中 (または満充電で接続中) なら 1、それ以外は 0
	/// </summary>
	public static int GetPluggedStatus()
	{
		BatteryStatus status = SystemInfo.batteryStatus;
		return (status == BatteryStatus.Charging || status == BatteryStatus.Full) ? 1 : 0;
	}
}
