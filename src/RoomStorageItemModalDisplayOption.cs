/*
 * Carries the callbacks for selling, opening a storage item and storing several items, along with
 * the starting category ids, for the storage item modal. The callbacks have private setters, but
 * the category ids are plain public fields and can be changed after construction.
 */
using System;

public class RoomStorageItemModalDisplayOption : RoomStorageModalDisplayOptionBase
{
	public RoomStorageItemModalDisplayOption(string prefabPath , Action<RoomStorageItemModalDisplayOption> callbackSell , Action<RoomStorageItemModalDisplayOption> callbackEntryStorageItem , Action<ModalDisplayOption> callbackMultipleStorage , RoomStorageModalInfo modalInfo , int mainCategoryId , int subCategoryId) : base(prefabPath , modalInfo)
	{
		this.callbackSell = callbackSell;
		this.callbackEntryStorageItem = callbackEntryStorageItem;
		this.callbackMultipleStorage = callbackMultipleStorage;
		this.mainCategoryId = mainCategoryId;
		this.subCategoryId = subCategoryId;
	}

	public int mainCategoryId;
	public int subCategoryId;

	public Action<RoomStorageItemModalDisplayOption> callbackSell
	{ 
		get;
		private set;
	}

	public Action<RoomStorageItemModalDisplayOption> callbackEntryStorageItem
	{
		get;
		private set;
	}

	public Action<ModalDisplayOption> callbackMultipleStorage
	{ 
		get;
		private set;
	}
}
