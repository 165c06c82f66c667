/*
 * Keeps one TreeData tree per subclass under that subclass's saveKey. The constructor loads the
 * tree from the user store and falls back to TreeData.Map when nothing was stored. Changes are
 * written back only when Save or Reset is called, and subclasses read and write entries through
 * the protected typed helpers.
 */
using UnityEngine;

public abstract class BreakDataBase
{
	protected TreeData treeData;
	protected abstract string saveKey { get; }

	public BreakDataBase()
	{
		treeData = Cache.kvsUser.GetBreakData(saveKey);
		if (treeData == null)
		{
			treeData = TreeData.Map;
		}
	}

	public bool hasBreakData
	{
		get
		{
			return (treeData != null);
		}
	}

	public void Save()
	{
		Cache.kvsUser.SaveBreakData(saveKey, treeData);
	}

	public void Reset()
	{
		treeData = TreeData.Map;
		Save();
	}

	// ================================================================================
	// Public Method
	// ================================================================================

	protected int GetInt(string key)
	{
		// A missing key reads as 0 instead of throwing, and the helpers below follow the same
		// pattern, giving 0.0f, 0, an empty string or null.
		return (treeData.ContainsKey(key)) ? (int)treeData[key] : 0;
	}

	protected float GetFloat(string key)
	{
		return (treeData.ContainsKey(key)) ? (float)treeData[key] : 0.0f;
	}

	protected long GetLong(string key)
	{
		return (treeData.ContainsKey(key)) ? (long)treeData[key] : 0;
	}

	protected string GetString(string key)
	{
		return (treeData.ContainsKey(key)) ? (string)treeData[key] : string.Empty;
	}

	protected AppData GetAppData(string key)
	{
		return (treeData.ContainsKey(key)) ? treeData[key] : null;
	}

	protected void SetValue(string key, object value)
	{
		treeData[key] = (TreeData)value.ToString();
	}

	protected void SetAppData(string key, AppData appData)
	{
		treeData[key] = appData;
	}
}
