using System;
using System.Collections.Generic;

/// <summary>
/// Display option for the player rank-up modal, built either from a server response or from a list
/// of main episode ids alone.
/// </summary>
public class UserRankUpModalDisplayOption : ModalDisplayOption
{
	public UserRankUpModalDisplayOption (AppData data, Action<ModalDisplayOption> callback, bool isSystemModal) : base ("Prefabs/Modal/Common/UserRankUpModal", isSystemModal)
	{
        // before_rank is read here but after_rank is read in SetNotice; both keys must be in the
        // data or the casts throw.
        this.beforeRank = (int) data["before_rank"];
		this.mainEpisodeIds = new List<int> ();
		this.callback = callback;
        SetNotice(data);
    }

    /// <summary>
    /// This overload leaves both ranks at 0 and does not call SetNotice.
    /// </summary>
    public UserRankUpModalDisplayOption(List<int> mainEpisodeIds, Action<ModalDisplayOption> callback, bool isSystemModal) : base("Prefabs/Modal/Common/UserRankUpModal", isSystemModal)
    {
        this.mainEpisodeIds = mainEpisodeIds;
        this.callback = callback;
    }

    /// <summary>
    /// ユーザーの前のランク
    /// </summary>
    /// <value>The before.</value>
    public int beforeRank {
		get;
		private set;
	}

	/// <summary>
	/// ユーザーの今のランク
	/// </summary>
	public int afterRank {
		get;
		private set;
	}

	/// <summary>
	/// ユーザーが開放したすべてのストーリーメッセージ
	/// </summary>
	public string notice {
		get;
		private set;
	}

	/// <summary>
	/// Gets a value indicating whether this instance is episode.
	/// </summary>
	/// <value><c>true</c> if this instance is episode; otherwise, <c>false</c>.</value>
	public bool isEpisode {
		get;
		private set;
	}

	/// <summary>
	/// Gets a value indicating whether this instance is rank up.
	/// </summary>
	public bool isRankUp {
		get;
		private set;
	}

	/// <summary>
	/// Gets the main episode identifier. STORYで放送する一話のID
	/// </summary>
	/// <value>The main episode identifier.</value>
	public List<int> mainEpisodeIds {
		get;
		private set;
	}

	public Action<ModalDisplayOption> callback {
		get;
		private set;
	}

    public string releasedEpisodeMessage
    {
        get
        {
            List<string> resultMessageList = new List<string>();
            for (int i = 0; i < mainEpisodeIds.Count; i++)
            {
                // Every id must exist in storyMainEpisode; SetNotice filters for this, but ids
                // given to the list constructor are not checked.
                resultMessageList.Add(Cache.mst.storyMainEpisode[mainEpisodeIds[i]].releaseMessage);
            }
            // These three lines are always added, so the message is never empty even when no
            // episodes unlock.
            resultMessageList.Add("スタミナが回復しました！");
            resultMessageList.Add("デイリー売上がアップしました！");
            resultMessageList.Add("注文売上がアップしました！");

            return string.Join("\n", resultMessageList.ToArray());
        }
    }

    public void SetNotice(AppData data)
    {
        this.afterRank = (int)data["after_rank"];
        this.notice = string.Empty;

        if (data.ContainsKey("main_episode_ids"))
        {
            foreach (AppData mainEpisodeData in data["main_episode_ids"])
            {
                int mainEpisodeId = (int)mainEpisodeData;
                if (Cache.mst.storyMainEpisode.ContainsKey(mainEpisodeId))
                {
                    // Ids missing from master data are skipped, so the list can be shorter than
                    // the server's list.
                    this.mainEpisodeIds.Add(mainEpisodeId);

                }
            }
        }
    }
}
