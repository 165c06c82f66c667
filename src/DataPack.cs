using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マスターデータを返す。最適化してある。
/// ※ EL。
/// </summary>
public class DataPack
{
	/// <summary>
	/// JSON文字列をAppDataとして、返す。
	/// 一度呼んだら、キャッシュを取る。
	/// </summary>
	/// <param name="tableName"></param>
	/// <returns></returns>
	private AppData GetJson(string tableName)
	{
		// A downloaded master file takes priority; the bundled DummyData sample is used only when
		// that file is missing or cannot be read or parsed.
		AppData appRefData = LoadJsonData(DEFINE_APP.FILE.GetMasterRootPath(tableName));
		if (appRefData != null){
			//サーバーから取得したマスターデータの読み込み
		} else {
			//リソースに入っている DummyData から読み込み
			TextAsset masters = Resources.Load<TextAsset>("DummyData/" + tableName);
			if (masters == null){
				// Returns null when neither source has the table; the ReShape helpers then receive
				// null.
				return null;
			}
			appRefData = MiniJsonData.Deserialize(masters.text);
		}

		return appRefData;
	}
	
	private AppData LoadJsonData(string filePath)
	{
		AppData result = null;

		// A missing file and any read, decrypt or parse failure all yield null, so the caller
		// falls back to DummyData in every case.
		if (! File.Exists(filePath))
			return result;

		try
		{
			string jsonText = null;

			// 本番では暗号化されているのでデコードしなければならない
			if (DEFINE_APP.FILE.GetResourceCodeType(DEFINE_APP.FILE.RESOURCE_TYPE.MASTER) == DEFINE_APP.FILE.CODE_TYPE.AES)
			{
				byte[] encryptedBytes = File.ReadAllBytes(filePath);
				byte[] bytes = UtilSecurity.DecryptionBytes(encryptedBytes, APP_CONFIG.SECURITY.RIJINDAEL_MANAGED);
				jsonText = UtilFile.GetTextFromByte(bytes);
			}
			else
			{
				jsonText = File.ReadAllText(filePath);
			}

			result = MiniJsonData.Deserialize(jsonText);
		}
		catch
		{
			return result;
		}
		return result;
	}
	
	/// <summary>
	/// JSONデータを指定した型のListにして返す。
	/// result が null でなければ、引数をそのまま返す。
	/// 
	/// 呼び出し元は、result 変数を参照型で保持しておき、
	/// 初回呼び出し時に result には null を渡す。
	/// 
	/// 呼び出し元で呼ぶ際は必ず、本メソッドの戻り値で上書きしてキャッシュすること。
	/// 
	/// usage：
	///   masterDataSkill.equipSkills = dataPack.LoadDataList<EquipSkillTable>("equipskill", ref masterDataSkill.equipSkills);
	/// 
	/// </summary>
	public IList<TD> LoadDataList<TD>(string tableName, ref IList<TD> result) where TD : class
	{
		// Only a null result triggers a load, so a table loaded once is never reread; setting the
		// cached field back to null forces a reload.
		if(result == null)
			result = UtilAppData.Simple.ReShapeList<TD>(GetJson(tableName));
		return result;
	}

	public bool Exists(string tableName)
	{
		string filePath = DEFINE_APP.FILE.GetMasterRootPath(tableName);
		return File.Exists(filePath);
	}

	/// <summary>
	/// JSONデータを指定した型のListのDictionaryにして返す。
	/// result が null でなければ、引数をそのまま返す。
	/// 
	/// 呼び出し元は、result 変数を参照型で保持しておき、
	/// 初回呼び出し時に result には null を渡す。
	/// 
	/// 呼び出し元で呼ぶ際は必ず、本メソッドの戻り値で上書きしてキャッシュすること。
	/// </summary>
	public IDictionary<T1, IList<TD>> LoadDataList<TD, T1>(string tableName, ref IDictionary<T1, IList<TD>> result, params string[] pkNames)
		where TD : class
		where T1 : System.IConvertible
	{
		if (result == null)
		{
			// GetJson is called once and its result shared by GetRows and GetColumn, so the file
			// is read and decrypted only once.
			AppData json = this.GetJson(tableName);
			result = UtilAppData.Simple.ReShapeList<TD, T1>(UtilAppData.Simple.GetRows(json), UtilAppData.Simple.GetColumn(json), pkNames);
		}
		return result;
	}

