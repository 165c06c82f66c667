/*
 * Creates, tracks and destroys room indicators under this object. Create loads the prefab named
 * for a type, prepares it and keeps it hidden in the list. Delete runs the indicator's OnDelete
 * hook and destroys it. SetActive with a type shows that type's indicators and hides the rest.
 * Prepare first deletes any indicators left from before.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomIndicatorManager : ContentsBehaviour
{
    private RoomContext context;
    private List<RoomIndicatorBase> indicatorList;

    public void Prepare(RoomContext context)
    {
        this.context = context;
        if(indicatorList != null)
        {
            // The loop walks backwards because Delete removes entries from the list being
            // iterated.
            for(int i = indicatorList.Count - 1; i >= 0; i--)
            {
                Delete(indicatorList[i]);
            }
        }

        indicatorList = new List<RoomIndicatorBase>();
    }

    public T Create<T>(DEFINE_APP.ROOM.INDICATOR indicatorType) where T : RoomIndicatorBase
    {
        var itemName = DEFINE_PREFAB.PARTS.ROOM.INDICATOR_NAME_HASH[indicatorType];
		
        // A type mapped to a null or empty prefab name produces no indicator.
        if (string.IsNullOrEmpty(itemName))
            return null;

        var item = PrefabBehaviour.Load<T>(itemName, this.transform, true);
		if(item != null)
		{
            item.Show();
            item.Prepare(context, indicatorType);
            indicatorList.Add(item);
			// Show runs before Prepare and the new item then ends hidden, so callers have to
			// activate it themselves.
			item.SetActive(false);
		}
        return item;
    }

    public void Delete(RoomIndicatorBase indicator)
    {
        // Indicators not held in the list are ignored, and removal from the list happens before
        // the object is destroyed.
        if(indicatorList.Contains(indicator))
        {
            indicator.OnDelete();
            var obj = indicator.gameObject;
            indicatorList.Remove(indicator);
            UtilComponent.DestroyObj(obj);
        }
    }

    /// <summary>
    /// マネージャーのオブジェクトをアクティブ化
    /// </summary>
    public void SetActive(bool isActive)
    {
        if(this.gameObject.activeSelf != isActive)
            this.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// マネージャーが管理するインディケータの所属を変更する
    /// </summary>
    /// <param name="isActive"></param>
    /// <param name="indicatorType"></param>
    public void SetActive(bool isActive, DEFINE_APP.ROOM.INDICATOR indicatorType)
    {
        // Exactly the indicators of the given type end up active, and every other indicator is
        // hidden.
        for(int i = 0; i < indicatorList.Count; i++)
        {
            indicatorList[i].SetActive(indicatorList[i].type == indicatorType);
        }
    }
}
