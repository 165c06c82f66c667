/*
 * Drives the mission list modal: it fetches all missions from the server, groups them by period
 * type into four tabs, sorts each group and shows one tab at a time in a data-view list. Prep
 * loads the reset times and starts the list request. The success handler then completes prep on
 * the first load and redraws the current tab after that. Switching tabs, receiving all rewards, a
 * row's callback and resuming the app all lead to DisplayMissionBox or to a new list request. The
 * grouped lists and the per-tab badge flags are the state these steps share.
 */
using System;
using System.Collections.Generic;
using static DEFINE_APP;
using UnityEngine;

public class MissionTopModalController : ModalController
{
    [SerializeField]
    ScrollRectComponent scrollRectComponent;

    [SerializeField]
    Transform scrollViewContentParent;

    [SerializeField]
    GameObject objEmptyMission = null;

    [SerializeField]
    ButtonComponent receiveAllButton = null;
    /// <summary>
    /// Mission lists keyed by period type value, with event missions stored under LIMITED; rebuilt
    /// from scratch on each list response.
    /// </summary>
    Dictionary<int, List<UserMissionStatusData>> userMissionStatusDatas = new Dictionary<int, List<UserMissionStatusData>>();
    /// <summary>
    /// Per-tab flag for any achieved but unreceived mission; SetBadge maps keys 1 to 4 to the
    /// daily, weekly, accumulation and limited buttons.
    /// </summary>
    Dictionary<int, bool> userMissionBadge = new Dictionary<int, bool>();

    [Header("Tab Component")]
    [SerializeField]
    TabChangeComponent tabChange;

    [SerializeField]
    TabButtonComponent dailyBtn;

    [SerializeField]
    TabButtonComponent weeklyBtn;

    [SerializeField]
    TabButtonComponent accumulationBtn;

    [SerializeField]
    TabButtonComponent limitedBtn;

    [SerializeField]
    DataViewListComponent listComponent;

    DateTime nextResetDay = DateTime.MinValue;
    DateTime nextResetDateOfWeek = DateTime.MinValue;
    MISSION.PERIOD_TYPE currentPeriodType = MISSION.PERIOD_TYPE.DAILY;
    Dictionary<MISSION.PERIOD_TYPE, string> periodMessage = new Dictionary<MISSION.PERIOD_TYPE, string>();
    /// <summary>
    /// Clone of the message label placed in the scroll content for the current tab, kept so the
    /// next tab switch can destroy it.
    /// </summary>
    GameObject periodMessageObj = null;

    protected override void ViewActionPrep()
    {
        // リセットまでの時間、曜日を取得
        nextResetDay = MST_CONFIG.NEXT_RESET_DAY;
        nextResetDateOfWeek = MST_CONFIG.NEXT_RESET_DATE_OF_WEEK;
        periodMessage.Clear();
        // Only DAILY and WEEKLY get a reset message, so the other tabs show none; the "t" format
        // gives the short time of the reset.
        periodMessage.Add(MISSION.PERIOD_TYPE.DAILY, string.Format("毎日{0}にリセットされます。", nextResetDay.ToString("t")));
        // The format puts argument 1, the weekday name in the app culture, before argument 0, the
        // time.
        periodMessage.Add(MISSION.PERIOD_TYPE.WEEKLY, string.Format("毎週{1}{0}にリセットされます。", nextResetDateOfWeek.ToString("t"), nextResetDateOfWeek.ToString("dddd", DEFINE_APP.cultureInfo)));

        InitializeButtons();

        // Prep is not completed here; MissionIndexApiSuccess calls ViewPreped once the list has
        // arrived.
        MissionIndexApi();
    }

    protected override void ViewActionInstantiate()
    {
        listComponent.InitSetting("Prefabs/Parts/Mission/MissionDataView", DataViewInitAction);

        currentPeriodType = MISSION.PERIOD_TYPE.DAILY;
        // Passing false skips the scrollbar reset on the first display.
        DisplayMissionBox(currentPeriodType, false);

        base.ViewActionInstantiate();
    }

    void InitializeButtons()
    {
        receiveAllButton.BtnInit(OnClickReceiveAllButton);

        dailyBtn.BtnInit(OnClickDailyButton);
        weeklyBtn.BtnInit(OnClickWeeklyButton);
        accumulationBtn.BtnInit(OnClickAccumulationButton);
        limitedBtn.BtnInit(OnClickLimitedButton);
    }

