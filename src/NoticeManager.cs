/*
 * Collects notices from server responses and later shows them as modals, one at a time.
 * AddServerNotice sorts each response into per-kind queues: rank-up options, character trust
 * rank-up options, normal and story-release messages, mission ids and a single reward. ShowNotice
 * drains these through NextModal in a fixed order, each modal's close action calling OnNextModal
 * to show the next; when none match, the caller's callback runs once. Missions are shown only by
 * UpdateCheckNotice, which returns early while isDoing is set.
 */
using System;
using System.Collections.Generic;

public class NoticeManager
{
    private static NoticeManager _instance;
    public static NoticeManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NoticeManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Dropping the instance discards every queued notice; the next access to instance creates an
    /// empty manager.
    /// </summary>
    public static void Reset()
    {
        _instance = null;
    }

    /// <summary>
    /// At most one user rank-up option is pending; later rank-ups update it through SetNotice
    /// instead of queueing another.
    /// </summary>
    public bool isUserRankUp { get { return this.modalOptUserRankUp != null; } }
    private UserRankUpModalDisplayOption modalOptUserRankUp = null;

    public bool isUserCharaTrustRankUp { get { return this.modalOptUserCharaTrustRankUp != null && this.modalOptUserCharaTrustRankUp.Count > 0; } }
    private LinkedList<UserCharaTrustRankUpModalDisplayOption> modalOptUserCharaTrustRankUp = new LinkedList<UserCharaTrustRankUpModalDisplayOption>();

    private LinkedList<int> missionIdList = new LinkedList<int>();

    private LinkedList<ModalDisplayOption> modalOptNormal = new LinkedList<ModalDisplayOption>();

    /// <summary>
    /// Only one reward modal is kept; a later reward notice replaces it.
    /// </summary>
    private ModalDisplayOption modalOptReward;

    public List<string> currentShowTagList { get; private set; }

    private System.Action currentCallback = null;

    private bool isSystemModal = true;

    private bool _isDoing = false;
    public bool isDoing { get { return this._isDoing; } private set { this._isDoing = value; } }

    public NoticeManager()
    {
    }

    /// <summary>
    /// True only while a modal is showing, and when a tag list is set it must also be non-empty, so
    /// after StopNotice this returns false.
    /// </summary>
    public bool IsActiveNotice()
    {
        var result = this.isDoing;
        if (this.currentShowTagList != null)
        {
            result &= (this.currentShowTagList.Count > 0);
        }

        return result;
    }

    public void AddServerNotice(AppData notice)
    {
        if (notice == null)
        {
            return;
        }

        this.AddNoticeUserRankUp(notice);
        this.AddNoticeCharaTrustRankUp(notice);
        this.AddNoticeNormal(notice);
        this.AddNoticeMission(notice);
        this.AddNoticeReward(notice);
        this.AddNoticeReleasedEpisode(notice);
    }

    /// <summary>
    /// An empty list matches no queue, so the next close runs the pending callback instead of
    /// another modal, and UpdateCheckNotice skips missions.
    /// </summary>
    public void StopNotice()
    {
        this.currentShowTagList = new List<string>();
    }

    public void SetShowTagList(List<string> showTagList)
    {
        this.currentShowTagList = showTagList;
    }

    /// <summary>
    /// A null tag list lets NextModal fill in the full default list; a given list limits which
    /// queues are drained.
    /// </summary>
    public void ShowNotice(System.Action callback = null, List<string> showTagList = null)
    {
        this.currentCallback = callback;
        this.currentShowTagList = showTagList;
        this.NextModal();
    }

    private void OnNextModal(ModalDisplayOption modalOpt)
    {
        this.isDoing = false;
        this.NextModal();
    }

