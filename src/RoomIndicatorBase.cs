/*
 * Base for room indicators: Prepare stores the context and the type the manager filters by,
 * SetActive toggles only on a real change, and the virtual hooks do nothing unless overridden.
 */
using System;
using UnityEngine;

public class RoomIndicatorBase : PrefabBehaviour
{
    public DEFINE_APP.ROOM.INDICATOR type { get; private set; }
    
    protected RoomContext context;

    public void Prepare(RoomContext context, DEFINE_APP.ROOM.INDICATOR indicatorType)
    {
        this.context = context;
        type = indicatorType;
    }

    public void SetActive(bool isActive)
    {
        if(gameObject.activeSelf != isActive)
            UtilComponent.SetActive(this.gameObject, isActive);
    }

    public virtual void Appear(Action onAppeared = null) { }
    public virtual void Hide(Action onHidden = null) { }

    public virtual void OnDelete() { }
}
