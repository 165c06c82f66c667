/*
 * Shows a story episode unlock entry. After the base Init it keeps the episode, shows the read
 * marker only for cleared episodes, and replaces the base description with the episode's own
 * description.
 */
using System;
using UnityEngine;
public class UnlockInfoEpisodeDataView : UnlockInfoDataView
{
    [SerializeField]
    private GameObject objReaded;

    public UserStoryEpisodeBaseData userEpisode { get; private set; }

    public void InitStory(UserStoryEpisodeBaseData userStoryEpisodeData, Action<BaseDataView> callbackOnTapOpen, 
        bool isShowBadge = true, Action<BaseDataView> callbackOnTapUnlock = null)
    {
        this.Init(userStoryEpisodeData, callbackOnTapOpen, isShowBadge, callbackOnTapUnlock);

        this.userEpisode = userStoryEpisodeData;

        bool isCleard = userStoryEpisodeData.status == DEFINE_APP.EPISODE.READ_STATUS.CLEARD;
        UtilComponent.SetActive(this.objReaded, isCleard);

        UtilComponent.SetLabel(this.txtDescription, userStoryEpisodeData.description);

    }

}
