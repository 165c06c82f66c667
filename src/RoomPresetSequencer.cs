/*
 * Drives the room favorite-preset flow as a chain of callbacks, each step opening the next modal
 * or request. Prepare renders a thumbnail of the current room, then the slot list is fetched from
 * the server and a modal offers save or load. Saving picks a slot, confirms, posts the name and
 * slot index and then stores the thumbnail; loading picks a registered slot, checks the room size,
 * asks the server to read the preset, preloads item resources and rebuilds the furniture. The
 * steps share context, editPresetData, slotPresetData and invalidLoadItemIds, and Prepare must run
 * first because every later step reads context.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RoomPresetSequencer
{
	private RoomContext context;
	/// <summary>
	/// The slot picked most recently in either branch; saving reads isRegister to choose
	/// update_flg, loading reads its size and slotIndex.
	/// </summary>
	private UserRoomPresetData slotPresetData;
	/// <summary>
	/// Preset built from the current room in Prepare; slotIndex and name are copied from the chosen
	/// slot before the save request is sent.
	/// </summary>
	private UserRoomPresetData editPresetData;
	/// <summary>
	/// Ids of items that were not placed on load, taken from the server's cant_put_items and from
	/// the list CreateItems passes back.
	/// </summary>
	private List<long> invalidLoadItemIds;

	public RoomPresetSequencer()
	{
	}

	/// <summary>
	/// Leaves clipping mode through OnClippingButton, hides job objects and resets the room scale
	/// before capturing, so the thumbnail is taken at default scale without those objects;
	/// OnCreateThumbnailEnded shows them again.
	/// </summary>
	public void Prepare(RoomContext context)
	{
		this.context = context;

		if (this.context.sideMenu.isClippingMode)
		{
			this.context.sideMenu.OnClippingButton();
		}

		this.editPresetData = new UserRoomPresetData (-1, false);
		this.editPresetData.SetEditMode (true);
		this.context.jobObjectManager.SetDisplay(false);
		this.context.SetDefaultRoomScale();
		this.context.thumbnail.Prepare(this.context);
		this.context.thumbnail.Execute(DEFINE_APP.ROOM.THUMBNAIL_RENDER_BOUNDS, DEFINE_APP.ROOM.THUMBNAIL_SIZE, this.OnCreateThumbnailEnded);
	}

	/// <summary>
	/// Thumbnail render callback; the texture is only kept in memory here, and SaveThumbnail writes
	/// it after the save request succeeds.
	/// </summary>
	private void OnCreateThumbnailEnded(Texture2D thumbnail)
	{
		this.editPresetData.SetThumbnail(thumbnail);
		this.context.jobObjectManager.SetDisplay(true);

		this.GetFavoriteRoom();
	}

	/// <summary>
	/// The success callback fills the cached preset slot data before showing the save/load modal,
	/// so both select modals read the slots just returned.
	/// </summary>
	private void GetFavoriteRoom()
	{
		var requestQuery = new Dictionary<object, object>
		{
			{ "user_id", Cache.user.param.userId }
		};

		this.context.connecter.AccessSet ("room/favorite/get_favorite_room", requestQuery, 
			delegate (ServerAccess access, AppData appData) {
				Cache.user.room.CreateUserPresetData(appData);
				AppMgrs.scene.ShowModal(
					new RoomPresetModalDisplayOption(context, 
						this.OpenPresetSaveSelectModal, this.OpenPresetLoadSelectModal)
				);
			},
			new string[] { "user_room_status" }, DEFINE_APP.ACCESS.LOADER_TYPE.Normal, true, true
		);
	}

	private void OpenPresetSaveSelectModal()
	{
		var option = new RoomPresetSelectModalDisplayOption (this.context, DEFINE_APP.ROOM.PRESET_SELECT_MODE.SAVE, this.OpenPresetSaveConfirmModal);
		option.option ["title"] = "BAR お気に入り保存";
		option.option ["message"] = "保存場所を選んでください";
		AppMgrs.scene.ShowModal (option);
	}

	/// <summary>
	/// Copying slotIndex and name into editPresetData makes the save request target the chosen
	/// slot; "いいえ" goes back to the select modal instead of closing the flow.
	/// </summary>
	private void OpenPresetSaveConfirmModal(UserRoomPresetData selectPreset)
	{
		this.slotPresetData = selectPreset;
		this.editPresetData.slotIndex = this.slotPresetData.slotIndex;
		this.editPresetData.SetName (this.slotPresetData.editName);
	
		var option = new RoomPresetSaveConfirmModalDisplayOption (this.context, this.slotPresetData, this.editPresetData) {
			action = 
				new Dictionary<BTN_TYPE, ModalBtnOption> {
					{BTN_TYPE.DONE, 	new ModalBtnOption("はい", DEFINE_APP.SE_ID.DONE, 	(modalOption) => { this.SaveFavoriteRoom(); }, true)},
					{BTN_TYPE.CANCEL, 	new ModalBtnOption("いいえ", DEFINE_APP.SE_ID.CANCEL,  	(modalOption) => { this.OpenPresetSaveSelectModal(); }, true)}
				}
		};

		AppMgrs.scene.ShowModal (option);
	}

	/// <summary>
	/// update_flg is 1 when the chosen slot already holds a preset and 0 for an empty slot; the
	/// thumbnail is stored only in the success callback, so a failed request stores none.
	/// </summary>
	private void SaveFavoriteRoom()
	{
		var requestQuery = new Dictionary<object, object>
		{
			{ "user_id", 				Cache.user.param.userId },
			{ "user_room_id", 			Cache.user.param.mainRoomId },
			{ "name", 					this.editPresetData.editName },
			{ "user_room_favorite_id", 	this.editPresetData.slotIndex },
			{ "update_flg", 			this.slotPresetData.isRegister == true ? 1 : 0 }
		};

		ApiAccess apiAccess = new ApiAccess ("room/favorite/save_favorite_room", requestQuery,
			delegate(ServerAccess access, AppData appData) {
				this.editPresetData.SaveThumbnail();
				this.OpenPresetSavedModal();
			}
		);

		AppMgrs.access.AccessSet(apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	/// <summary>
	/// Last step of the save branch; its single button only closes the modal.
	/// </summary>
	private void OpenPresetSavedModal()
	{
		var option = new RoomPresetSavedModalDisplayOption (this.context, this.editPresetData) {
			action = new Dictionary<BTN_TYPE, ModalBtnOption> { { BTN_TYPE.CANCEL, new ModalBtnOption("閉じる", DEFINE_APP.SE_ID.CANCEL, (modalOption) => {}, true ) } }
		};
		AppMgrs.scene.ShowModal (option);
	}

	private void OpenPresetLoadSelectModal()
	{
		var option = new RoomPresetSelectModalDisplayOption (this.context, DEFINE_APP.ROOM.PRESET_SELECT_MODE.LOAD, this.OpenPresetLoadConfirmModal);
		option.option ["title"] = "BAR お気に入り読み込み";
		option.option ["message"] = "どのセットを設置しますか？";
		AppMgrs.scene.ShowModal (option);
	}

	/// <summary>
	/// Choosing an empty slot (isRegister false) opens nothing. The preset fails the size check if
	/// any one room dimension is smaller, e.g. room width 8 with preset width 10 opens the
	/// room-size modal even when height and depth fit.
	/// </summary>
	private void OpenPresetLoadConfirmModal(UserRoomPresetData selectPreset)
	{
		this.slotPresetData = selectPreset;
		if (this.slotPresetData.isRegister == false) {return;}

		var isInvalidRoomSize = false;
		isInvalidRoomSize |= this.context.roomSize.width < this.slotPresetData.width;
		isInvalidRoomSize |= this.context.roomSize.height < this.slotPresetData.height;
		isInvalidRoomSize |= this.context.roomSize.depth < this.slotPresetData.depth;
		if (isInvalidRoomSize == true) {
			this.OpenPresetLoadInvalidRoomSizeModal();
			return;
		}

		var option = new RoomPresetLoadConfirmModalDisplayOption (this.context, this.slotPresetData) {
			action = new Dictionary<BTN_TYPE, ModalBtnOption> {
				{BTN_TYPE.DONE, 	new ModalBtnOption("はい", DEFINE_APP.SE_ID.DONE, 	(modalOption) => { this.ReadFavoriteRoom(); }, true)},
				{BTN_TYPE.CANCEL, 	new ModalBtnOption("いいえ", DEFINE_APP.SE_ID.CANCEL, 	(modalOption) => { this.OpenPresetLoadSelectModal(); }, true)}
			}
		};

		AppMgrs.scene.ShowModal (option);
	}

	/// <summary>
	/// The request names the slot by slotIndex and the target room by the cached mainRoomId; the
	/// reply goes to ReadFavoriteRoomSuccess.
	/// </summary>
	private void ReadFavoriteRoom()
	{
		var requestQuery = new Dictionary<object, object>
		{
			{ "user_id", 				Cache.user.param.userId },
			{ "user_room_favorite_id", 	this.slotPresetData.slotIndex },
			{ "user_room_id", 			Cache.user.param.mainRoomId }
		};

		ApiAccess apiAccess = new ApiAccess ("room/favorite/read_favorite_room", requestQuery, this.ReadFavoriteRoomSuccess);
		apiAccess.SetUserTableData ("user_room_item");

		AppMgrs.access.AccessSet(apiAccess, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	/// <summary>
	/// Resets invalidLoadItemIds, then stops with an OK modal when storage_over_flg is present and
	/// equal to 1, without rebuilding the room. Otherwise it records the cant_put_items ids and
	/// preloads resources for every cached room item not marked is_storaged before SetRoomPreset
	/// rebuilds the room.
	/// </summary>
	private void ReadFavoriteRoomSuccess(ServerAccess access, AppData appData)
	{
		this.invalidLoadItemIds = new List<long> ();
		AppData userData = appData ["action"] ["user_data"] as AppData;

		if (userData.ContainsKey ("storage_over_flg") == true) {
			if ((int)userData ["storage_over_flg"] == 1) {
				this.context.PopOkModal ("BAR 読み込み", "倉庫に空きがないため、\nお気に入りの読み込みができませんでした。");
				return;
			}
		}

		AppData cantPutItems = userData ["cant_put_items"] as AppData;
		foreach (AppData item in cantPutItems) {
			// Each entry is cast to int and widened to long when added.
			this.invalidLoadItemIds.Add ((int)item);
		}

		IList<UserRoomItemData> targets = new List<UserRoomItemData> ();
		foreach (UserRoomItemData item in Cache.user.room.item.Values) {
			if (item.is_storaged == false) {
				targets.Add (item);
			}
		}
		RoomResourcesPreload.instance.SetRoomItem (targets, this.SetRoomPreset);
	}

	/// <summary>
	/// isLaunched is false while the room data is refreshed and the plane, background and items are
	/// recreated. The CreateItems callback adds the items it reports as invalid to
	/// invalidLoadItemIds and then opens the loaded modal.
	/// </summary>
	private void SetRoomPreset()
	{
		this.context.isLaunched = false;

		this.context.UpdateUserRoomData();
		this.context.furnitureManager.CreatePlaneAndBackground(null);
		this.context.furnitureManager.CreateItems((List<UserRoomItemData> invalidUserItems) => {
			for (int i = 0; i < invalidUserItems.Count; i++) {
				this.invalidLoadItemIds.Add (invalidUserItems [i].room_item_id);
			}
			this.OpenPresetLoadedModal ();
		});

		this.context.isLaunched = true;
	}

	/// <summary>
	/// Closing this modal leads to the note modal listing unplaced items.
	/// </summary>
	private void OpenPresetLoadedModal()
	{		
		var option = new RoomPresetLoadedModalDisplayOption (this.context, this.slotPresetData) {
			action = new Dictionary<BTN_TYPE, ModalBtnOption> { { BTN_TYPE.CANCEL, new ModalBtnOption("閉じる", DEFINE_APP.SE_ID.CANCEL, (modalOption) => { this.OpenPresetLoadedNoteModal(); }, true ) } }
		};
		AppMgrs.scene.ShowModal (option);
	}

	/// <summary>
	/// With no unplaced item ids recorded, closing the loaded modal ends the load flow here.
	/// </summary>
	private void OpenPresetLoadedNoteModal()
	{
		if (this.invalidLoadItemIds == null || this.invalidLoadItemIds.Count <= 0) {
			return;
		}

		var option = new RoomPresetLoadedNoteModalDisplayOption (this.context, this.invalidLoadItemIds) {
			action = new Dictionary<BTN_TYPE, ModalBtnOption> { { BTN_TYPE.CANCEL, new ModalBtnOption("閉じる", DEFINE_APP.SE_ID.CANCEL, (modalOption) => {}, true ) } }
		};
		AppMgrs.scene.ShowModal (option);
	}

	/// <summary>
	/// "はい" reopens the load select modal so another slot can be chosen; "いいえ" only closes.
	/// </summary>
	private void OpenPresetLoadInvalidRoomSizeModal()
	{
		var option = new ModalDisplayOption ("Prefabs/Modal/Common/TwoBtnModal");
		option.option ["title"] = string.Empty;
		option.option ["message"] = "お気に入りセットよりもルームが小さいため家具を設置できません。";
		option.action = new Dictionary<BTN_TYPE, ModalBtnOption> {
			{BTN_TYPE.DONE, 	new ModalBtnOption("はい", DEFINE_APP.SE_ID.DONE, 	(modalOption) => { this.OpenPresetLoadSelectModal(); }, true)},
			{BTN_TYPE.CANCEL, 	new ModalBtnOption("いいえ", DEFINE_APP.SE_ID.CANCEL, 	(modalOption) => {}, true)}
		};
		AppMgrs.scene.ShowModal (option);
	}
}
