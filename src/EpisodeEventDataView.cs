using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Event banner on top of the event episode list: the event's image and title, its read status,
/// and an optional tap callback.
/// </summary>
public class EpisodeEventDataView : BaseDataView
{
    [SerializeField] GameImageView imgEvent;
    [SerializeField] Text lblTitle;
    [SerializeField] ButtonComponent btnSelect;
    [SerializeField] GameObject objNew;
    [SerializeField] GameObject objLock;
    [SerializeField] DoTweenGroup appearGroup;

    public int eventId { get; private set; }

    public DEFINE_APP.EPISODE.READ_STATUS status { get; private set; }

    /// <summary>The new mark shows for UNREAD and the lock for NOT_OPEN; without a callback the
    /// banner does not react to taps.</summary>
    public void Init(int eventId, Action<BaseDataView> callbackOnTap, DEFINE_APP.EPISODE.READ_STATUS status)
    {
        this.eventId = eventId;
        this.status = status;
        UtilComponent.SetLabel(lblTitle, Cache.mst.eventData[eventId].title);
        if (imgEvent != null)
        {
            imgEvent.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.EPISODE_EVENT, eventId);
        }
        UtilComponent.SetActive(objNew, status == DEFINE_APP.EPISODE.READ_STATUS.UNREAD);
        UtilComponent.SetActive(objLock, status == DEFINE_APP.EPISODE.READ_STATUS.NOT_OPEN);
        if (btnSelect != null)
        {
            btnSelect.enabled = callbackOnTap != null;
            if (callbackOnTap != null) InitBtn(btnSelect, callbackOnTap);
        }
    }

    /// <summary>Plays the banner's appear tweens.</summary>
    public void ShowInOut()
    {
        if (appearGroup != null) appearGroup.SetActive(true);
    }

    /// <summary>Plays the banner's disappear tweens.</summary>
    public void HideOut()
    {
        if (appearGroup != null) appearGroup.SetActive(false);
    }
}
