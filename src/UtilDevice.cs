/*
 * Reports fixed device facts: every property returns a constant, so osTypeName always yields
 * "android" and GetFrameRate always yields 60, since isLowSpec is false.
 */
using UnityEngine;

public static class UtilDevice {

	private const int FRAME_RATE_HIGH	= 60	;
	private const int FRAME_RATE_LOW	= 30	;

	public static bool isIPhone {
		get {
			return false;
        }
	}

	public static bool isAndroid{
		get{
			return true;
		}
	}

	public static string osTypeName {
		get {
		if (isIPhone) {
				return "ios";
			} else if (isAndroid) {
				return "android";
			} else {
				return "etc";
			}
		}
	}

	public static bool isLowSpec {
		get {
			return false;
		}
	}

	public static int GetFrameRate(){
		return (isLowSpec) ? FRAME_RATE_LOW : FRAME_RATE_HIGH;
	}

	private static bool IsIPhoneLowTerminal(){
		return false;
	}
}
