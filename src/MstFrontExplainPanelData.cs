/*
 * Holds a front panel entry that links through explainId to a list of explanation pages in
 * Cache.mst.frontExplain. Its dates come from the inherited GetMinDate and GetMaxDate helpers.
 * AddDownload fans out to every linked page so their images are queued together.
 */
using System;
using UnityEngine;

public class MstFrontExplainPanelData : MstBaseData {
    public MstFrontExplainPanelData(AppData data) {
        SetData(data);
    }

    /// <summary> ID. </summary>
    public long frontExplainPanelId { get; private set; }
    /// <summary> パネル名. </summary>
    public string frontPanelName { get; private set; }
    /// <summary> Explain ID. </summary>
    public int explainId { get; private set; }
    /// <summary> OPEN時間. </summary>
    public DateTime openDate { get; private set; }
    /// <summary> 閉店時間. </summary>
    public DateTime closeDate { get; private set; }

    public override void SetData(AppData data) {
        this.frontExplainPanelId = (long)data["front_panel_explain_id"];
        this.frontPanelName = (string)data["front_panel_name"];
        this.explainId = (int)data["front_explain_id"];
        if(string.IsNullOrEmpty(this.GetMinDate(data, "open_date").ToString())) {
            this.openDate = System.DateTime.MinValue;
        } else {
            this.openDate = this.GetMinDate(data, "open_date");
        }
        if(string.IsNullOrEmpty(this.GetMaxDate(data, "close_date").ToString())) {
            this.closeDate = System.DateTime.MaxValue;
        } else {
            this.closeDate = this.GetMaxDate(data, "close_date");
        }
    }

    public void AddDownload (ResourceDownLoad dl) {

        // Returns without queuing anything when no page list exists for explainId. Otherwise each
        // page in the list is asked to add its own download.
        if (!Cache.mst.frontExplain.ContainsKey(this.explainId)) return;
        for (int i = 0; i < Cache.mst.frontExplain[this.explainId].Count; ++i)
        {
            Cache.mst.frontExplain[this.explainId][i].AddDownload(dl);
        }
    }
}
