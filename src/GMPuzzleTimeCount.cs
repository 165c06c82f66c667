/*
 * Millisecond stopwatch on Environment.TickCount. Now reads elapsed time without resetting, Delta
 * returns the time since the last read and restarts from that moment, and Pause/Resume shift the
 * start so paused time is skipped.
 */
using System;

public class GMPuzzleTimeCount
{
	private int timeBegin;
	private int timePause;

	/// <summary>
	/// 現在時刻までのミリ秒数を返す
	/// </summary>
	public int Now
	{
		get
		{
			int now = Environment.TickCount;
			return now - timeBegin;
		}
	}

	public int Delta
	{
		get
		{
			int now = Environment.TickCount;
			int delta = now - timeBegin;
			timeBegin = now;
			return delta;
		}
	}

	public GMPuzzleTimeCount()
	{
		Reset();
	}

	public void Reset()
	{
		this.timeBegin = Environment.TickCount;
	}

	public void Pause()
	{
		this.timePause = Environment.TickCount;
	}

	public void Resume()
	{
		int now = Environment.TickCount;
		// For example, pausing at 10000 and resuming at 12500 moves timeBegin 2500 later.
		this.timeBegin += now - timePause;
	}
}
