/*
 * Links a mission history type to a transition id. The transition is looked up in
 * Cache.mst.frontTransition on every read and is null when it is absent.
 */
using UnityEngine;

public class MstMissionHistory : MstBaseData
{
    public MstMissionHistory(AppData data)
    {
        SetData(data);
    }

    /// <summary>
    /// 履歴の種類
    /// </summary>
    public int historyType { get; private set; }

    /// <summary>
    /// 遷移先のID
    /// </summary>
    private int transitionID { get; set; }

    /// <summary>
    /// 遷移先のデータ
    /// </summary>
    public MstFrontTransitionData mstTransition
    {
        get
        {
            // The check before the indexer returns null for a missing id instead of reading a key
            // that is not there.
            if (Cache.mst.frontTransition.ContainsKey(this.transitionID))
                return Cache.mst.frontTransition[this.transitionID];
            return null;
        }
    }

    /// <summary>
    /// マスターデータのセット
    /// </summary>
    /// <param name="missionPageParam">Mission page parameter.</param>
    public override void SetData(AppData missionPageParam)
    {
        historyType = (int)missionPageParam["history_type"];
        transitionID = (int)missionPageParam["transition_id"];
    }
}
