/*
 * Shows one room item as a list cell, filling labels from the item's master data and, for owned
 * items, from the user's item record. It also turns button presses into callbacks that the owning
 * list supplies. Each Init overload stores the data, hides the lock widgets, then calls
 * SetMasterData; the user-item overload also calls SetUserData. The owner calls SetCallBack to
 * receive select, +1/-1 count and info events, and SetLockStatus to show lock state. A lock toggle
 * adds an entry to roomContext.history and then redraws the lock icons from the item's is_locked
 * flag.
 */
using DEFINE = DEFINE_APP;
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class RoomItemDataView : BaseDataView
{
		[SerializeField]
		protected GameImageView imgItem;
		[SerializeField]
		protected Text txtItemName;
		[SerializeField]
		protected Text txtItemNameBulkPurchase;
		[SerializeField]
		protected Text txtDescription;
		[SerializeField]
		protected Text txtContentType;
		[SerializeField]
		protected Text txtHWD;
		[SerializeField]
		protected Text txtSkillName;
		[SerializeField]
		protected Text txtOwnedCount;
		[SerializeField]
		protected Text txtMaxCount;
		[SerializeField]
		protected Text txtSellPrice;
		[SerializeField]
		protected Text txtLevel;
		[SerializeField]
		protected ButtonComponent btnItemSelect;
		[SerializeField]
		protected ButtonComponent btnItemIncrease;
		[SerializeField]
		protected ButtonComponent btnItemDecrease;
		[SerializeField]
		protected LongPressContents pressItemIncrease;
		[SerializeField]
		protected LongPressContents pressItemDecrease;
		[SerializeField]
		protected ButtonComponent btnBulkPurchaseInfo;
		[SerializeField]
		protected ButtonComponent btnLock;
		[SerializeField]
		protected GameObject objLock;
		[SerializeField]
		protected GameObject objUnlock;
		[SerializeField]
		[FormerlySerializedAs("objBulkPurchase")]
		protected GameObject[] objBulk;
		[SerializeField]
		protected GameObject[] objInfoButton;
		[SerializeField]
		protected Text txtRareItem;
		/// <summary>
		/// Stored here, but no method in this class reads it.
		/// </summary>
		protected bool isBulkMode;
		protected bool isSelected;
		[SerializeField]
		protected GameObject[] objSelectedMark;
		[SerializeField]
		private GameObject[] objSelectedItemCount;
		[SerializeField]
		protected Text[] txtSelectedItemCount;
		[SerializeField]
		protected string FORMAT_OWNED_COUNT = "{0}";
		protected RoomContext roomContext;
		protected RoomItemContext context;
		private Action<BaseDataView> callbackFurnitureSelect;
		private Action<BaseDataView, int> callbackFurnitureCount;
		private Action<BaseDataView> callbackItemInfo;
		private Action callbackChangedLock;
		public UserRoomItemData userItemData
		{
			get;
			private set;
		}
		public MstRoomItemData mstItemData
		{
			get;
			private set;
		}
		/// <summary>
		/// Every button is optional. A long press on the increase or decrease control calls the
		/// same handler as a click, so both paths send the same ±1 to the count callback.
		/// </summary>
		public override void Awake()
		{
			if (this.btnItemSelect != null)
			{
				this.btnItemSelect.BtnInit(new Action(this.OnItemSelectButton), ButtonComponent.Trigger.OnClick);
			}
			if (this.btnItemIncrease != null)
			{
				this.btnItemIncrease.BtnInit(new Action(this.OnItemIncreaseButton), ButtonComponent.Trigger.OnClick);
			}
			if (this.btnItemDecrease != null)
			{
				this.btnItemDecrease.BtnInit(new Action(this.OnItemDecreaseButton), ButtonComponent.Trigger.OnClick);
			}
			if (this.pressItemIncrease != null)
			{
				this.pressItemIncrease.Init(new Action(this.OnItemIncreaseButton));
			}
			if (this.pressItemDecrease != null)
			{
				this.pressItemDecrease.Init(new Action(this.OnItemDecreaseButton));
			}
			if (this.btnBulkPurchaseInfo != null)
			{
				this.btnBulkPurchaseInfo.BtnInit(new Action(this.OnBulkPurchaseInfoButton), ButtonComponent.Trigger.OnClick);
			}
			base.Awake();
		}
		/// <summary>
		/// Hides the lock button and both icons, so a reused cell shows no stale lock state until
		/// SetLockStatus is called.
		/// </summary>
		private void InitLockButton()
		{
			UtilComponent.SetActive(this.btnLock, false);
			UtilComponent.SetActive(this.objLock, false);
			UtilComponent.SetActive(this.objUnlock, false);
		}
		/// <summary>
		/// Sets only the master data. roomContext and userItemData keep their earlier values, and
		/// SetUserData is not run.
		/// </summary>
		public void Init(MstRoomItemData itemData)
		{
			this.mstItemData = itemData;
			this.InitLockButton();
			this.SetMasterData();
		}
		public virtual void Init(RoomContext roomContext, MstRoomItemData itemData)
		{
			this.roomContext = roomContext;
			this.mstItemData = itemData;
			this.InitLockButton();
			this.SetMasterData();
		}
		/// <summary>
		/// itemData must not be null, because its mstItem is read before any check. The master
		/// labels are filled first and the user level after them.
		/// </summary>
		public virtual void Init(RoomContext roomContext, UserRoomItemData itemData)
		{
			this.roomContext = roomContext;
			this.userItemData = itemData;
			this.mstItemData = itemData.mstItem;
			this.InitLockButton();
			this.SetMasterData();
			this.SetUserData();
		}
		/// <summary>
		/// The selected-count labels show count as a plain integer; count defaults to 0.
		/// txtSelectedItemCount must be assigned, because the foreach does not check for null.
		/// </summary>
		public virtual void SetSelectedItem(bool active, int count = 0)
		{
			this.isSelected = active;
			UtilComponent.SetActive(this.objSelectedMark, this.isSelected);
			UtilComponent.SetActive(this.objSelectedItemCount, this.isSelected);
			foreach (Text txt in this.txtSelectedItemCount) UtilComponent.SetLabel(txt, count.ToString());
		}
		public void SetCallBack(Action<BaseDataView> callbackFurnitureSelect, Action<BaseDataView, int> callbackFurnitureCount, Action<BaseDataView> callbackItemInfo)
		{
			this.callbackFurnitureSelect = callbackFurnitureSelect;
			this.callbackFurnitureCount = callbackFurnitureCount;
			this.callbackItemInfo = callbackItemInfo;
		}
		public void SetContext(RoomItemContext context)
		{
			this.context = context;
		}
		public void SetActiveInfoButton(bool isActive)
		{
			UtilComponent.SetActive(this.objInfoButton, isActive);
		}
		public void SetActiveSelectButton(bool isActive)
		{
			if (this.btnItemSelect != null)
			{
				UtilComponent.SetActive(this.btnItemSelect.gameObject, isActive);
			}
		}
		/// <summary>
		/// Does nothing visible when btnLock is unassigned. Otherwise userItemData must be set, and
		/// the button appears only in edit mode, where clicks go to OnChangeLock.
		/// </summary>
		public void SetLockStatus(bool isEditLock, Action onChangedLock = null)
		{
			this.callbackChangedLock = onChangedLock;
			if (this.btnLock != null)
			{
				bool isActive = this.userItemData.is_locked;
				UtilComponent.SetActive(this.objLock, isActive);
				UtilComponent.SetActive(this.objUnlock, !isActive);
				UtilComponent.SetActive(this.btnLock, isEditLock);
				if (isEditLock)
				{
					this.btnLock.BtnInit(new Action(this.OnChangeLock), ButtonComponent.Trigger.OnClick);
				}
			}
		}
		protected virtual void SetUserData()
		{
			if (this.userItemData == null)
			{
				return;
			}
			UtilComponent.SetLabel(this.txtLevel, this.userItemData.level, false);
		}
		/// <summary>
		/// With no master data the labels keep whatever they showed before. imgItem is used without
		/// a null check, so it must be assigned.
		/// </summary>
		protected virtual void SetMasterData()
		{
			if (this.mstItemData == null)
			{
				return;
			}
			// A fixed label appears only for rare items; other items get an empty string.
			string rareItemText = (!this.mstItemData.is_rare) ? string.Empty : "期間限定アイテムです";
			UtilComponent.SetLabel(this.txtRareItem, rareItemText);
			UtilComponent.SetLabel(this.txtItemName, this.mstItemData.name);
			UtilComponent.SetLabel(this.txtItemNameBulkPurchase, this.mstItemData.name);
			UtilComponent.SetLabel(this.txtDescription, this.mstItemData.description);
			// The place name comes from indexing CONTENT_PLACE_NAMES by contentType, so
			// contentType must be a valid key or index there.
			string placeName = DEFINE_APP.ROOM.CONTENT_PLACE_NAMES[this.mstItemData.contentType];
			UtilComponent.SetLabel(this.txtContentType, placeName);
			string itemSizeText = DEFINE_APP.ROOM.GetItemSizeText(this.mstItemData.contentType, this.mstItemData.width, this.mstItemData.depth, this.mstItemData.height);
			// When GetItemSizeText returns null or empty, the size label shows "-".
			if (string.IsNullOrEmpty(itemSizeText))
			{
				itemSizeText = "-";
			}
			UtilComponent.SetLabel(this.txtHWD, itemSizeText);
			UtilComponent.SetLabel(this.txtSkillName, this.mstItemData.skill_name);
			UtilComponent.SetLabel(this.txtMaxCount, this.mstItemData.max_count, false);
			UtilComponent.SetLabel(this.txtSellPrice, this.mstItemData.sale_price, false);
			this.imgItem.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.ROOM_ITEM_THUMBNAIL, this.mstItemData.room_item_id, null);
			// Items missing from the user's room item count cache count as 0 owned.
			int itemCount = 0;
			if (Cache.user.room.itemCount.ContainsKey(this.mstItemData.room_item_id))
			{
				itemCount = Cache.user.room.itemCount[this.mstItemData.room_item_id];
			}
			// FORMAT_OWNED_COUNT receives owned as {0} and max_count as {1}. The default "{0}"
			// shows only the owned count; a format of "{0}/{1}" with 3 owned and a max of 5 gives
			// "3/5".
			string ownedCountText = string.Format(this.FORMAT_OWNED_COUNT, itemCount, this.mstItemData.max_count);
			UtilComponent.SetLabel(this.txtOwnedCount, ownedCountText);
		}
		protected virtual void OnItemSelectButton()
		{
			if (this.callbackFurnitureSelect != null)
			{
				this.callbackFurnitureSelect(this);
			}
		}
		protected virtual void OnItemIncreaseButton()
		{
			if (this.callbackFurnitureCount != null)
			{
				this.callbackFurnitureCount(this, 1);
			}
		}
		protected virtual void OnItemDecreaseButton()
		{
			if (this.callbackFurnitureCount != null)
			{
				this.callbackFurnitureCount(this, -1);
			}
		}
		protected virtual void SetActiveIncreaseDecreaseButton()
		{
		}
		protected virtual void OnBulkPurchaseInfoButton()
		{
			if (this.callbackItemInfo != null)
			{
				this.callbackItemInfo(this);
			}
		}
		/// <summary>
		/// Acts only while the lock button is active. The history entry type is chosen from the
		/// current flag: an unlocked item gets LOCK and a locked one gets UNLOCK.
		/// </summary>
		protected void OnChangeLock()
		{
			if (this.btnLock.gameObject.activeSelf)
			{
				DEFINE_APP.ROOM.HISTOTY_TYPE histotyType = (!this.userItemData.is_locked) ? DEFINE.ROOM.HISTOTY_TYPE.LOCK : DEFINE.ROOM.HISTOTY_TYPE.UNLOCK;
				this.roomContext.history.Add(this.userItemData.user_room_item_id, histotyType);
				// The flag is read again after the history entry is added, so the icons show
				// whatever is_locked holds at that point.
				bool isActive = this.userItemData.is_locked;
				UtilComponent.SetActive(this.objLock, isActive);
				UtilComponent.SetActive(this.objUnlock, !isActive);
				if (this.callbackChangedLock != null)
				{
					this.callbackChangedLock();
				}
			}
		}
}
