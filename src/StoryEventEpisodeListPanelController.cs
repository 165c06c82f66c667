/*
 * Shows one event's episodes below a header view for that event. Prep looks the event up in master
 * data by the id in the display option. Instantiate replaces the header view and builds the list,
 * and the header is animated together with the panel. Opening an episode goes through a modal,
 * then a server request, then a rebuilt list and a read of that episode.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryEventEpisodeListPanelController : EpisodeListPanelBaseController
{
    [SerializeField] Transform eventViewParent;
    [SerializeField] EpisodeKeyDataView keyView;

    StoryEventEpisodeListPanelDispayOption displayOption;
    MstEventData mstEventData;

    int eventEpisodeId;

    EpisodeEventDataView dataView;
    protected override void ViewActionPrep()
    {
        displayOption = GetOption<StoryEventEpisodeListPanelDispayOption>();
        // Later steps read the event id and close date from this record.
        mstEventData = Cache.mst.eventData[displayOption.eventId];

        ViewPreped();
    }

    protected override void ViewActionInstantiate()
    {
        // Clearing the parent first keeps a single header view when the panel is instantiated
        // again.
        UtilComponent.DestroyChildren(eventViewParent);
        dataView = PrefabBehaviour.Load<EpisodeEventDataView>("Prefabs/Parts/Episode/EpisodeEventDataView", eventViewParent);
        dataView.Init(mstEventData.eventId, null, DEFINE_APP.EPISODE.READ_STATUS.READED);
        dataView.Show();

        CreateListEvent();
        base.ViewActionInstantiate();
    }

    protected override void ViewActionWillAppear()
    {
        dataView.ShowInOut();
        base.ViewActionWillAppear();
    }

    protected override void ViewActionWillDisappear()
    {
        dataView.HideOut();
        base.ViewActionWillDisappear();
    }

    void CreateListEvent()
    {
        keyView.Init();

        // The key view is shown only once the event's close date has passed.
        UtilComponent.SetActive(keyView, AppDateTime.IsPast(mstEventData.closeDate));
        List<UserStoryEventEpisodeData> userStoryEventEpisodeDatas = new List<UserStoryEventEpisodeData>();
        Cache.user.CreateEventEpisodeList(displayOption.eventId, ref userStoryEventEpisodeDatas);
        CreateList(userStoryEventEpisodeDatas.ToArray(), false);
    }

    public override void OnSelectedUnlockEpisode(BaseDataView dataView)
    {
        if (IsProcess()) return;
    }

    public void OnClickedOpen(IMstStoryData storyData)
    {
        // OnClickedItemOpen is the callback handed to the modal, and it is what sends the open
        // request.
        AppMgrs.scene.ShowModal(new EpisodeOpenModalDisplayOption(
                              "Prefabs/Modal/Episode/EpisodeOpenModal",
                              storyData,
                              OnClickedItemOpen));
    }

    public void OnClickedItemOpen(IMstStoryData storyData)
    {
        EpisodeOpenApi(storyData);
    }

    void EpisodeOpenApi(IMstStoryData storyData)
    {
        IDictionary<object, object> postData;

        postData = new Dictionary<object, object>() {
            {"event_episode_id" , storyData.episodeId}, };

        ApiAccess apiData = new ApiAccess(
            "episode/event/open/index",
            postData,
            (ServerAccess serverAccess, AppData resultData) =>
            {
                // Rebuilds the list so the opened episode's new state shows, then reads that
                // episode through the base class.
                CreateListEvent();
                OnClickedRead(storyData);
            }
        );

        AppMgrs.access.AccessSet(apiData);
    }
}
