/*
 * Shows a countdown to an end time in a UI text, redrawn from Update at most once per second after
 * Initialize has been called. When the end time passes, the finish callback runs once and updating
 * stops for good. The text layout depends on how much time remains and on which serialized format
 * strings are set, with a fixed default as the fallback.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CountDownComponent : ContentsBehaviour {

    private bool isInitialized = false;
    private bool isPast = false;
    private DateTime nowDateTime, endDateTime;
    private Action callbackFinish = null;

    [SerializeField]
    private Text txtCountdown = null;

    [SerializeField]
    private bool isIgnoreHourFormatShortageOneHour = false;

    /// <summary>
    /// This field is not serialized. It is used whenever the matching inspector format is empty,
    /// and it receives the first two values of each case.
    /// </summary>
    private string formatDefault = "あと{0:D2}:{1:D2}";

    [SerializeField]
    private string formatHHMMSS = string.Empty;

    [SerializeField]
    private string formatHHMM = string.Empty;

    [SerializeField]
    private string formatMMSS = string.Empty;

    [SerializeField]
    private string formatSS = string.Empty;

    void Update()
    {
        // 初期化されていなければ更新しない
        if (!isInitialized) return;
        // 既に終了していたら処理しない
        if (isPast) return;
        // 処理内容
        Calculate ();
    }

    public void Initialize(DateTime endTime, Action callbackFinish)
    {
        this.callbackFinish = callbackFinish;
        isInitialized = true;
        // Storing the current time here makes Calculate wait for the next change of second before
        // redrawing. The text is also drawn once right away.
        nowDateTime = AppDateTime.Now;
        endDateTime = endTime;
        SetCountDownText();
    }

    private void Calculate()
    {
        // Only the seconds field is compared, so redraws happen when the displayed second changes.
        if (nowDateTime.Second.Equals(AppDateTime.Now.Second))
        {
            // 秒数に変化がなければ描画更新しない.
            return;
        }
        nowDateTime = AppDateTime.Now;
        // 終了しているかどうか.
        if (AppDateTime.IsPast(endDateTime))
        {
            // 過去であればそのまま設定して終了
            this.isPast = true;
            // isPast was set just before, so Update never reaches this point again and the
            // callback fires only once.
            if(callbackFinish != null) callbackFinish();
            return ;
        }
        else
        {
            // 未来であれば
            SetCountDownText();
        }
    }

    private void SetCountDownText()
    {
        var timeSpan = AppDateTime.LimitTime(endDateTime);
        // TotalHours includes whole days: 26h 5m gives 26, while timeSpan.Hours would give 2.
        var hours = (int)timeSpan.TotalHours;
        if(hours >= 1)
        {
            if(!string.IsNullOrEmpty(this.formatHHMMSS)){
                UtilComponent.SetLabel(txtCountdown,String.Format(this.formatHHMMSS, hours, timeSpan.Minutes, timeSpan.Seconds)) ;
            }
            else if(!string.IsNullOrEmpty(this.formatHHMM))
            {
                UtilComponent.SetLabel(txtCountdown,String.Format(this.formatHHMM, hours, timeSpan.Minutes)) ;
            }
            else
            {
                // With hours, the default format shows hours and minutes, so 2h 30m 10s becomes
                // あと02:30.
                UtilComponent.SetLabel(txtCountdown,String.Format(this.formatDefault, hours, timeSpan.Minutes)) ;
            }
        }
        else if(timeSpan.Minutes >= 1)
        {
            if(!string.IsNullOrEmpty(this.formatHHMMSS) && !isIgnoreHourFormatShortageOneHour){
                // Hours is 0 here, so this shows a span such as 12m 5s as 00:12:05 in the HHMMSS
                // layout.
                UtilComponent.SetLabel(txtCountdown,String.Format(this.formatHHMMSS, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds)) ;
            }
            else if(!string.IsNullOrEmpty(this.formatMMSS))
            {
                UtilComponent.SetLabel(txtCountdown,String.Format(this.formatMMSS, timeSpan.Minutes, timeSpan.Seconds)) ;
            }
            else
            {
                UtilComponent.SetLabel(txtCountdown,String.Format(this.formatDefault, timeSpan.Minutes, timeSpan.Seconds)) ;
            }
        }
        else if(timeSpan.Seconds >= 0)
        {
            if(!string.IsNullOrEmpty(this.formatSS)){
                UtilComponent.SetLabel(txtCountdown,String.Format(this.formatSS, timeSpan.Seconds)) ;
            }
            else
            {
                // Without formatSS, the default format shows the minutes as 0, so 45 seconds left
                // becomes あと00:45.
                UtilComponent.SetLabel(txtCountdown,String.Format(this.formatDefault, timeSpan.Minutes, timeSpan.Seconds)) ;
            }
        }
    }
}
