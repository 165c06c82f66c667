/*
 * Controls the shop top panel. On first display it refreshes the room and item user tables from
 * the server, then finishes preparation and checks for unconsumed purchases. Each time the panel
 * appears, it binds the four shop buttons.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ShopTopPanelController : PanelController
{
	[SerializeField] private ButtonComponent btnPurchase;
	[SerializeField] private ButtonComponent btnRecoveryStamina;
	[SerializeField] private ButtonComponent btnExtensionRepository;
	[SerializeField] private ButtonComponent btnExtensionFavoriteRoom;


	private CharaPanelComponent charaPanel;


	/// <summary>
	/// The loader shown here on first display is hidden in ViewActionWillAppear under the same
	/// displayed check; later displays skip the server call.
	/// </summary>
	protected override void ViewActionPrep()
	{
		if (displayed) {
			base.ViewActionPrep();
			return;
		}

		AppMgrs.access.ShowLoader(panelDispOpt.baseLoaderType);

		var access = new ApiAccess ("util/blank", new Dictionary<object, object>(), 
										delegate(ServerAccess serverAccess, AppData appData) {
			// Preparation continues only after the blank request has returned the requested user
			// tables, and the restore check runs once on each first display.
			base.ViewActionPrep ();

			PurchaseManager.instance.CheckResore();
		});
		access.SetUserTableData ("user_room");
		access.SetUserTableData ("user_room_status");
		access.SetUserTableData ("user_item");
		AppMgrs.access.AccessSet (access, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	protected override void ViewActionInstantiate()
	{
		// The character panel is loaded once and reused on later appearances.
		if (charaPanel == null) {
			charaPanel = PrefabBehaviour.Load<CharaPanelComponent> ("Prefabs/Parts/Common/GrandpaPanelComponent", transform, true, null);
			charaPanel.InitGrandPa (panelDispOpt,false,true);
		}
		base.ViewActionInstantiate();
	}
		
	protected override void ViewActionWillAppear()
	{
		if(!displayed){
			AppMgrs.access.HideLoader(panelDispOpt.baseLoaderType);
		}
		base.ViewActionWillAppear();
		InitShopMenu ();

	}

	protected override void ViewActionWillDisappear()
	{
		base.ViewActionWillDisappear ();
	
	}

	/// <summary>
	/// Buttons are rebound on every appearance; the purchase button opens the list with no success
	/// callback.
	/// </summary>
	private void InitShopMenu()
	{
		btnPurchase.BtnInit (PurchaseManager.instance.OnPushPurchaseItemListButton, ButtonComponent.Trigger.OnClick);

		btnRecoveryStamina.BtnInit (OnPushRecoveryStaminaButton, ButtonComponent.Trigger.OnClick);
		btnExtensionRepository.BtnInit (OnPushExtensionRepositoryButton, ButtonComponent.Trigger.OnClick);
		btnExtensionFavoriteRoom.BtnInit (OnPushExtensionFavoriteRoomButton, ButtonComponent.Trigger.OnClick);
	}

	private void OnPushRecoveryStaminaButton()
	{
		var modalDispOpt = new SelectRecoveryTypeModalDisplayOption(false);
		AppMgrs.scene.ShowModal (modalDispOpt);
	}

	/// <summary>
	/// Both extension buttons open the same consume modal with crystals as the cost item and differ
	/// only in modal type.
	/// </summary>
	private void OnPushExtensionRepositoryButton()
	{
		var modalDispOpt = new ConsumeItemCommonModalDisplayOption (
			"Prefabs/Modal/Shop/ConsumeItemCommonModal",
			DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_REPOSITORY,
			DEFINE_APP.ITEM_TYPE.CRYSTAL,0,null);
		AppMgrs.scene.ShowModal (modalDispOpt);
	}
	private void OnPushExtensionFavoriteRoomButton()
	{
		var modalDispOpt = new ConsumeItemCommonModalDisplayOption (
			"Prefabs/Modal/Shop/ConsumeItemCommonModal",
			DEFINE_APP.CONSUME_MODAL_TYPE.EXTENSION_FAVORITE_ROOM,
			DEFINE_APP.ITEM_TYPE.CRYSTAL,0,null);
		AppMgrs.scene.ShowModal (modalDispOpt);
	}



}
