/*
 * Fills a furniture item's overlay sprite renderers from the item's cached room assets and shows
 * at most one of them at a time, matching the item's facing. OnLoaded picks sprite keys by the
 * item's direction type, assigns whatever sprites were found and hides every overlay.
 * OnSetDrawOrder gives all overlays one shared sorting order, and OnActionEnded hides them again.
 * SetDisplay is the only call that makes an overlay visible, either at once or with a fade.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class RoomFurnitureOverlayComponent : RoomFurnitureComponentBase
{
	[SerializeField] List<SpriteRenderer> overlayList;


	// ================================================================================
	// 抽象関数
	// ----------------------------------------------------------------------------
	public RoomFurnitureOverlayComponent ()
	{
	}
	/// <summary>
	/// All overlays share a single sorting slot, so this component reserves one order from the
	/// item's range.
	/// </summary>
	public override int drawOrderRange
	{
		get
		{
			return 1;
		}
	}
	public override void OnLoaded ()
	{
		UserRoomItemData userRoomItemData = self.itemData;
		string path = userRoomItemData.room_item_id.ToString();
		// Grouped items look up their overlay sprites by sub-item id, while the asset bundle
		// itself is still found under room_item_id.
		string frontKey = userRoomItemData.isGrouped ? userRoomItemData.subItemId.ToString() : userRoomItemData.room_item_id.ToString();
		RoomAssets assets = RoomResourcesCache.instance.Get<RoomAssets>(path, "reference");
		RoomAssets.SpriteData[] spriteData = new RoomAssets.SpriteData[overlayList.Count];

		// The slot order is front-left, front-right, back-right, back-left. Any other direction
		// type leaves every entry null, so no sprite gets assigned.
		switch (self.itemData.mstItem.directionType)
		{
		case DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT:
			spriteData [0] = assets.GetSpriteData ("lf_" + frontKey + "_overlay");
			spriteData [1] = assets.GetSpriteData ("rf_" + frontKey + "_overlay");
			break;

		case DEFINE_APP.ROOM.DIRECTION_TYPE.ROTATE:
			spriteData [0] = assets.GetSpriteData ("lf_" + frontKey + "_overlay");
			spriteData [1] = assets.GetSpriteData ("rf_" + frontKey + "_overlay");
			spriteData [2] = assets.GetSpriteData ("rb_" + frontKey + "_overlay");
			spriteData [3] = assets.GetSpriteData ("lb_" + frontKey + "_overlay");
			break;
		}

		for (int i = 0; i < overlayList.Count; i++)
		{
			// A missing sprite keeps the renderer's current sprite. The renderer is still hidden
			// below.
			if (overlayList[i] != null && spriteData[i] != null)
			{
				overlayList[i].sprite = spriteData [i].sprite;
			}
			UtilComponent.SetActive (overlayList[i].gameObject, false);
		}
	}
	public override void OnSetDrawOrder (int baseOrder)
	{
		for (int i = 0; i < overlayList.Count; i++)
		{
			overlayList[i].sortingOrder = baseOrder;
		}
	}
	public override void OnActionEnded ()
	{
		for (int i = 0; i < overlayList.Count; i++)
		{
			UtilComponent.SetActive (overlayList[i].gameObject, false);
		}
	}


	// ================================================================================
	// 個別関数
	// ----------------------------------------------------------------------------
	public void SetDisplay (bool isActive, float duration)
	{
		SpriteRenderer target = null;
		int idx = 0;
		// The index resolves to -1 when neither direction type matches. The range check below then
		// leaves target null and the method returns.
		switch (self.itemData.mstItem.directionType)
		{
		case DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT:
			// An INVERT item has only two faces, so any direction other than left-front maps to
			// slot 1.
			idx = self.direction == (int)RoomFurnitureBase.DIRECTION.LEFT_FRONT ? 0 : 1;
			break;
		case DEFINE_APP.ROOM.DIRECTION_TYPE.ROTATE:
			idx = (int)self.direction;
			break;
		}
		if (idx >= 0 && idx < overlayList.Count)
		{
			target = overlayList [idx];
		}
		if (target == null)
		{
			return;
		}
		var tempColor = target.color;

		// A zero or negative duration applies the change at once. Alpha is reset to full so that a
		// later fade starts from a known value.
		if (duration <= 0.0f)
		{
			target.DOKill ();
			tempColor.a = 1.0f;
			target.color = tempColor;
			UtilComponent.SetActive (target.gameObject, isActive);
			return;
		}

		// Killing the running tween without completing it stops an earlier fade-out's OnComplete
		// from hiding the renderer after this call.
		target.DOKill ();

		if (isActive)
		{
			UtilComponent.SetActive (target.gameObject, true);
			// A fade-in starts from alpha 0, so it always runs the whole way from transparent to
			// opaque over the duration.
			tempColor.a = 0.0f;
			target.color = tempColor;

			target.DOFade (1.0f, duration);
		}
		else
		{
			tempColor.a = 1.0f;
			target.color = tempColor;

			// The renderer is only deactivated once the fade-out has finished, so it stays visible
			// while it fades.
			target.DOFade (0.0f, duration).OnComplete (() =>
			{
				UtilComponent.SetActive (target.gameObject, false);
			});
		}
	}
}
