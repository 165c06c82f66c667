/*
 * Shows the episodes of one main-story chapter below a chapter header. During the tutorial, prep
 * first sends a request and finishes only when it succeeds; otherwise prep finishes at once.
 * Instantiate rebuilds the header and the list from the part and chapter ids in the display
 * option. A tutorial command can mark and center one episode.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryMainEpisodeListPanelController : EpisodeListPanelBaseController
{
    [SerializeField] Transform chapterViewParent;

    EpisodeChapterDataView chapterDataView;

    protected override void ViewActionPrep()
    {
        if (Cache.user.param.isTutorial)
        {
            TopIndexApi();
            return;
        }

        ViewPreped();
    }

    void TopIndexApi()
    {
        IDictionary<object, object> postData;

        postData = new Dictionary<object, object>() { };

        ApiAccess apiData = new ApiAccess(
            "util/blank",
            postData,
            TopIndexApiSuccess
        );

        // The request names the user_chara and user_story_main_episode tables, and prep completes
        // only in its success callback.
        apiData.SetUserTableData("user_chara");
        apiData.SetUserTableData("user_story_main_episode");

        AppMgrs.access.AccessSet(apiData);
    }

    void TopIndexApiSuccess(Access access, AppData resultData)
    {
        ViewPreped();
    }

    protected override void ViewActionInstantiate()
    {
        StoryMainEpisodeListPanelDisplayOption option =
            GetOption<StoryMainEpisodeListPanelDisplayOption>();

        UtilComponent.DestroyChildren(chapterViewParent);
        chapterDataView = PrefabBehaviour.Load<EpisodeChapterDataView>("Prefabs/Parts/Episode/EpisodeChapterDataView", chapterViewParent);
        chapterDataView.InitNoStatus(option.chapterId);
        chapterDataView.Show();
        List<UserStoryMainEpisodeData> userStoryMainEpisodeDatas = new List<UserStoryMainEpisodeData>();
        Cache.user.CreateMainEpisodeList(option.partId, option.chapterId, ref userStoryMainEpisodeDatas);
        CreateList(userStoryMainEpisodeDatas.ToArray(), false);
        base.ViewActionInstantiate();
    }

    protected override void ViewActionWillAppear()
    {
        base.ViewActionWillAppear();
    }

    protected override void ViewActionWillDisappear()
    {
        base.ViewActionWillDisappear();
    }

    public override void CallTutorialAction(MstFrontTutorialActionData tutorialAction)
    {
        switch( tutorialAction.command )
        {
        case "select_story":
            // Unboxing with this cast needs the parameter to be a boxed int.
            int episodeId = (int)tutorialAction.parameter["main_episode_id"];
            UnlockInfoEpisodeDataView[] views = prentEpisodeList.GetComponentsInChildren<UnlockInfoEpisodeDataView>();
            var i = 0;
            // Marks only the view whose main episode id matches and records its position. For
            // example, with three views and the match second, centerIndex becomes 1 and maxIndex
            // 3. With no match, centerIndex keeps its earlier value.
            for( int j = 0; j < views.Length; ++j )
            {
                var episode = views[j].userEpisode as UserStoryMainEpisodeData;
                var isTarget = episode.mainEpisodeId == episodeId;
                views[j].SetTutorial( isTarget );
                if( isTarget ) centerIndex = i;
                ++i;
            }
            maxIndex = i;
            SetCenter( centerIndex );
            break;
        }
        // The base handler still runs for every command, including select_story.
        base.CallTutorialAction(tutorialAction);
    }
}
