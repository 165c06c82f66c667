/*
 * Builds both lists when the panel is instantiated. It clears each parent, then loads one view per
 * chapter and one per event from the master cache, each named by its ID. Selecting a view pushes
 * the matching episode list panel. Prep reports ready at once, with no loading step.
 */
using UnityEngine;

/// <summary>
/// Story top (EPISODE_TOP): the main story's chapters and the events. A chapter opens its episode
/// list, an event its event episode list.
/// </summary>
public class StoryTopPanelController : PanelController
{
	[SerializeField] Transform chapterParent;
	[SerializeField] Transform eventParent;

	protected override void ViewActionPrep()
	{
		ViewPreped();
	}

	protected override void ViewActionInstantiate()
	{
		UtilComponent.DestroyChildren(chapterParent);
		foreach (MstStoryMainChapterData chapter in Cache.mst.storyMainChapter.Values)
		{
			// Views are created in the order the master dictionary enumerates its values; nothing
			// here sorts them.
			var view = PrefabBehaviour.Load<EpisodeChapterDataView>(DEFINE_PREFAB.PARTS.EPISODE.EPISODE_CHAPTER_DATA_VIEW, chapterParent, true, chapter.chapterId.ToString());
			view.Init(chapter.chapterId, OnSelectedChapter);
			view.Show();
		}
		UtilComponent.DestroyChildren(eventParent);
		foreach (MstEventData mstEvent in Cache.mst.eventData.Values)
		{
			var view = PrefabBehaviour.Load<EpisodeEventDataView>(DEFINE_PREFAB.PARTS.EPISODE.EPISODE_EVENT_DATA_VIEW, eventParent, true, mstEvent.eventId.ToString());
			// Every event view is given READED as its read status; no per-event status is looked
			// up.
			view.Init(mstEvent.eventId, OnSelectedEvent, DEFINE_APP.EPISODE.READ_STATUS.READED);
			view.Show();
		}
		base.ViewActionInstantiate();
	}

	void OnSelectedChapter(BaseDataView dataView)
	{
		// The chapter row is fetched again by the view's chapterId to get its partId, which the
		// episode list option also needs.
		MstStoryMainChapterData chapter = Cache.mst.storyMainChapter[(dataView as EpisodeChapterDataView).chapterId];
		NextPanel(new StoryMainEpisodeListPanelDisplayOption(chapter.partId, chapter.chapterId));
	}

	void OnSelectedEvent(BaseDataView dataView)
	{
		NextPanel(new StoryEventEpisodeListPanelDispayOption((dataView as EpisodeEventDataView).eventId));
	}
}
