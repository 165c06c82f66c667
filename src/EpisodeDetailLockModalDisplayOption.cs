/*
 * Carries a story entry and an optional open-click callback into a locked-episode detail modal at
 * the given prefab path.
 */
using System;

public class EpisodeDetailLockModalDisplayOption : ModalDisplayOption
{
    public EpisodeDetailLockModalDisplayOption(string prefabPath, IMstStoryData storyData, Action<IMstStoryData> onClickOpen = null) : base(prefabPath)
    {
        this.storyData = storyData;
        this.OnClickOpen = onClickOpen;
    }

    public IMstStoryData storyData { get; private set; }
    public Action<IMstStoryData> OnClickOpen { get; private set; }
}
