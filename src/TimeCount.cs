/*
 * Keeps a millisecond clock based on Environment.TickCount that can be paused. Now gives the time
 * since Reset without the paused spans, and Delta gives the time since the previous Delta read and
 * consumes it. Pause freezes Now at its current value and makes Delta return 0. Resume shifts the
 * start so that Now continues from where it stopped.
 */
using System;
/// <summary>
/// ゲーム中の時間計測を補正できるクラス
/// </summary>
public class TimeCount
{
    /// <summary>
    /// 計測の基準となる時間(ミリ秒)
    /// </summary>
    private int timeBegin;

    /// <summary>
    /// Deltaの計測に使用する基準
    /// </summary>
    private int timeDeltaBase;

    /// <summary>
    /// PAUSE時の時間
    /// </summary>
    private int timePause;

    /// <summary>
    /// PAUSE中であるか
    /// </summary>
    private bool isPause;

    /// <summary>
    /// TimeCount
    /// </summary>
    public TimeCount()
    {
        Reset();
    }

    /// <summary>
    /// 開始からの相対時間
    /// </summary>
    public int Now
    {
        get
        {
            return isPause ? timePause : (Environment.TickCount - timeBegin);
        }
        set
        {
            if (isPause)
            {
                timePause = value;
            }
            else
            {
                // Moves the start back so that Now reads value from here on; while paused, only
                // the frozen value changes.
                timeBegin = Environment.TickCount - value;
            }
        }
    }

    /// <summary>
    /// 前回のDelta取得時からの時間
    /// </summary>
    public int Delta
    {
        get
        {
            if (isPause)
            {
                return 0;
            }
            int timeNow=Environment.TickCount;
            // Subtracting TickCount values stays correct when the count wraps to negative, because
            // the int difference wraps too.
            int timeDelta= timeNow - timeDeltaBase;
            timeDeltaBase=timeNow;
            return timeDelta;
        }
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void Reset()
    {
        isPause=false;
        timeBegin=Environment.TickCount;
        timeDeltaBase=timeBegin;
    }

    /// <summary>
    /// 時間計測ポーズ
    /// </summary>
    public void Pause()
    {
        if(isPause)
        {
            return;
        }
        timePause=Now;
        isPause=true;
    }

    /// <summary>
    /// 時間計測ポーズ解除
    /// </summary>
    public void Resume()
    {
        if(!isPause)
        {
            return;
        }
        // While paused, Now returns timePause, so this line keeps the frozen value.
        timePause=Now;
        timeDeltaBase=Environment.TickCount;
        // Example: frozen at 5000 and resumed at tick 20000, timeBegin becomes 15000 and Now
        // continues from 5000. Delta also restarts at this tick.
        timeBegin=timeDeltaBase-timePause;
        isPause=false;
    }
}
