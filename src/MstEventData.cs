/*
 * Holds one event master row. SetData reads the columns and passes the open and close dates
 * through the inherited GetMinDate and GetMaxDate helpers. isOpen asks AppDateTime.IsWithIn
 * whether the current time lies in that window.
 */
using System;
using UnityEngine;

public class MstEventData : MstBaseData {
    public MstEventData(AppData data) {
        SetData(data);
    }

    /// <summary> イベントID. </summary>
    public int eventId { get; private set; }

    /// <summary> イベントタイプ. </summary>
    public int eventType { get; private set; }

    /// <summary> 通常ポイント. </summary>
    public int standardEventPoint { get; private set; }

    /// <summary> 特撮ポイント. </summary>
    public int specialBaseEventPoint { get; private set; }

    /// <summary> 題名. </summary>
    public string title { get; private set; }

    /// <summary> コメント. </summary>
    public string comment { get; private set; }

    /// <summary> OPEN時間. </summary>
    public DateTime openDate { get; private set; }

    /// <summary> 閉店時間. </summary>
    public DateTime closeDate { get; private set; }

    /// <summary> 解説ID. </summary>
    public int explainId { get; private set; }

    public bool isOpen {
        // Nothing is cached, so the same object can report open and later closed as time passes.
        get { return AppDateTime.IsWithIn(this.openDate, this.closeDate); }
    }

    public override void SetData(AppData param) {
        this.eventId = (int)param["event_id"];
        this.eventType = (int)param["event_type"];
        // Column names are abbreviated: standard_ev_pt and special_base_ev_pt map to the point
        // properties.
        this.standardEventPoint = (int)param["standard_ev_pt"];
        this.specialBaseEventPoint = (int)param["special_base_ev_pt"];
        this.title = (string)param["title"];
        this.comment = (string)param["comment"];
        this.openDate = this.GetMinDate(param, "open_date");
        this.closeDate = this.GetMaxDate(param, "close_date");
        this.explainId = (int)param["explain_id"];
    }

}
