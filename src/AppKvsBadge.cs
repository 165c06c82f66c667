/*
 * Decides whether a badge shows by comparing a server-supplied time for each key with the time the
 * badge was last turned off. The turn-off time is stored in the user database under the "badge"
 * kvs key.
 */
using System;

public class AppKvsBadge : AppKvsBase
{
	/**
	 * データベースのkey定数
	 */
	public static class KEY
	{
		/// <summary>
		/// ガチャが回せますバッジ
		/// </summary>
		public static readonly string HOME = "HOME";
	}

	private AppData serverBadgedate = null;

	public AppKvsBadge() : base(UserSqlite.instance , "badge" , string.Empty , false)
	{ }

	public bool isBadgeHome{
		get { return IsBadge(KEY.HOME); }
	}

	public void UpdateServerBadgeDate(AppData appData)
	{
	}

	private bool IsBadge(string key)
	{
		if(serverBadgedate == null) return false;
		if(serverBadgedate.ContainsKey(key) == false) return false;
		if(kvsData.ContainsKey(key) == false) return true;	//初回は、バッジを表示
		// A badge shows when the server time is later than the stored turn-off time, so turning a
		// badge off hides it until the server sends a newer time.
		return (DateTime)serverBadgedate[key] > GetDate(key);
	}

	public bool SetBadgeOff(string key)
	{
		return SetDateNow(key);
	}

	private DateTime GetDate(string key)
	{
		// A key that was never turned off reads as the earliest date, so any server time counts as
		// newer.
		if(kvsData.ContainsKey(key) == false) return DateTime.MinValue;	//最小
		return (DateTime)kvsData[key];
	}

	private bool SetDateNow(string key)
	{
		return SetString(key , AppDateTime.GetDateTime().ToString() , true);	//保存
	}
}