    private void NextModal()
    {
        // "mission" is in the default list, but NextModal has no mission branch; the tag only
        // matters to UpdateCheckNotice.
        if (this.currentShowTagList == null)
        {
            this.currentShowTagList = new List<string>
            {
                "reward",
                "normal",
                "user_rank_up",
                "chara_trust_rank_up",
                "mission",
            };
        }

        // The branch order, not the list order, decides priority: normal, user rank-up, trust
        // rank-up, then reward. Each branch shows one modal and returns, and that modal's close
        // calls OnNextModal, which re-enters here. Two normal messages and a reward show normal,
        // normal, reward, then the callback.
        if (this.currentShowTagList.Contains("normal") && this.modalOptNormal.Count > 0)
        {
            this.isDoing = true;
            AppMgrs.scene.ShowModal(this.modalOptNormal.First.Value);
            this.modalOptNormal.RemoveFirst();
            return;
        }
        else if (this.currentShowTagList.Contains("user_rank_up") && this.isUserRankUp)
        {
            this.isDoing = true;
            AppMgrs.scene.ShowModal(this.modalOptUserRankUp);
            this.modalOptUserRankUp = null;
            return;
        }
        else if (this.currentShowTagList.Contains("chara_trust_rank_up") && this.isUserCharaTrustRankUp)
        {
            this.isDoing = true;
            var modalOpt = this.modalOptUserCharaTrustRankUp.First.Value;
            this.modalOptUserCharaTrustRankUp.RemoveFirst();
            AppMgrs.scene.ShowModal(modalOpt);
            return;
        }
        else if (this.currentShowTagList.Contains("reward") && this.modalOptReward != null)
        {
            this.isDoing = true;
            AppMgrs.scene.ShowModal(this.modalOptReward);
            this.modalOptReward = null;
            return;
        }
        else if (this.currentCallback != null)
        {
            this.currentCallback.Invoke();
            this.currentCallback = null;
        }
    }


    public void UpdateCheckNotice()
    {
        // Skips while a notice modal is open, while the app reports a process, when no mission is
        // queued, or when a set tag list excludes missions; a null list allows them.
        if (this.isDoing)
        {
            return;
        }

        if (AppMgrs.app == null || AppMgrs.app.IsProcess(true, true, true))
        {
            return;
        }

        if (this.missionIdList.Count == 0)
        {
            return;
        }

        if (this.currentShowTagList != null && !this.currentShowTagList.Contains("mission"))
        {
            return;
        }

        this.isDoing = true;
        var modalOpt = new ModalDisplayOption("Prefabs/Parts/Mission/MissionNoticeDataView", true);
        modalOpt.option["mission_id"] = this.missionIdList.First.Value;
        // The mission modal clears isDoing through its own callback rather than OnNextModal, so
        // closing it does not continue a ShowNotice sequence.
        System.Action cb = () => { this.isDoing = false; };
        modalOpt.option["callback"] = cb;
        AppMgrs.scene.ShowModal(modalOpt);

        // Each call shows the oldest queued mission and removes it, so every id is shown once.
        this.missionIdList.RemoveFirst();
    }

    #region add

    private void AddNoticeUserRankUp(AppData notice)
    {
        if (!notice.ContainsKey("user_rank_up"))
        {
            return;
        }
        if (this.modalOptUserRankUp == null)
        {
            this.modalOptUserRankUp = new UserRankUpModalDisplayOption(notice["user_rank_up"], this.OnNextModal, isSystemModal);
        }
        else
        {
            this.modalOptUserRankUp.SetNotice(notice["user_rank_up"]);
        }

        // 解析
        AppAnalysis.UserRankUp();
    }

    private void AddNoticeCharaTrustRankUp(AppData notice)
    {
        if (!notice.ContainsKey("chara_trust_rank_up"))
        {
            return;
        }
        if (this.modalOptUserCharaTrustRankUp == null)
        {
            this.modalOptUserCharaTrustRankUp = new LinkedList<UserCharaTrustRankUpModalDisplayOption>();
        }
        else
        {
            // Entries are keyed by character id as text; an existing option for the same character
            // is updated in place, otherwise a new one is appended.
            foreach (KeyValuePair<object, object> ct in notice["chara_trust_rank_up"])
            {
                var charaId = int.Parse(ct.Key.ToString());
                var charaNotice = (AppData)ct.Value;
                var isNewData = true;

                foreach (var modalOpt in this.modalOptUserCharaTrustRankUp)
                {
                    if (charaId.Equals(modalOpt.notice.charaId))
                    {
                        modalOpt.SetNotice(charaNotice);
                        isNewData = false;
                    }
                }
                if (isNewData)
                {
                    this.modalOptUserCharaTrustRankUp.AddLast(new UserCharaTrustRankUpModalDisplayOption(charaId, charaNotice, this.OnNextModal, isSystemModal));
                }

                // 解析
                AppAnalysis.CharaTrunstRank(Cache.user.chara[charaId]);
            }
        }
    }