    void SetTabType(MISSION.PERIOD_TYPE type)
    {
        currentPeriodType = type;
        // Tab indexes start at zero, one less than the period type value: a value of 2 selects tab
        // 1.
        tabChange.ChangeTab((int)type - 1);

        // Runs even when the new tab has no message, so switching to a tab without one leaves no
        // old message behind.
        if (periodMessageObj != null) { Destroy(periodMessageObj); periodMessageObj = null; }
        if (periodMessage.ContainsKey(type))
        {
            // Messageは、ScrollViewだと表示領域を変えてしまうことになる。
            UtilComponent.SetLabel(txtMessage, periodMessage[type]);
            // Each call replaces the previous copy of the period message in the scroll content, so the
            // message moves with the list instead of shrinking the view.
            periodMessageObj = Instantiate(txtMessage.gameObject, scrollViewContentParent);
            UtilComponent.SetActive(periodMessageObj, true);
        }
    }

    void SetReceiveAllButton(bool isClickable)
    {
        receiveAllButton.SetEnabled(isClickable);
    }

    void OnClickDailyButton()
    {
        DisplayMissionBox(MISSION.PERIOD_TYPE.DAILY);
    }

    void OnClickWeeklyButton()
    {
        DisplayMissionBox(MISSION.PERIOD_TYPE.WEEKLY);
    }

    void OnClickAccumulationButton()
    {
        DisplayMissionBox(MISSION.PERIOD_TYPE.ACCUMULATION);
    }

    void OnClickLimitedButton()
    {
        DisplayMissionBox(MISSION.PERIOD_TYPE.LIMITED);
    }

    void OnClickReceiveAllButton()
    {

        MissionReceiveAllApi();
    }


    /// <summary>
    /// Also called from each row's callback and on app resume, so the list can be fetched again
    /// while the modal is open.
    /// </summary>
    public void MissionIndexApi()
    {
        // A mission's challenge (the tweet) closes this list first; its update then has no list to fill.
        if (this == null) return;
        IDictionary<object, object> postData = new Dictionary<object, object>();

        ApiAccess access = new ApiAccess("mission/list/index", postData, MissionIndexApiSuccess);
        AppMgrs.access.AccessSet(access);
    }


    void MissionReceiveAllApi()
    {
        // Only the selected tab's period type is sent, so receive-all acts on one tab.
        IDictionary<object, object> postData = new Dictionary<object, object>()
        {
            {"user_id", Cache.user.param.userId},
            {"period_type", (int)currentPeriodType},
        };

        ApiAccess access = new ApiAccess("mission/receive/receive_all", postData, MissionReceiveAllApiSuccess);
        AppMgrs.access.AccessSet(access);
    }

    void MissionIndexApiSuccess(Access access, AppData resultData)
    {
        // リストを作成
        CreateMissionList(resultData);

        if (!displayed)
        {
            // 表示反映されていなければここで完了状態に
            ViewPreped();
        }
        else
        {
            // Later responses redraw whichever tab is selected and reset the scroll position.
            DisplayMissionBox(currentPeriodType);
        }
    }

    void MissionReceiveAllApiSuccess(Access access, AppData resultData)
    {
        // 対応するタイプのリストを受け取り済みにし、テーブルを再描画 
        ReceivedAllMissionBox(currentPeriodType);
        // The list is updated locally rather than fetched again, and the redraw reads the changed
        // statuses.
        DisplayMissionBox(currentPeriodType);
    }

    void CreateMissionList(AppData resultData)
    {
        userMissionStatusDatas.Clear();
        // Badge flags for all four tabs are reset before the loop sets those that have achieved
        // missions.
        userMissionBadge = new Dictionary<int, bool>() { { 1, false }, { 2, false }, { 3, false }, { 4, false } };
        AppData action = resultData["action"]["result"];
        foreach (AppData item in action)
        {
            UserMissionStatusData data = new UserMissionStatusData(item);
            int periodType = data.mst.periodType;
            // 今のところ イベントミッションはリミテッドに含める
            if (((MISSION.PERIOD_TYPE)periodType).ToString() == "EVENT") { periodType = (int)MISSION.PERIOD_TYPE.LIMITED; }
            if (!userMissionStatusDatas.ContainsKey(periodType))
            {
                userMissionStatusDatas.Add(periodType, new List<UserMissionStatusData>());
            }
            userMissionStatusDatas[periodType].Add(data);

            // 符号用処理
            if (data.status == UserMissionStatusData.STATUS.ACHIEVED)
            {
                userMissionBadge[periodType] = true;
            }
        }

        // 並べ変え
        foreach (var item in userMissionStatusDatas)
        {
            // Order: ACHIEVED first, RECEIVED last, any other status between; within a status,
            // higher achievedRate first, then lower missionId. Example: rates 80 and 50 put the 80
            // row first, and equal rates with ids 3 and 7 put id 3 first.
            item.Value.Sort(delegate (UserMissionStatusData a, UserMissionStatusData b)
            {
                if (a.status != b.status)
                {
                    switch (a.status)
                    {
                        case UserMissionStatusData.STATUS.ACHIEVED: return -1;
                        case UserMissionStatusData.STATUS.RECEIVED: return 1;
                    }
                    switch (b.status)
                    {
                        case UserMissionStatusData.STATUS.ACHIEVED: return 1;
                        case UserMissionStatusData.STATUS.RECEIVED: return -1;
                    }
                    // Reached when neither status is ACHIEVED or RECEIVED, so two different
                    // in-between statuses count as equal.
                    return 0;
                }
                if (b.achievedRate == a.achievedRate)
                {
                    return a.missionId - b.missionId;
                }
                return b.achievedRate - a.achievedRate;
            }
            );
        }
    }

