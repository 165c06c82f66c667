using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's clock. Until the first reply from the server it is the device clock; each reply's
/// server_date_time resets it, and from then on it runs from that time with the engine's clock.
/// </summary>
public static class AppDateTime
{
	private static bool isServerTime = false;
	private static DateTime serverDateTime;
	private static float serverDateTimeAt;

	public static DateTime Now {
		get {
			if (!isServerTime) {
				return DateTime.Now;
			}
			return serverDateTime.AddSeconds(Time.realtimeSinceStartup - serverDateTimeAt);
		}
	}

	public static void ResetAppDateTime(DateTime dateTime)
	{
		serverDateTime		= dateTime;
		serverDateTimeAt	= Time.realtimeSinceStartup;
		isServerTime		= true;
	}

	public static DateTime GetDateTime()
	{
		return Now;
	}

	public static bool IsPast(DateTime dateTime)
	{
		return dateTime <= Now;
	}

	public static bool IsFuture(DateTime dateTime)
	{
		return dateTime > Now;
	}

	// True from start up to and including end.
	public static bool IsWithIn(DateTime start, DateTime end)
	{
		DateTime now = Now;
		return start <= now && now <= end;
	}

	// Time left until dateTime; negative once it has passed.
	public static TimeSpan LimitTime(DateTime dateTime)
	{
		return dateTime - Now;
	}

	// The next daily reset: today at timestampMin minutes after midnight if that is still ahead,
	// else the same time tomorrow.
	public static DateTime GetTommorow(int timestampMin)
	{
		DateTime now = Now;
		DateTime reset = now.Date.AddMinutes(timestampMin);
		if (reset <= now) {
			reset = reset.AddDays(1);
		}
		return reset;
	}

	// The next weekly reset: the given day of the week ("0"-"6" from Sunday, or its English name)
	// at timestampMin minutes after midnight, strictly after now.
	public static DateTime GetNextWeekDay(string day, int timestampMin)
	{
		DayOfWeek dayOfWeek;
		int dayNum;
		if (int.TryParse(day, NumberStyles.Integer, CultureInfo.InvariantCulture, out dayNum)) {
			dayOfWeek = (DayOfWeek)(((dayNum % 7) + 7) % 7);
		} else {
			dayOfWeek = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), day.Trim(), true);
		}
		DateTime now = Now;
		int days = ((int)dayOfWeek - (int)now.DayOfWeek + 7) % 7;
		DateTime reset = now.Date.AddDays(days).AddMinutes(timestampMin);
		if (reset <= now) {
			reset = reset.AddDays(7);
		}
		return reset;
	}
}
