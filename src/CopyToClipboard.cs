/*
 * Copies text to the clipboard on Android by calling a Java helper object. Reading the clipboard
 * returns an empty string, and the iPhone helpers call native functions except when running in the
 * macOS editor.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class CopyToClipboard {

	[DllImport("__Internal")]
	private static extern void iPhoneSetClippBpard_(string copyText);
	[DllImport("__Internal")]
	private static extern string iPhoneGetClippBpard_();

	public static void SetCopyToClipboard(string copyText) {
		AndroidJavaObject ajo = null;
		// A new Java object is built on each call.
		ajo = new AndroidJavaObject("briratia.sbr.ClipboardCopy");
		ajo.Call("CopyToClipboard",copyText);
	}

	public static string GetClipboard() {
		return string.Empty;
	}

	private static void iPhoneSetCopy(string copyText)
	{
		if (Application.platform != RuntimePlatform.OSXEditor) {
			iPhoneSetClippBpard_(copyText);
		}
	}
	
	private static string iPhoneGetClip()
	{
		if (Application.platform != RuntimePlatform.OSXEditor) {
			return iPhoneGetClippBpard_();
		} else {
			return string.Empty;
		}
	}
}
