using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared part of the episode list panels (main, character, event): one UnlockInfoEpisodeDataView per
/// user episode under prentEpisodeList. Tapping an open episode reads it in the adventure viewer; a
/// locked one goes to OnSelectedUnlockEpisode.
/// </summary>
public abstract class EpisodeListPanelBaseController : PanelController
{
    /// <summary>Parent of the episode entries.</summary>
    [SerializeField] protected Transform prentEpisodeList;

    /// <summary>Scroll view holding the list; SetCenter moves it.</summary>
    [SerializeField] ScrollRect listScrollRect;

    /// <summary>Entry the list is centred on: the first unread one after CreateList.</summary>
    protected int centerIndex;

    /// <summary>Number of entries in the list.</summary>
    protected int maxIndex;

    /// <summary>
    /// Rebuilds the list. With isScroll the list moves to the first unread episode; otherwise it
    /// stays at the top.
    /// </summary>
    protected void CreateList(UserStoryEpisodeBaseData[] userEpisodes, bool isScroll)
    {
        UtilComponent.DestroyChildren(prentEpisodeList);
        centerIndex = 0;
        maxIndex = userEpisodes.Length;
        bool isUnreadFound = false;
        for (int i = 0; i < userEpisodes.Length; i++)
        {
            var view = PrefabBehaviour.Load<UnlockInfoEpisodeDataView>(DEFINE_PREFAB.PARTS.COMMON.UNLOCK_INFO_EPISODE_DATA_VIEW, prentEpisodeList, true, string.Format("{0}", i));
            view.InitStory(userEpisodes[i], OnSelectedEpisode, true, OnSelectedUnlockEpisode);
            view.Show();
            if (!isUnreadFound && userEpisodes[i].status == DEFINE_APP.EPISODE.READ_STATUS.UNREAD)
            {
                isUnreadFound = true;
                centerIndex = i;
            }
        }
        SetCenter(isScroll ? centerIndex : 0);
    }

    /// <summary>Scrolls the list so the entry at index is in view (0 is the top).</summary>
    protected void SetCenter(int index)
    {
        centerIndex = index;
        if (listScrollRect == null)
        {
            return;
        }
        listScrollRect.verticalNormalizedPosition = maxIndex <= 1 ? 1f : 1f - Mathf.Clamp01((float)index / (maxIndex - 1));
    }

    void OnSelectedEpisode(BaseDataView dataView)
    {
        if (IsProcess()) return;
        var view = dataView as UnlockInfoEpisodeDataView;
        OnClickedRead(view.userEpisode.mstUnlock as IMstStoryData);
    }

    /// <summary>A locked episode was tapped: shows its unlock condition.</summary>
    public virtual void OnSelectedUnlockEpisode(BaseDataView dataView)
    {
        if (IsProcess()) return;
        var view = dataView as UnlockInfoEpisodeDataView;
        AppMgrs.scene.ShowModal(new UnlockInfoLockModalDisplayOption(
            "Prefabs/Modal/Common/UnlockInfoLockModal", view.userEpisode.mstUnlock));
    }

    /// <summary>Opens the episode in the adventure viewer; the viewer returns to this list.</summary>
    public void OnClickedRead(IMstStoryData storyData)
    {
        AppMgrs.scene.Next(new AdventurePageDsiplayOption(),
            new AdventurePanelDisplayOption(storyData, ToState(storyData.episodeType)));
    }

    static DEFINE_APP.EPISODE.STATE ToState(DEFINE_APP.EPISODE.TYPE type)
    {
        switch (type)
        {
        case DEFINE_APP.EPISODE.TYPE.CHARACTER: return DEFINE_APP.EPISODE.STATE.EPISODE_CHARACTER;
        case DEFINE_APP.EPISODE.TYPE.EVENT: return DEFINE_APP.EPISODE.STATE.EPISODE_EVENT;
        default: return DEFINE_APP.EPISODE.STATE.EPISODE_MAIN;
        }
    }
}
