/*
 * Carries a story entry and the read-click callback, which receives that entry, into an episode
 * detail modal.
 */
using System;

public class EpisodeDetailModalDisplayOption : ModalDisplayOption
{
	public EpisodeDetailModalDisplayOption(string prefabPath, IMstStoryData storyData, Action<IMstStoryData> onClickedRead) : base (prefabPath)
	{
		this.onClickedRead = onClickedRead;
		this.storyData = storyData;
	}

	public IMstStoryData storyData {
		get;
		private set;
	}

	public Action<IMstStoryData> onClickedRead {
		get;
		private set;
	}
}
