/*
 * Runs the side menu of a room screen, for both the room's owner and a visitor. Prepare must run
 * first: it stores the RoomContext that every other method reads, wires the buttons, and calls
 * SetOwnerOrVisit to pick which controls show for the owner or the visitor. Ordering is a callback
 * chain. OnOrderButton checks the daily limits, lets the user pick an avatar and sends the order;
 * OrderSuccess then downloads that character's resources, shows an effect modal and, last,
 * OrderResult shows a result modal. The three order fields carry values between these callbacks.
 * The customer buttons each open a reception transition for one customer type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoomSideMenu : ContentsBehaviour
{
	[SerializeField]
	private RoomClipping roomClipping;

	[SerializeField]
	private RoomMainMenu mainMenu;

	[SerializeField]
	private RoomUserProfileDataView profileDataView;

	[SerializeField]
	private BannerDataListView bannerDataListView;

	[SerializeField]
	private GameObject objEventBanner;

	[SerializeField]
	private UserParamDataView userParamDataView;

	[SerializeField]
	private RoomOrderSales orderSales;

	[Header("### Buttons")]
	[SerializeField]
	private ButtonComponent btnObjClipping;

	[SerializeField]
	private ButtonComponent btnObjFullScreen;

	[SerializeField]
	private ButtonComponent btnObjMyRoom;

	[SerializeField]
	private ButtonComponent btnObjVisit;

	[SerializeField]
	private ButtonComponent btnObjOrder;

	[SerializeField]
	private ButtonComponent btnObjCommonCustomer;

	[SerializeField]
	private ReceptionSpecialCustomerButtonComponent specialCustomerButton;

	[SerializeField]
	private ButtonComponent btnObjEventCustomer;

	/// <summary>
	/// Assigned only in Prepare; until then any method that reads it fails.
	/// </summary>
	private RoomContext context;

	/// <summary>
	/// Stamina is read before the order request and again in OrderSuccess; OrderResult shows both
	/// values.
	/// </summary>
	private int beforeStamina;

	private int afterStamina;

	/// <summary>
	/// Set when an avatar is picked; OrderSuccess uses it to look up the character for the resource
	/// download and the effect modal.
	/// </summary>
	private int orderCharaId;

	/// <summary>
	/// Each Open...Modal call replaces this with a new transitioner, so only the latest one stays
	/// referenced.
	/// </summary>
	private ReceptionTransitioner receptionTransitioner;

	/// <summary>
	/// Changed only by OnClippingButton, which flips it and begins or ends clipping to match.
	/// </summary>
	public bool isClippingMode
	{
		get;
		private set;
	}

	public bool isFullScreenMode
	{
		get;
		private set;
	}

	public RoomMainMenu main
	{
		get
		{
			return this.mainMenu;
		}
	}

	/// <summary>
	/// Child views receive the context before SetOwnerOrVisit reads it.
	/// </summary>
	public void Prepare(RoomContext context)
	{
		this.context = context;
		this.roomClipping.Prepare(this.context);
		this.mainMenu.Prepare(context);
		this.SetOwnerOrVisit();
		// The owner sees their own parameters and order sales; a visitor sees the owner's profile
		// instead.
		if (this.context.isOwner)
		{
			this.userParamDataView.Init(Cache.user.param);
			this.orderSales.Prepare(this.context);
		}
		else
		{
			this.profileDataView.Init(Cache.user.room.profile, false, null);
		}
		this.btnObjClipping.BtnInit(new Action(this.OnClippingButton), ButtonComponent.Trigger.OnClick);
		this.btnObjFullScreen.BtnInit(new Action(this.OnFullScreenButton), ButtonComponent.Trigger.OnClick);
		this.btnObjMyRoom.BtnInit(new Action(this.OnMyRoomButton), ButtonComponent.Trigger.OnClick);
		this.btnObjVisit.BtnInit(new Action(this.OnVisitButton), ButtonComponent.Trigger.OnClick);
		this.btnObjOrder.BtnInit(new Action(this.OnOrderButton), ButtonComponent.Trigger.OnClick);
		this.btnObjCommonCustomer.BtnInit(new Action(this.OnCommonCustomerButton), ButtonComponent.Trigger.OnClick);
		this.btnObjEventCustomer.BtnInit(new Action(this.OnEventCustomerButton), ButtonComponent.Trigger.OnClick);
		this.bannerDataListView.Init(MstBannerData.DISPLAY_PLACE_ID.ROOM);
		// This grays out the order button when an order was already placed or none are left.
		// OnOrderButton checks the same two conditions again before it sends anything.
		if (Cache.user.room.status.isAlreadyOrdered || Cache.user.room.common.order_remain <= 0)
		{
			this.btnObjOrder.SetGrayOut(true);
		}
		// The event customer button is hidden and its field is cleared, so any later call that
		// uses btnObjEventCustomer gets null.
		UtilComponent.SetActive(this.btnObjEventCustomer, false);
		this.btnObjEventCustomer = null;
	}

	/// <summary>
	/// Only a visitor's profile view is rebuilt from the cache; the owner's views are left as they
	/// are.
	/// </summary>
	public void Resume()
	{
		if (!this.context.isOwner)
		{
			this.profileDataView.Init(Cache.user.room.profile, false, null);
		}
	}

	/// <summary>
	/// Only sets a flag on the clipping object, and only while clipping is enabled; RefreshClipping
	/// calls Refresh at once instead.
	/// </summary>
	public void UpdateClipping()
	{
		if (this.roomClipping.isEnabled)
		{
			this.roomClipping.isUpdate = true;
		}
	}

	public void RefreshClipping()
	{
		if (this.roomClipping.isEnabled)
		{
			this.roomClipping.Refresh();
		}
	}

	public void SetActiveClippingButton(bool isActive)
	{
		UtilComponent.SetActive(this.btnObjClipping, isActive);
	}

	/// <summary>
	/// Showing restores the owner or visitor layout through SetOwnerOrVisit. Hiding turns off every
	/// control except the clipping button, which still follows isOwner.
	/// </summary>
	public void SetActive(bool isActive)
	{
		if (isActive)
		{
			this.SetOwnerOrVisit();
		}
		else
		{
			UtilComponent.SetActive(this.mainMenu, isActive);
			UtilComponent.SetActive(this.btnObjClipping, this.context.isOwner);
			UtilComponent.SetActive(this.btnObjFullScreen, isActive);
			UtilComponent.SetActive(this.btnObjMyRoom, isActive);
			UtilComponent.SetActive(this.btnObjVisit, isActive);
			UtilComponent.SetActive(this.btnObjOrder, isActive);
			UtilComponent.SetActive(this.btnObjCommonCustomer, isActive);
			UtilComponent.SetActive(this.btnObjEventCustomer, isActive);
			UtilComponent.SetActive(this.specialCustomerButton, isActive);
			UtilComponent.SetActive(this.objEventBanner, isActive);
			UtilComponent.SetActive(this.profileDataView, isActive);
			UtilComponent.SetActive(this.userParamDataView, isActive);
			// The order sales view shows only when it reports itself enabled, and the same rule
			// holds in every place that shows it.
			UtilComponent.SetActive(this.orderSales, isActive && this.orderSales.isEnabled);
		}
	}

	/// <summary>
	/// Calls with the current value do nothing. Turning full screen on hides this whole object and
	/// the scene header and footer. Turning it off shows them again and restores the profile or
	/// parameter view that matches isOwner.
	/// </summary>
	public void SetFullScreenMode(bool isEnabled)
	{
		if (this.isFullScreenMode != isEnabled)
		{
			this.isFullScreenMode = isEnabled;
			UtilComponent.SetActive(base.gameObject, !this.isFullScreenMode);
			UtilComponent.SetActive(this.orderSales, !this.isFullScreenMode && this.orderSales.isEnabled);
			UtilComponent.SetActive(this.profileDataView, !this.isFullScreenMode && !this.context.isOwner);
			UtilComponent.SetActive(this.userParamDataView, !this.isFullScreenMode && this.context.isOwner);
			AppMgrs.scene.headerCtrl.SetHeaderActive(!this.isFullScreenMode, null);
			AppMgrs.scene.footerCtrl.SetFotterActive(!this.isFullScreenMode, null);
		}
	}

	/// <summary>
	/// The full screen button is always shown. The owner gets the main menu, clipping, the customer
	/// buttons, the event banner and the parameter view. A visitor gets My Room, Visit, Order and
	/// the profile view.
	/// </summary>
	private void SetOwnerOrVisit()
	{
		UtilComponent.SetActive(this.mainMenu, this.context.isOwner);
		UtilComponent.SetActive(this.btnObjClipping, this.context.isOwner);
		UtilComponent.SetActive(this.btnObjFullScreen, true);
		UtilComponent.SetActive(this.btnObjMyRoom, !this.context.isOwner);
		UtilComponent.SetActive(this.btnObjVisit, !this.context.isOwner);
		UtilComponent.SetActive(this.btnObjOrder, !this.context.isOwner);
		UtilComponent.SetActive(this.btnObjCommonCustomer, this.context.isOwner);
		UtilComponent.SetActive(this.btnObjEventCustomer, this.context.isOwner);
		UtilComponent.SetActive(this.specialCustomerButton, this.context.isOwner);
		UtilComponent.SetActive(this.objEventBanner, this.context.isOwner);
		UtilComponent.SetActive(this.profileDataView, !this.context.isOwner);
		UtilComponent.SetActive(this.userParamDataView, this.context.isOwner);
		UtilComponent.SetActive(this.orderSales, this.context.isOwner && this.orderSales.isEnabled);
	}

	/// <summary>
	/// Like the other handlers here, this returns at once while the base IsProcess check reports
	/// work in progress.
	/// </summary>
	public void OnClippingButton()
	{
		if (base.IsProcess(true, true, true))
		{
			return;
		}
		if (this.isClippingMode)
		{
			this.isClippingMode = false;
			this.roomClipping.End();
		}
		else
		{
			this.isClippingMode = true;
			this.roomClipping.Begin();
		}
	}

	/// <summary>
	/// This only enters full screen; leaving it takes a call to SetFullScreenMode(false).
	/// </summary>
	public void OnFullScreenButton()
	{
		if (base.IsProcess(true, true, true))
		{
			return;
		}
		this.SetFullScreenMode(true);
	}

	public void OnMyRoomButton()
	{
		if (base.IsProcess(true, true, true))
		{
			return;
		}
		this.context.OpenMyRoom(false);
	}

	public void OnEventBannerButton()
	{
		if (base.IsProcess(true, true, true))
		{
			return;
		}
		AppMgrs.scene.Next(new EventBasePageDisplayOption(this.context), true);
	}

	public void OnOrderButton()
	{
		if (base.IsProcess(true, true, true))
		{
			return;
		}
		// The already-ordered check comes first, so when both conditions hold the user sees only
		// the already-ordered modal. Either failure shows the same failure prefab with a different
		// title and message.
		if (Cache.user.room.status.isAlreadyOrdered)
		{
			ModalDisplayOption modalDisplayOption = new ModalDisplayOption("Prefabs/Modal/Room/Order/RoomOrderFailedModal");
			modalDisplayOption.option["title"] = "注文済み";
			modalDisplayOption.option["message"] = "同じオーナーのBARに\n注文は1日1回できます";
			AppMgrs.scene.ShowModal(modalDisplayOption);
			return;
		}
		if (Cache.user.room.common.order_remain <= 0)
		{
			ModalDisplayOption modalDisplayOption2 = new ModalDisplayOption("Prefabs/Modal/Room/Order/RoomOrderFailedModal");
			modalDisplayOption2.option["title"] = "注文上限";
			modalDisplayOption2.option["message"] = "1日の注文可能回数が上限に達したため\nこれ以上注文することはできません";
			AppMgrs.scene.ShowModal(modalDisplayOption2);
			return;
		}
		// Nothing is sent until an avatar is picked. The callback stores the character id and the
		// stamina before the call, then posts the caller's id and the owner's id to
		// room/status/act_order, with OrderSuccess as the success handler.
		this.context.avatarManager.StartSelectMode("注文する店員を選択してください", true, delegate(RoomContentAvatar avatar)
		{
			this.orderCharaId = avatar.avatarData.charaId;
			this.beforeStamina = Cache.user.param.stamina;
			Dictionary<object, object> sendData = new Dictionary<object, object>
			{
				{
					"user_id",
					Cache.user.param.userId
				},
				{
					"target_user_id",
					this.context.ownerUserId
				}
			};
			this.context.connecter.AccessSet("room/status/act_order", sendData, new Action<ServerAccess, AppData>(this.OrderSuccess), null, DEFINE_APP.ACCESS.LOADER_TYPE.Normal, true, true);
		}, null);
	}

	/// <summary>
	/// Marks the order as placed in the local cache and grays out the button. Stamina is read again
	/// after the response so OrderResult can compare it with the earlier value.
	/// </summary>
	private void OrderSuccess(ServerAccess access, AppData appData)
	{
		Cache.user.room.status.Ordered();
		this.afterStamina = Cache.user.param.stamina;
		this.btnObjOrder.SetGrayOut(true);
		ResourceDownLoad resourceDownLoad = new ResourceDownLoad(new Action<AccessKeeper>(this.OrderResourcesDownloadSuccess));
		// The picked character's resources are added to the download, and the effect modal opens
		// only after it finishes.
		AdvActorCharaDataView.AddResourceDownload(resourceDownLoad, Cache.mst.chara[this.orderCharaId]);
		AppMgrs.access.AccessKeeperSet(resourceDownLoad, DEFINE_APP.ACCESS.LOADER_TYPE.Normal, false);
	}

	private void OrderResourcesDownloadSuccess(AccessKeeper accessKeeper)
	{
		// The effect modal gets OrderResult as its callback, so the result modal follows it.
		RoomOrderEffectModalDisplayOption option = new RoomOrderEffectModalDisplayOption(this.context, this.orderCharaId, new Action(this.OrderResult));
		AppMgrs.scene.ShowModal(option);
	}

	/// <summary>
	/// Both stamina values are passed as they were read; for example, 40 before and 55 after reach
	/// the modal as 40 and 55.
	/// </summary>
	private void OrderResult()
	{
		ModalDisplayOption modalDisplayOption = new ModalDisplayOption("Prefabs/Modal/Room/Order/RoomOrderResultModal");
		modalDisplayOption.option.Add("before_stamina", this.beforeStamina);
		modalDisplayOption.option.Add("after_stamina", this.afterStamina);
		AppMgrs.scene.ShowModal(modalDisplayOption);
	}

	public void OnVisitButton()
	{
		if (base.IsProcess(true, true, true))
		{
			return;
		}
		this.main.OnVisitButton();
	}

	/// <summary>
	/// The three Open...Modal methods differ only in the customer type. onReady is passed through,
	/// and the button handlers pass null.
	/// </summary>
	public void OpenReceptionCommonCustomerModal(Action onReady)
	{
		this.receptionTransitioner = new ReceptionTransitioner(DEFINE_APP.RECEPTION.CUSTOMER.COMMON, this.context);
		this.receptionTransitioner.Transition(onReady);
	}

	public void OpenReceptionSpecialCustomerModal(Action onReady)
	{
		this.receptionTransitioner = new ReceptionTransitioner(DEFINE_APP.RECEPTION.CUSTOMER.SPECIAL, this.context);
		this.receptionTransitioner.Transition(onReady);
	}

	public void OpenReceptionEventCustomerModal(Action onReady)
	{
		this.receptionTransitioner = new ReceptionTransitioner(DEFINE_APP.RECEPTION.CUSTOMER.EVENT, this.context);
		this.receptionTransitioner.Transition(onReady);
	}

	public void InitSpecialCustomerGauge()
	{
		// This sets up the gauge without animation; InitSpecialCustomerGaugeAnimation animates it
		// between the two percentages instead.
		this.specialCustomerButton.Init(new Action(this.OnSpecialCustomerButton), false);
	}

	public void InitSpecialCustomerGaugeAnimation(float beforeGaugePercentage, float afterGaugePercentage, Action callbackGaugeAnimationEnd = null)
	{
		this.specialCustomerButton.Init(beforeGaugePercentage, afterGaugePercentage, new Action(this.OnSpecialCustomerButton), callbackGaugeAnimationEnd);
	}

	public void OnCommonCustomerButton()
	{
		// The customer buttons also do nothing while the page's current panel controller is busy.
		if (base.IsProcess(true, true, true) || AppMgrs.page.currentPanelCtrl.isProcess)
		{
			return;
		}
		this.OpenReceptionCommonCustomerModal(null);
	}

	public void OnSpecialCustomerButton()
	{
		if (base.IsProcess(true, true, true) || AppMgrs.page.currentPanelCtrl.isProcess)
		{
			return;
		}
		this.OpenReceptionSpecialCustomerModal(null);
	}

	public void OnEventCustomerButton()
	{
		if (base.IsProcess(true, true, true) || AppMgrs.page.currentPanelCtrl.isProcess)
		{
			return;
		}
		this.OpenReceptionEventCustomerModal(null);
	}

	public void PlayGaugeMaxAnimation()
	{
		// The button receives the context before its animation starts.
		this.specialCustomerButton.SetContext(this.context);
		this.specialCustomerButton.PlayGaugeMaxAnimation();
	}

	/// <summary>
	/// The tutorial puts a copy of the button under its mask. Tapping the copy removes all masks,
	/// shows the real button again and runs the normal handler, so the normal guards still apply.
	/// </summary>
	public void SetTutorialCommonCustomer()
	{
		ButtonComponent buttonComponent = AppMgrs.tutorial.TutorialCopyButton(this.btnObjCommonCustomer.transform);
		buttonComponent.BtnInit(new Action(delegate
		{
			AppMgrs.tutorial.ReturnMaskAll();
			UtilComponent.SetActive(this.btnObjCommonCustomer, true);
			this.OnCommonCustomerButton();
		}), ButtonComponent.Trigger.OnClick);
		AppMgrs.tutorial.AddMaskObject(buttonComponent.transform, true);
	}

	/// <summary>
	/// The copy of the special button gets a callback that opens the reception, sets up the real
	/// gauge again, removes the masks, shows the real button and turns back on any LayoutGroup or
	/// ContentSizeFitter found above it.
	/// </summary>
	public void SetTutorialSpecialCustomer()
	{
		ButtonComponent buttonComponent = AppMgrs.tutorial.TutorialCopyButton(this.specialCustomerButton.transform);
		AppMgrs.tutorial.AddMaskObject(buttonComponent.transform, true);
		buttonComponent.GetComponent<ReceptionSpecialCustomerButtonComponent>().Init(delegate
		{
			this.OnSpecialCustomerButton();
			this.InitSpecialCustomerGauge();
			AppMgrs.tutorial.ReturnMaskAll();
			UtilComponent.SetActive(this.specialCustomerButton, true);
			LayoutGroup componentInParent = this.specialCustomerButton.transform.GetComponentInParent<LayoutGroup>();
			if (componentInParent != null)
			{
				componentInParent.enabled = true;
			}
			ContentSizeFitter componentInParent2 = this.specialCustomerButton.transform.GetComponentInParent<ContentSizeFitter>();
			if (componentInParent2 != null)
			{
				componentInParent2.enabled = true;
			}
		}, false);
	}
}
