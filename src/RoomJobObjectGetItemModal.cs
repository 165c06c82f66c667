/*
 * Shows a popup for an item received from a job object and runs a callback once the popup has
 * closed. The display option carries the item, a quantity (taken from the item or given
 * explicitly) and the end callback. The modal reads these in ViewActionWillAppear and starts the
 * popup animation. The advance button is enabled 0.1 s later, and a tap on it starts the closing
 * animation. OnAnimClosed runs the callback and hides the modal.
 */
using System;
using System.Collections;
using UnityEngine;

public class RoomJobObjectGetItemModalDisplayOption : ModalDisplayOption
{
		public ItemInfo itemInfo
		{
			get;
			private set;
		}
		public int itemQty
		{
			get;
			private set;
		}
		public Action onEndedEffect
		{
			get;
			private set;
		}
		/// <summary>
		/// The quantity is copied from itemInfo.itemQty, so itemInfo must not be null.
		/// </summary>
		public RoomJobObjectGetItemModalDisplayOption(ItemInfo itemInfo, Action onEndedEffect) : base("Prefabs/Modal/Room/RoomJobObjectGetItemModal")
		{
			this.itemInfo = itemInfo;
			this.itemQty = this.itemInfo.itemQty;
			this.onEndedEffect = onEndedEffect;
		}
		public RoomJobObjectGetItemModalDisplayOption(ItemInfo itemInfo, int itemQty, Action onEndedEffect) : base("Prefabs/Modal/Room/RoomJobObjectGetItemModal")
		{
			this.itemInfo = itemInfo;
			this.itemQty = itemQty;
			this.onEndedEffect = onEndedEffect;
		}
}
public class RoomJobObjectGetItemModal : ModalController
{
		[SerializeField]
		private Animator popupAnimator;
		[SerializeField]
		private ItemInfoView popupItemInfoView;
		[SerializeField]
		private ButtonComponent btnAdvance;
		[SerializeField]
		private GameObject objTapScreenItem;
		private ItemInfo itemInfo;
		private int itemQty;
		private Action onEndedEffect;
		protected override void ViewActionWillAppear()
		{
			if (this.btnAdvance != null)
			{
				this.btnAdvance.BtnInit(new Action(this.OnPopupClose), ButtonComponent.Trigger.OnClick);
				// The button stays disabled until StartAnimation enables it, so an early tap
				// cannot start closing.
				this.btnAdvance.enabled = false;
			}
			// The back action is ignored, so a tap on the advance button is the only way shown
			// here to close the popup.
			this.SetIgnoreOnBackCallback(true);
			RoomJobObjectGetItemModalDisplayOption roomJobObjectGetItemModalDisplayOption = base.GetOption<RoomJobObjectGetItemModalDisplayOption>();
			this.itemInfo = roomJobObjectGetItemModalDisplayOption.itemInfo;
			this.itemQty = roomJobObjectGetItemModalDisplayOption.itemQty;
			this.onEndedEffect = roomJobObjectGetItemModalDisplayOption.onEndedEffect;
			base.StartCoroutine(this.StartAnimation());
			base.ViewActionWillAppear();
		}
		private IEnumerator StartAnimation()
		{
			this.popupItemInfoView.Init(this.itemInfo, this.itemQty, false);
			UtilComponent.SetActive(this.popupItemInfoView.gameObject, true);
			// The sound and the opening state (ModalFlg 1) are used only when an animator is
			// assigned. Without one, the item is simply shown.
			if (this.popupAnimator != null)
			{
				AppMgrs.audio.PlaySe("se_main_obj_delivery2", null, Cache.CACHE_TYPE.PANEL);
				this.popupAnimator.SetInteger("ModalFlg", 1);
			}
			yield return new WaitForSeconds(0.1f);
			UtilComponent.SetActive(this.objTapScreenItem, true);
			this.btnAdvance.enabled = true;
			yield break;
		}
		/// <summary>
		/// Only sets ModalFlg to 2 for the closing animation; the modal is not hidden here.
		/// </summary>
		private void OnPopupClose()
		{
			if (this.popupAnimator != null)
			{
				this.popupAnimator.SetInteger("ModalFlg", 2);
			}
		}
		private void OnAnimClosed()
		{
			// The callback runs before HideModal.
			if (this.onEndedEffect != null)
			{
				this.onEndedEffect();
			}
			base.HideModal();
		}
}