    private void AddNoticeNormal(AppData notice)
    {
        if (!notice.ContainsKey("normal"))
        {
            return;
        }

        // A missing title falls back to a fixed default and a missing message to an empty string.
        foreach (AppData normal in notice["normal"])
        {
            var title = "メッセージ";
            var message = string.Empty;

            if (normal.ContainsKey("title"))
            {
                title = (string)normal["title"];
            }
            if (normal.ContainsKey("message"))
            {
                message = (string)normal["message"];
            }

            var modalOpt = new ModalDisplayOption("Prefabs/Modal/Common/OneBtnModal", isSystemModal);
            modalOpt.option["title"] = title;
            modalOpt.option["message"] = message;
            // The close button calls OnNextModal so the ShowNotice sequence continues.
            modalOpt.action[BTN_TYPE.CANCEL] = new ModalBtnOption("閉じる", DEFINE_APP.SE_ID.CANCEL, this.OnNextModal, true);

            this.modalOptNormal.AddLast(modalOpt);
        }
    }

    private void AddNoticeMission(AppData notice)
    {
        if (!notice.ContainsKey("mission") || !notice["mission"].ContainsKey("mission_ids"))
        {
            return;
        }
        if (this.missionIdList == null)
        {
            this.missionIdList = new LinkedList<int>();
        }
        foreach (AppData id in notice["mission"]["mission_ids"])
        {
            this.missionIdList.AddLast((int)id);
        }
    }

    private void AddNoticeReward(AppData notice)
    {
        if (!notice.ContainsKey("reward") || notice["reward"].Count <= 0)
        {
            return;
        }

        // Only the first entry of the reward list is used.
        this.modalOptReward = new RewardModalDisplayOption(notice["reward"][0], this.OnNextModal);
    }

    private void AddNoticeReleasedEpisode(AppData notice)
    {
        if (!notice.ContainsKey("released_episode"))
        {
            return;
        }

        var message = new List<string>();

        // Each episode id list is read only when present and an array, and ids missing from master
        // data are skipped; every found release message from the three kinds goes into one modal.
        if (notice["released_episode"].ContainsKey("main_episode_ids") && notice["released_episode"]["main_episode_ids"].isArray)
        {
            foreach (AppData e in notice["released_episode"]["main_episode_ids"])
            {
                var episodeId = (int)e;
                if (Cache.mst.storyMainEpisode.ContainsKey(episodeId))
                {
                    message.Add(Cache.mst.storyMainEpisode[episodeId].releaseMessage);

                    AppAnalysis.ReleasedEpisodeMain(Cache.mst.storyMainEpisode[episodeId]);
                }
            }
        }

        if (notice["released_episode"].ContainsKey("chara_episode_ids") && notice["released_episode"]["chara_episode_ids"].isArray)
        {
            foreach (AppData e in notice["released_episode"]["chara_episode_ids"])
            {
                var episodeId = (int)e;
                if (Cache.mst.storyCharaEpisode.ContainsKey(episodeId))
                {
                    message.Add(Cache.mst.storyCharaEpisode[episodeId].releaseMessage);

                    AppAnalysis.ReleasedEpisodeChara(Cache.mst.storyCharaEpisode[episodeId]);
                }
            }
        }

        if (notice["released_episode"].ContainsKey("event_episode_ids") && notice["released_episode"]["event_episode_ids"].isArray)
        {
            foreach (AppData e in notice["released_episode"]["event_episode_ids"])
            {
                var episodeId = (int)e;
                if (Cache.mst.storyEventEpisode.ContainsKey(episodeId))
                {
                    message.Add(Cache.mst.storyEventEpisode[episodeId].releaseMessage);

                    AppAnalysis.ReleasedEpisodeEvent(Cache.mst.storyEventEpisode[episodeId]);
                }
            }
        }


        // With no known episode released, no modal is queued.
        if (message.Count.Equals(0))
        {
            return;
        }

        var modalOpt = new ModalDisplayOption("Prefabs/Modal/Common/OneBtnModal", isSystemModal);
        modalOpt.option["title"] = "ストーリー解放";
        // Messages are joined one per line, e.g. "A" and "B" give "A\nB", and the modal is queued
        // with the normal notices.
        modalOpt.option["message"] = string.Join("\n", message.ToArray());
        modalOpt.action[BTN_TYPE.CANCEL] = new ModalBtnOption("閉じる", DEFINE_APP.SE_ID.CANCEL, this.OnNextModal, true);

        this.modalOptNormal.AddLast(modalOpt);
    }
    #endregion
}
