using UnityEngine;
using System;

public static class Util
{
	// 고사양 프레임 레이트를 QualitySetting 기반으로 정해짐.
	public static int GetHighSpecFrameRate()
	{
        return UtilDevice.GetFrameRate();
	}

	/// iPhone에서 프레임 레이트
	/// 기존 30으로 되어 있던 iphone frame 값은 삭제
	public static int GetIPhoneFrameRate() 
	{
        return UtilDevice.GetFrameRate();
    }

    /// <summary>
    /// Caching memory clear
    /// </summary>
	public static void MemoryReset()
	{
		// This also clears the downloaded asset cache, so later loads of cached assets download
		// them again.
		Caching.CleanCache();	// Caching cache clear
		Resources.UnloadUnusedAssets();
		// Collect runs after UnloadUnusedAssets has started, so the freed managed references can
		// be reclaimed.
		GC.Collect();
	}

    public static bool IsNullOrInactive(GameObject self)
    {
        return UtilEngine.IsNullOrInactive(self);
    }

    public static string GetTokenToken()
    {
        // The token length is fixed at 32.
        return UtilSecurity.CreateToken(32);
    }

    /// <summary>
    /// Alpha defaults to 255, on the same scale as r, g and b.
    /// </summary>
    public static Color ConvertColor(int r, int g, int b, float a = 255f)
    {
        return UtilEngine.ConvertColor(r, g, b, a);
    }

    public static void CacheDelete()
    {
        UtilApp.CacheDelete();
    }
    /// <summary>
    /// 숫자형식 문자열로 반환  
    /// </summary>
    /// <returns>The leading and separat format value.</returns>
    /// <param name="value">Value.</param>
    /// <param name="length">Length.</param>
    /// <param name="separateLenth">Separate lenth.</param>
    /// <param name="delimiter">Delimiter.</param>
    /// <param name="fillString">Fill string.</param>
    /// <param name="addDelimterCount">If set to <c>true</c> add delimter count.</param>
    public static string GetLeadingAndSeparatFormatValue(int value, int length, int separateLenth = 3, string delimiter = ",", string fillString = "0", bool addDelimterCount = false)
    {
        return UtilSystem.GetLeadingAndSeparatFormatValue(value, length, separateLenth, delimiter, fillString, addDelimterCount);
    }

    #region Security
    // need BraveTo/Security

    public static string GetMD5Value(string str)
    {
        return UtilSecurity.GetMD5Value(str);
    }

    public static string GetMD5Value(byte[] bytes)
    {
        return UtilSecurity.GetMD5Value(bytes);
    }
    #endregion
}
