/*
 * Keeps the CRI Atom audio setup: an ACF registered through a binder created on Initialize, and
 * ACB cue sheets grouped by BIND_TYPE so that a whole group can be released at once. Initialize
 * must run before cue sheets are added, because they are added through the same binder. ResetBind
 * releases every group and then unregisters the ACF.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AppCriAtom : ContentsBehaviour
{

	public enum BIND_TYPE
	{
		NONE,
		MAIN_SCENE,
		TEMP,
	}

	public CriAtom criAtom;
	// バインド単位
	private CriFsBinder audioBinder;

	public string strDpBusSetting = "DspBusSetting_0";

	/// <summary>
	/// Group lists are created on first use. A name is listed even when no cue sheet is added for
	/// it, and removal calls RemoveCueSheet for it regardless.
	/// </summary>
	private IDictionary<BIND_TYPE, List<string>> bindList = new Dictionary<BIND_TYPE, List<string>>();

	public void Initialize(string acfFilePath) {
		if (audioBinder == null) audioBinder = new CriFsBinder();
		AddAcfFile(acfFilePath);
	}

	private void AddAcfFile(string filePath) {
		// Any earlier ACF is unregistered first, so only the new one stays registered.
		if (!string.IsNullOrEmpty(criAtom.acfFile)) {
			CriAtomEx.UnregisterAcf();
		}

		// acfFile登録
		criAtom.acfFile = filePath;
		CriAtomEx.RegisterAcf(audioBinder, filePath);
	}

	public void RemoveAcfFile()
	{
		criAtom.acfFile = null;
		CriAtomEx.UnregisterAcf();
	}

	public void AddAcbFile(string[] fileNames, BIND_TYPE bindType = BIND_TYPE.TEMP)
	{
		foreach (string fileName in fileNames) {
			AddAcbFile (fileName, bindType);
		}
	}

	public void AddAcbFile(string fileName, BIND_TYPE bindType = BIND_TYPE.TEMP)
	{
		if (bindType.Equals (BIND_TYPE.NONE)) return;
		// acb
		if (!bindList.ContainsKey (bindType)) {
			bindList.Add (bindType, new List<string> ());
		}
		// A name already listed in this group is skipped, so the same cue sheet is not added
		// twice.
		if (bindList [bindType].Contains (fileName))
			return;
		bindList [bindType].Add (fileName);
		// アプリ内にあるデータでなければ読込
		if (AppMgrs.file.IsNeedAcb (DEFINE_APP.FILE.GetFilePath (DEFINE_APP.FILE.RESOURCE_TYPE.CRI_ACB, fileName, false))) {
			CriAtom.AddCueSheet (fileName, DEFINE_APP.FILE.GetTempPathCriAcb (fileName), string.Empty, audioBinder);
		}
	}
		
	public void RemoveAcbFile(BIND_TYPE bindType = BIND_TYPE.TEMP)
	{
		if (!bindList.ContainsKey (bindType))
			return;
		// Copied to an array because the per-file overload removes entries from this list during
		// the loop.
		string[] fileNames = bindList [bindType].ToArray ();
		foreach (string fileName in fileNames) {
			RemoveAcbFile (fileName, bindType);
		}
	}

	public void RemoveAcbFile(string fileName, BIND_TYPE bindType = BIND_TYPE.TEMP)
	{
		if (!bindList.ContainsKey (bindType))
			return;
		if (!bindList [bindType].Contains (fileName))
			return;
		bindList [bindType].Remove (fileName);
		CriAtom.RemoveCueSheet (fileName);
	}

	public void ResetBind()
	{
		if (audioBinder == null) return;

		// Only the lists change inside the loop, not the dictionary keys, so this enumeration
		// stays valid.
		foreach (KeyValuePair<BIND_TYPE, List<string>> list in bindList) {
			RemoveAcbFile (list.Key);
		}
			CriAtomEx.UnregisterAcf();

		// Unloadが未完了のものがあるためここではDispose()しない
	}

}
