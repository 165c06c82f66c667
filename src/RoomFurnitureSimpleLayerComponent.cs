/*
 * Loads numbered free-layer sprites onto a furniture item's extra renderers and keeps them hidden,
 * except while some other code turns them on. Renderer i takes the sprite "free_layer_(i+1)" and
 * sorts one step above renderer i−1.
 */
using UnityEngine;
using System.Collections.Generic;


public class RoomFurnitureSimpleLayerComponent : RoomFurnitureComponentBase
{
	[SerializeField] List<SpriteRenderer> freeLayerList;


	// ================================================================================
	// 抽象関数
	// ----------------------------------------------------------------------------
	public RoomFurnitureSimpleLayerComponent ()
	{
	}
	public override int drawOrderRange
	{
		get
		{
			// Three orders are reserved, one for each stacked layer. This assumes freeLayerList
			// holds at most three renderers, or the extra ones overlap the next item's orders.
			return 3;
		}
	}
	public override void OnLoaded ()
	{
		UserRoomItemData userRoomItemData = self.itemData;
		string path = userRoomItemData.room_item_id.ToString ();

		for (int i = 0; i < this.freeLayerList.Count; i++)
		{
			this.freeLayerList [i].sprite = RoomResourcesCache.instance.GetSprite (path, "free_layer_" + (i + 1));
			UtilComponent.SetActive (this.freeLayerList[i].gameObject, false);
		}
	}
	public override void OnSetDrawOrder (int baseOrder)
	{
		for (int i = 0; i < freeLayerList.Count; i++)
		{
			// With baseOrder 100, the layers sort at 100, 101 and 102.
			freeLayerList[i].sortingOrder = baseOrder + i;
		}
	}
	public override void OnActionEnded ()
	{
		for (int i = 0; i < freeLayerList.Count; i++)
		{
			UtilComponent.SetActive (freeLayerList[i].gameObject, false);
		}
	}
}
