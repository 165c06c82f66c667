/*
 * Binds CRI CPK archives into one CriFsBinder and loads files from them as byte arrays. Each
 * archive's bind id is kept by file name, and names are also listed by BIND_TYPE so a group can be
 * unbound together. The binder is created in Awake, torn down in OnDisable, and recreated on the
 * next bind if it is missing. Bind and load work runs in coroutines wrapped in ProcessIncrement
 * and ProcessDecrement, so isProcess reports it. Results come back through success and error
 * callbacks.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CriFileManager : ContentsBehaviour
{

	public enum BIND_TYPE
	{
		NONE,
		MAIN_SCENE,
		TEMP,
	}

	private CriFsBinder binder;

	/// <summary>
	/// Keyed by archive name only. A name already bound under one group is reported as bound for
	/// any other group, without being listed there.
	/// </summary>
	private IDictionary<string, uint> bindIdDic = new Dictionary<string, uint>();

	private IDictionary<BIND_TYPE, List<string>> bindList = new Dictionary<BIND_TYPE, List<string>>();

	public override void Awake()
	{
		Init ();
		base.Awake ();
	}

	private void Init()
	{
		// Releases any binder left from before, so the fresh one replaces it.
		ResetBinder ();
		binder = new CriFsBinder ();
	}

	public void BindCpk(string[] cpkFileNames, Action success = null, Action error = null, BIND_TYPE bindType = BIND_TYPE.TEMP)
	{
		StartCoroutine (BindCpkCoroutine (cpkFileNames, success, error, bindType));
	}

	public void BindCpk(string cpkFileName, Action success = null, Action error = null, BIND_TYPE bindType = BIND_TYPE.TEMP)
	{
		StartCoroutine (BindCpkCoroutine (cpkFileName, success, error, bindType));
	}

	private IEnumerator BindCpkCoroutine(string[] cpkFileNames, Action success = null, Action error = null, BIND_TYPE bindType = BIND_TYPE.TEMP)
	{
		bool isError = false;
		foreach (string cpkFileName in cpkFileNames) {
			// Archives bind one after another. No per-archive success callback is passed, and any
			// failure sets isError, so the caller gets error once instead of success.
			yield return StartCoroutine (BindCpkCoroutine (cpkFileName, null, () => isError = true, bindType));
		}
		if (isError) {
			if (error != null)
				error ();
		} else if (success != null) {
			success ();
		}
	}

	private IEnumerator BindCpkCoroutine(string cpkFileName, Action success = null, Action error = null, BIND_TYPE bindType = BIND_TYPE.TEMP)
	{
		// NONE skips binding and reports success straight away.
		if (bindType.Equals (BIND_TYPE.NONE)) {
			if (success != null)
				success ();
			yield break;
		}
		
		ProcessIncrement ();

		// 既にバインド済かチェック
		if (bindIdDic.ContainsKey (cpkFileName)) {
			if (success != null)
				success ();
			ProcessDecrement ();
			yield break;
		}

		if (binder == null)
			Init ();

		// CPKバインド
		CriFsBindRequest bindRequest = CriFsUtility.BindCpk (binder, DEFINE_APP.FILE.GetTempPathCriCpk(cpkFileName));

		// 作成したバインドの完了を待つ
		yield return bindRequest.WaitForDone (this);

		// 既にバインドされていれば成功扱い
		if (bindIdDic.ContainsKey (cpkFileName)) {
			if (success != null)
				success ();
			ProcessDecrement ();
			yield break;
		}

		// On failure nothing is recorded, so a later call tries the bind again.
		if (bindRequest.error != null) {
			if (error != null)
				error ();
			AppDebug.LogError (string.Format ("error!! cpk bind::cpkFileName:{0}\n{1}", cpkFileName, bindRequest.error), "File");
		} else {
			bindIdDic.Add (cpkFileName, bindRequest.bindId);
			AppDebug.Log (string.Format ("cpk bind::cpkFileName:{0}, bindId:{1}", cpkFileName, bindRequest.bindId), "File");
			if (!bindList.ContainsKey (bindType)) {
				bindList.Add (bindType, new List<string> ());
			}
			if (!bindList [bindType].Contains (cpkFileName)) {
				bindList [bindType].Add (cpkFileName);
			}
			if (success != null)
				success ();
		}

		ProcessDecrement ();
	}

	public void RemoveCpkFile(BIND_TYPE bindType = BIND_TYPE.TEMP)
	{
		if (!bindList.ContainsKey (bindType))
			return;
		// Copied because Unbind removes names from this list during the loop.
		string[] fileNames = bindList [bindType].ToArray ();
		Unbind (fileNames, bindType);
	}

	public void Unbind(string cpkFileName, BIND_TYPE bindType = BIND_TYPE.TEMP)
	{
		if (!bindList.ContainsKey (bindType))
			return;

		if (!bindList [bindType].Contains (cpkFileName))
			return;

		// A name must be in the group list and have a bind id; otherwise nothing happens.
		if (!bindIdDic.ContainsKey (cpkFileName))
			return;
		
		CriFsBinder.Unbind(bindIdDic[cpkFileName]);

		bindList [bindType].Remove (cpkFileName);
		
		bindIdDic.Remove(cpkFileName);
	}

	public void Unbind(string[] cpkFileNames, BIND_TYPE bindType = BIND_TYPE.TEMP)
	{
		foreach (string cpkFileName in cpkFileNames) {
			Unbind (cpkFileName, bindType);
		}
	}

	public void GetBinary(string[] fileNames, Action<Dictionary<string, byte[]>> success, Action error)
	{
		StartCoroutine (GetBinaryCoroutine (fileNames, success, error));
	}

	public void GetBinary(string fileName, Action<byte[]> success, Action error)
	{
		StartCoroutine (GetBinaryCoroutine (fileName, success, error));
	}

	private IEnumerator GetBinaryCoroutine(string[] fileNames, Action<Dictionary<string, byte[]>> success = null, Action error = null)
	{
		ProcessIncrement ();

		bool isError = false;
		Dictionary<string, byte[]> loadRequestBytes = new Dictionary<string, byte[]> ();
		foreach (string fileName in fileNames) {
			CriFsLoadFileRequest loadRequest = CriFsUtility.LoadFile (binder, fileName);
			yield return loadRequest.WaitForDone (this);
			// Each failure is logged, and loading continues with the remaining files.
			if (loadRequest.error != null) {
				AppDebug.LogError (string.Format ("error!! cpk getBinary::fileName:{0}\n{1}", fileName, loadRequest.error), "File");
				isError = true;
			} else {
				if (success != null) {
					// Only successful loads are stored. A name repeated in the array makes Add
					// throw on its second load.
					loadRequestBytes.Add (fileName, loadRequest.bytes);
				}
				AppDebug.Log (string.Format ("cpk getBinary::fileName:{0}", fileName), "File");
			}
		}

		// Both callbacks can fire: error when any file failed, then success with the files that
		// did load.
		if (isError && error != null)
			error();

		if (success != null)
			success (loadRequestBytes);
		
		ProcessDecrement ();
	}

	private IEnumerator GetBinaryCoroutine(string fileName, Action<byte[]> success, Action error)
	{
		ProcessIncrement ();

		CriFsLoadFileRequest loadRequest = CriFsUtility.LoadFile (binder, fileName);
		yield return loadRequest.WaitForDone (this);
		if (loadRequest.error != null) {
			if (error != null)
				error();
			AppDebug.LogError (string.Format ("error!! cpk getBinary::fileName:{0}\n{1}", fileName, loadRequest.error), "File");
		} else {
			if (success != null) {
				success (loadRequest.bytes);
			}
			AppDebug.Log (string.Format ("cpk getBinary::fileName:{0}", fileName), "File");
		}

		ProcessDecrement ();

	}

	public void ResetBinder ()
	{
		if (binder == null)
			return;

		// バインド削除
		foreach (KeyValuePair<string, uint> info in bindIdDic) {
			CriFsBinder.Unbind (info.Value);
		}
		bindIdDic.Clear ();

		// バインド単位の解放
		binder.Dispose ();
		binder = null;

	}

	public override void OnDisable ()
	{
		// Binds do not survive the component being disabled; the next bind builds a new binder.
		ResetBinder ();
	}
}
