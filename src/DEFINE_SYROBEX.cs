/*
 * Points file saving at Unity's temporary cache directory, which is read again on every access.
 */
using UnityEngine;

public class DEFINE_SYROBEX {


	// ファイルを保存するパス
	public static string FILE_TEMP_PATH { get { return Application.temporaryCachePath; } }

}
