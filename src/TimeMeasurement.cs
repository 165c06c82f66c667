/*
 * Measures elapsed real time under string keys through one lazily created shared instance. A key's
 * Timer is created on its first CheckTime or Log, and it counts from that moment. Reset removes
 * the timer, so the next use starts again from zero. Each Log stores the total time and the time
 * since the previous log, then prints the timer's whole history through AppDebug.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeMeasurement {
    private static TimeMeasurement _instance;

    private IDictionary<string, Timer> timerList = new Dictionary<string, Timer>();

    public static TimeMeasurement instance {
        get {
            if (_instance != null) {
                return _instance;
            }
            _instance = new TimeMeasurement();
            return _instance;
        }
    }

    public float CheckTime(string key) {
        CheckKey(key);
        // CheckKey runs first, so an unknown key starts a new timer and reports almost zero.
        return timerList[key].CheckTime();
    }

    public void Reset(string key) {
        if (timerList.ContainsKey(key)) {
            // Removing the key discards its log history as well.
            timerList.Remove(key);
        }
    }

    public void Log(string key, string tag) {
        CheckKey(key);
        timerList[key].Log(tag);
    }

    private void CheckKey(string key) {
        if (!timerList.ContainsKey(key)) {
            timerList.Add(key, new Timer(key));
        }
    }

    /// <summary>
    /// 時間計測用クラス.
    /// </summary>
    public class Timer {
        private string key;
        private float baseTime;
        private List<TimerLog> timerLogList = new List<TimerLog>();

        public Timer(string key) {
            this.key = key;
            // realtimeSinceStartup is not affected by Time.timeScale or pauses.
            baseTime = Time.realtimeSinceStartup;
        }

        public float CheckTime() {
            return Time.realtimeSinceStartup - baseTime;
        }

        public void Log(string tag) {
            // This is the total time of the previous entry, or 0 for the first one.
            float before = timerLogList.Count.Equals(0) ? 0 : timerLogList[timerLogList.Count - 1].diff;
            TimerLog timerLog = new TimerLog(tag, CheckTime(), before);
            timerLogList.Add(timerLog);
            // The whole history is printed on every call, so the output grows with each log.
            AppDebug.Log(ToString(), "Timer");
        }

        public override string ToString() {
            // Log adds an entry before calling this, so the header shows the newest entry followed
            // by all entries in order.
            string text = string.Format("[Timer]{0}==={1}\n\n", key, timerLogList[timerLogList.Count - 1].ToString());
            foreach (TimerLog timerLog in timerLogList) {
                text += timerLog.ToString();
            }
            return text;
        }

        /// <summary>
        /// TimerLog.
        /// </summary>
        private class TimerLog {
            public readonly string tag;
            public readonly float diff;
            public readonly float beforeDiff;

            public TimerLog(string tag, float diff, float before = 0) {
                this.tag = tag;
                this.diff = diff;
                // Example: a previous total of 1.2 and a current total of 1.5 give a beforeDiff of
                // 0.3.
                this.beforeDiff = diff - before;
            }

            public override string ToString() {
                return string.Format("[TimerLog]{0}:{1}:{2}\n", diff.ToString("0.00000"), beforeDiff.ToString("0.00000"), tag);
            }
        }
    }
}