	/// <summary>
	/// JSONデータを指定した型の1次のDictionaryにして返す別バージョン。
	/// 呼び出し元は、result 変数を参照型で保持しておき、
	/// 初回呼び出し時に result には null を渡す。
	/// 
	/// 呼び出し元で呼ぶ際は必ず、本メソッドの戻り値で上書きしてキャッシュすること。
	/// </summary>
	public IDictionary<T1, TD> LoadData<TD, T1>(string tableName, ref IDictionary<T1, TD> result)
		where TD : class
		where T1 : System.IConvertible
	{
		if (result == null)
		{
			result = UtilAppData.Simple.ReShape<TD, T1>(GetJson(tableName));
		}
		return result;
	}

	/// <summary>
	/// JSONデータを指定した型の1次のDictionaryにして返す別バージョン。
	/// 呼び出し元は、result 変数を参照型で保持しておき、
	/// 初回呼び出し時に result には null を渡す。
	/// 
	/// 呼び出し元で呼ぶ際は必ず、本メソッドの戻り値で上書きしてキャッシュすること。
	/// </summary>
	public IDictionary<T1, TD> LoadData<TD, T1>(string tableName, ref IDictionary<T1, TD> result, params string[] pkNames)
		where TD : class
		where T1 : System.IConvertible
	{
		if (result == null)
		{
			var json = this.GetJson(tableName);
			result = UtilAppData.Simple.ReShape<TD, T1>(UtilAppData.Simple.GetRows(json), UtilAppData.Simple.GetColumn(json), pkNames);
		}
		return result;
	}

	/// <summary>
	/// JSONデータを指定した型の2次のDictionaryにして返す別バージョン。
	/// 呼び出し元は、result 変数を参照型で保持しておき、
	/// 初回呼び出し時に result には null を渡す。
	/// 
	/// 呼び出し元で呼ぶ際は必ず、本メソッドの戻り値で上書きしてキャッシュすること。
	/// </summary>
	public IDictionary<T1, IDictionary<T2, TD>> LoadData<TD, T1, T2>(string tableName, ref IDictionary<T1, IDictionary<T2, TD>> result)
		where TD : class
		where T1 : System.IConvertible
		where T2 : System.IConvertible
	{
		if (result == null)
		{
			result = UtilAppData.Simple.ReShape<TD, T1, T2>(GetJson(tableName));
		}
		return result;
	}

	/// <summary>
	/// JSONデータを指定した型の2次のDictionaryにして返す別バージョン。
	/// 呼び出し元は、result 変数を参照型で保持しておき、
	/// 初回呼び出し時に result には null を渡す。
	/// 
	/// 呼び出し元で呼ぶ際は必ず、本メソッドの戻り値で上書きしてキャッシュすること。
	/// </summary>
	public IDictionary<T1, IDictionary<T2, TD>> LoadData<TD, T1, T2>(string tableName, ref IDictionary<T1, IDictionary<T2, TD>> result, params string[] pkNames)
		where TD : class
		where T1 : System.IConvertible
		where T2 : System.IConvertible
	{
		if (result == null)
		{
			var json = this.GetJson(tableName);
			result = UtilAppData.Simple.ReShape<TD, T1, T2>(UtilAppData.Simple.GetRows(json), UtilAppData.Simple.GetColumn(json), pkNames);
		}
		return result;
	}

	/// <summary>
	/// JSONデータを指定した型の3次のDictionaryにして返す別バージョン。
	/// 呼び出し元は、result 変数を参照型で保持しておき、
	/// 初回呼び出し時に result には null を渡す。
	/// 
	/// 呼び出し元で呼ぶ際は必ず、本メソッドの戻り値で上書きしてキャッシュすること。
	/// </summary>
	public IDictionary<T1, IDictionary<T2, IDictionary<T3, TD>>> LoadData<TD, T1, T2, T3>(string tableName, ref IDictionary<T1, IDictionary<T2, IDictionary<T3, TD>>> result, params string[] pkNames)
		where TD : class
		where T1 : System.IConvertible
		where T2 : System.IConvertible
		where T3 : System.IConvertible
	{
		if (result == null)
		{
			var json = this.GetJson(tableName);
			result = UtilAppData.Simple.ReShape<TD, T1, T2, T3>(UtilAppData.Simple.GetRows(json), UtilAppData.Simple.GetColumn(json), pkNames);
		}
		return result;
	}
}
