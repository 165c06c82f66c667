/*
 * Carries a story entry and an optional open-click callback into an episode-open modal. The
 * callback has a public setter, so it can be replaced after construction.
 */
using System;

public class EpisodeOpenModalDisplayOption : ModalDisplayOption
{
	public EpisodeOpenModalDisplayOption(string prefabPath, IMstStoryData storyData, Action<IMstStoryData> onClickedOpen = null) : base (prefabPath)
	{
		this.storyData = storyData;
		this.onClickedOpen = onClickedOpen;
	}

	public IMstStoryData storyData {
		get;
		private set;
	}

	public Action<IMstStoryData> onClickedOpen {
		get;
		set;
	}
}
