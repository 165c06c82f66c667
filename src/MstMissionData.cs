/*
 * Holds one mission. History, transition and reward data are not stored; the properties look them
 * up in Cache.mst each time they are read. History type 903 treats targetId as a transition id
 * directly. Types 903 to 905 are hidden. Type 905 always counts as challengeable even without a
 * destination.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MstMissionData : MstBaseData
{
    public MstMissionData(AppData data)
    {
        SetData(data);
    }

    public int missioinId { get; private set; }
    public int groupId { get; private set; }
    public string title { get; private set; }
    public string body { get; private set; }
    public string comment { get; private set; }

    //ミッションの期間を表すタイプ
    public int periodType { get; private set; }
    public string periodTitle
    {
        get
        {
            // periodType is cast to PERIOD_TYPE and used as the key into the periodTitle table.
            return DEFINE_APP.MISSION.periodTitle[(DEFINE_APP.MISSION.PERIOD_TYPE)this.periodType];
        }
    }

    // どのような条件でミッションを達成するか
    public int historyType { get; private set; }

    // ミッションの目標
    public int targetId { get; private set; }
    public int targetValue { get; private set; }
    
    public int rewardItemGroupId { get; private set; }
    public string achievedMessage { get; private set; }//「ミッション達成したよ的な文言」　　出来れば改行無しで

    //誰でも達成できるミッション。非表示。
    public bool isHideApplying { get; private set; }

    // ミッションの内容
    public MstMissionHistory mstHistory
    {
        get
        {
            // Returns null rather than failing when the history type has no master row.
            if (Cache.mst.missionHistory.ContainsKey(historyType))
                return Cache.mst.missionHistory[this.historyType];
            else
                return null;
        }
    }
    //遷移情報
    public MstFrontTransitionData mstTransition
    {
        get
        {
            // For type 903, a matching transition keyed by targetId wins. If none is found, the
            // lookup falls through to the history's transition.
            if (this.historyType == 903
                && Cache.mst.frontTransition.ContainsKey(this.targetId))
                return Cache.mst.frontTransition[targetId];

            if (this.mstHistory == null)
                return null;

            return this.mstHistory.mstTransition;
        }
    }

    //遷移先あるかどうか
    public bool isChallenge
    {
        get
        {
            // Type 905 is challengeable even when no transition exists.
            if (this.historyType == 905)
                return true;

            // Otherwise the mission is challengeable exactly when some transition resolves.
            return !(this.mstTransition == null);
        }
    }

    //報酬アイテムグループ
    public IDictionary<int, ItemInfo> mstItemGroup
    {
        get
        {
            return Cache.mst.itemGroup[rewardItemGroupId];
        }
    }

    public bool isDeleted { get; private set; }
    public System.DateTime createdAt { get; private set; }
    public System.DateTime updatedAt { get; private set; }

    public DateTime openDate { get; private set; }
    public DateTime closeDate { get; private set; }

    public override void SetData(AppData missionParam)
    {
        missioinId = (int)missionParam["mission_id"];
        groupId = (int)missionParam["group_id"];
        title = (string)missionParam["title"];
        body = (string)missionParam["body"];
        comment = (string)missionParam["comment"];
        periodType = (int)missionParam["period_type"];
        historyType = (int)missionParam["history_type"];
        // The value2 column is the target id and value1 is the target amount, in that crossed
        // order.
        targetId = (int)missionParam["value2"];
        targetValue = (int)missionParam["value1"];
        rewardItemGroupId = (int)missionParam["reward_item_group_id"];
        openDate = GetMinDate(missionParam, "open_date");
        closeDate = GetMaxDate(missionParam, "close_date");

        // Only exactly 1 marks the mission as deleted.
        isDeleted = (int)missionParam["is_deleted"] == 1;
        createdAt = (System.DateTime)missionParam["created_at"];
        updatedAt = (System.DateTime)missionParam["updated_at"];

        // A title "Login" gives the message 「Login」を達成しました。
        this.achievedMessage = string.Format("「{0}」を達成しました。", title);

        //historyTypeを見て非表示にする
        switch (this.historyType)
        {
            // History types 903, 904 and 905 are hidden; every other type is shown.
            case 903:
            case 904:
            case 905:
                this.isHideApplying = true;
                break;
            default:
                this.isHideApplying = false;
                break;
        }

    }
}
