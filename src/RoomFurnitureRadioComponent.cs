/*
 * Gives the room radio furniture its owner-only "radio" menu entry, the colour-picking modal
 * behind it, and a pooled balloon badge. OnPrepare finds the colour layer among the item's other
 * components. OnLoaded tints that layer with the saved radio colour and, when the radio badge is
 * pending, attaches a clickable badge. The modal reports colour changes and its closing back
 * through callbacks, and the badge goes back to the shared pool either on close or on delete.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;


public class RoomFurnitureRadioComponent : RoomFurnitureComponentBase
{
	private RoomFurnitureColorLayerComponent colorLayer;
	private RoomBalloonIndicator badgeIndicator;


	// ================================================================================
	// 抽象関数
	// ----------------------------------------------------------------------------
	private bool OnOpenRadio ()
	{
		// The item is deselected before the modal opens. Returning true reports the menu action as
		// handled.
		self.OnDeselect ();
		AppMgrs.scene.ShowModal (new RoomRadioModalDisplayOption (OnChangeRadioColor, OnCloseRadio));

		return true;
	}
	private void OnChangeRadioColor (Color color)
	{
		// The colour is written to the room history first, so it is kept even when the colour
		// layer is disabled and cannot show it.
		context.history.SetRadioColor (color);
		if (RoomUtility.IsEnabled (colorLayer))
		{
			colorLayer.SetColor (color);
		}
	}
	private void OnCloseRadio ()
	{
		// The badge stays up while the radio badge flag is still set. It is returned to the pool
		// and dropped only once the flag has cleared.
		if (badgeIndicator != null && !AppMgrs.badge.IsBadgeRoomRadio (-1L))
		{
			badgeIndicator.SetActive (false);
			context.balloonIndicatorPool.Restore (badgeIndicator);
			badgeIndicator = null;
		}
		AppMgrs.scene.footerCtrl.UpdateFooterButtonBadge ();
	}

	public override void OnPrepare ()
	{
		for (int i = 0; i < self.components.Count; i++)
		{
			// Only the first colour layer found is used.
			if (self.components[i] is RoomFurnitureColorLayerComponent)
			{
				colorLayer = self.components[i] as RoomFurnitureColorLayerComponent;
				break;
			}
		}
	}
	public override void OnLoaded ()
	{
		if (RoomUtility.IsEnabled (colorLayer))
		{
			colorLayer.SetColor (Cache.user.room.status.radioColor);
		}

		// The null check stops a repeated OnLoaded from taking a second indicator from the pool.
		if (context.isOwner && AppMgrs.badge.IsBadgeRoomRadio (-1L) && badgeIndicator == null)
		{
			badgeIndicator = context.balloonIndicatorPool.Get();
			badgeIndicator.Set(self, self.displayHeight, DEFINE_APP.ROOM.BALLOON_TYPE.NOTE, DEFINE_APP.ROOM.BALLOON_FORM_TYPE.CIRCLE);
			badgeIndicator.inputModule.onClick += (PointerEventData eventData) => 
			{
				AppMgrs.audio.PlaySe (DEFINE_APP.SE_CUE_NAME[DEFINE_APP.SE_ID.DONE], null, Cache.CACHE_TYPE.PANEL);
				OnOpenRadio ();
			};
		}
	}
	public override List<RoomContentMenuItem> OnGetSelectMenuItems (List<RoomContentMenuItem> menuItems)
	{
		if (context.isOwner)
		{
			// The number 60 is the sort priority passed with the item, after the base menu's 10–40
			// entries.
			menuItems.Add (new RoomContentMenuItem (DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.RADIO, 60, OnOpenRadio));
		}

		return menuItems;
	}
	public override void OnDelete ()
	{
		if (badgeIndicator != null)
		{
			badgeIndicator.SetActive(false);
			context.balloonIndicatorPool.Restore(badgeIndicator);
			badgeIndicator = null;
		}
	}
}