    void DisplayMissionBox(MISSION.PERIOD_TYPE type, bool isListClear = true)
    {
        if (isListClear) { ClearMissionBox(); }

        // タブ設定
        SetTabType(type);

        // With no list for the type, the empty marker shows and an empty list replaces the rows,
        // and the badge flags are left unchanged.
        if (!userMissionStatusDatas.ContainsKey((int)type))
        {
            // 該当するmission listが無い場合
            UtilComponent.SetActive(objEmptyMission, true);
            SetReceiveAllButton(false);
            listComponent.InitData<UserMissionStatusData>(new List<UserMissionStatusData>());
            return;
        }

        bool isReceiveAllButton = false;
        // Emptiness is judged on the stored list before the hide filter below.
        bool isEmptyList = userMissionStatusDatas[(int)type].Count <= 0;
        List<UserMissionStatusData> missionData = new List<UserMissionStatusData>();
        foreach (var item in userMissionStatusDatas[(int)type])
        {
            // Rows whose master data marks them hidden are skipped unless
            // MST_CONFIG.IS_NOT_APPLYING is set.
            if (!MST_CONFIG.IS_NOT_APPLYING && item.mst.isHideApplying)
            {
                continue;
            }

            if (item.status == UserMissionStatusData.STATUS.ACHIEVED)
            {
                isReceiveAllButton = true;
            }

            missionData.Add(item);
        }

        // 一括更新
        listComponent.InitData<UserMissionStatusData>(missionData);
        // The tab's badge is recomputed from the visible rows only, so it matches whether
        // receive-all is enabled.
        userMissionBadge[(int)type] = isReceiveAllButton;

        // Button SetActive
        SetReceiveAllButton(isReceiveAllButton);
        UtilComponent.SetActive(objEmptyMission, isEmptyList);

        SetBadge();
    }

    /// <summary>バッチの更新</summary>
    void SetBadge()
    {
        dailyBtn.SetBadge(userMissionBadge[1]);
        weeklyBtn.SetBadge(userMissionBadge[2]);
        accumulationBtn.SetBadge(userMissionBadge[3]);
        limitedBtn.SetBadge(userMissionBadge[4]);
    }

    void DataViewInitAction(PrefabBehaviour prefabComponent, System.Object data)
    {
        UserMissionStatusData item = data as UserMissionStatusData;
        MissionDataView view = prefabComponent as MissionDataView;
        // Each row gets two callbacks: one fetches the mission list again, the other closes this
        // modal.
        view.Init(item, () => { MissionIndexApi(); }, () => { HideModal(); });
        view.Show();
    }

    void ClearMissionBox()
    {
        // 一番上へ移動
        scrollRectComponent.verticalScrollbar.value = 1;
    }

    void ReceivedAllMissionBox(MISSION.PERIOD_TYPE type)
    {
        if (!userMissionStatusDatas.ContainsKey((int)type))
        {
            Debug.LogWarning("期間タイプ[" + type + "]のリストが見つかりませんでした");
            return;
        }

        foreach (var item in userMissionStatusDatas[(int)type])
        {
            if (item.status == UserMissionStatusData.STATUS.ACHIEVED)
            {
                // Only achieved missions are switched to received, in the local data.
                item.Received();
            }
        }

        // バッジOFF
        userMissionBadge[(int)type] = false;
    }

    /// <summary>
    /// Unity calls this with false when the app resumes, which starts a fresh list request.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            MissionIndexApi();
        }
    }
}
