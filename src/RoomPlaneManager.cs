/*
 * Coordinates the floor and both wall planes. SetFloor and SetWall stage new item data. Trial
 * preloads the changed items' bundles and rebuilds the planes and a shared edge atlas. Apply runs
 * Trial, then records storage and entry history, drops the replaced item's cache and commits.
 * Entry runs placement from a modal: it previews the item, locks the side menu and furniture, and
 * opens a menu whose handlers confirm, revert or store the item. The right wall is given the same
 * item data as the left wall, and only the left wall's flags drive loading, history and naming.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomPlaneManager : ContentsBehaviour
{
	// 登場させる面
	private RoomPlaneFloor planeFloor;// 床
	private RoomPlaneLWall planeLWall;// 左壁
	private RoomPlaneRWall planeRWall;// 右壁

	private RoomContext context;
	private ImagePack.ImagePacker imagePacker;
	/// <summary>
	/// An atlas that packs every plane's two edge textures. It is returned to imagePacker instead
	/// of being destroyed.
	/// </summary>
	private Texture2D edgeTexture;// エッジテクスチャ
	private Material edgeMaterial;
	/// <summary>
	/// Maps each edge name to its pixel rect in edgeTexture. CreateEdgeUvs divides these rects by
	/// the atlas size.
	/// </summary>
	private Dictionary<string, Rect> edgeInfoHash;

	/// <summary>
	/// Changes accumulate here with OR, so a later call that changes nothing cannot cancel an
	/// earlier pending change. The flag is cleared only when Trial starts a rebuild.
	/// </summary>
	private bool isTrial;// トライアルが必要か

	private RoomModalSelecterBase modalSelecter;
	private RoomContentMenu contentMenu;

	public override void OnDestroy()
	{
		if(this.edgeTexture != null) this.imagePacker.ReleaseTexture(this.edgeTexture);
		if(this.edgeMaterial != null) Destroy(this.edgeMaterial);
	}

	public void Prepare(RoomContext context)
	{
		this.context = context;

		// エッジ用マテリアル
		this.edgeMaterial = new Material(Shader.Find("Room/RoomPlane"));
		// イメージパッカー
		this.imagePacker = new ImagePack.ImagePacker();

		// 床
		this.planeFloor = RoomPlaneFloor.Load<RoomPlaneFloor>("Prefabs/Parts/Room/RoomPlaneFloor", this.transform);
		this.planeFloor.Show();
		// Each plane only captures the context and its corners here. No mesh exists until Trial
		// builds one.
		this.planeFloor.Prepare(this.context);
		// 左壁
		this.planeLWall = RoomPlaneLWall.Load<RoomPlaneLWall>("Prefabs/Parts/Room/RoomPlaneLWall", this.transform);
		this.planeLWall.Show();
		this.planeLWall.Prepare(this.context);
		// 右壁
		this.planeRWall = RoomPlaneRWall.Load<RoomPlaneRWall>("Prefabs/Parts/Room/RoomPlaneRWall", this.transform);
		this.planeRWall.Show();
		this.planeRWall.Prepare(this.context);
	}

	public void SetFloor(UserRoomItemData itemData)
	{
		this.planeFloor.SetItemData(itemData);
		// With |=, a change that is already pending stays pending.
		this.isTrial |= this.planeFloor.isChanged;
	}

	public void SetWall(UserRoomItemData itemData)
	{
		this.planeLWall.SetItemData(itemData);
		// Both walls get the same item, so the left wall's isChanged stands for the pair.
		this.planeRWall.SetItemData(itemData);
		this.isTrial |= this.planeLWall.isChanged;
	}

	public void Trial(System.Action onEnded = null)
	{
		// With nothing pending, the callback runs at once and no plane is rebuilt.
		if(!this.isTrial)
		{//末事項だがここまで処理するケースはないはず
			this.ExecuteCallBack(onEnded);
			return;
		}
		this.isTrial = false;
		List<string> resourcePaths = new List<string>();
		// Example path: "room/345.unity3d" for item id 345. The right wall needs no path of its
		// own because it shares the left wall's item.
		if(this.planeFloor.isChanged) resourcePaths.Add(string.Format("room/{0}.unity3d", this.planeFloor.itemId));
		if(this.planeLWall.isChanged) resourcePaths.Add(string.Format("room/{0}.unity3d", this.planeLWall.itemId));
		RoomResourcesPreload.instance.Set(resourcePaths, 
			() => 
			{
				// Packing replaces the whole atlas, so every plane that has an item rebuilds its
				// edge even when its plane was not changed.
				this.CreateEdgeMaterial();
				if(this.planeFloor.isChanged)
				{
					this.planeFloor.CreatePlane();
				}
				if(this.planeFloor.itemData != null) this.planeFloor.CreateEdge(this.edgeMaterial, this.edgeInfoHash);
				if(this.planeLWall.isChanged)
				{
					this.planeLWall.CreatePlane();
				}
				if(this.planeLWall.itemData != null) this.planeLWall.CreateEdge(this.edgeMaterial, this.edgeInfoHash);
				if(this.planeRWall.isChanged)
				{
					this.planeRWall.CreatePlane();
				}
				if(this.planeRWall.itemData != null) this.planeRWall.CreateEdge(this.edgeMaterial, this.edgeInfoHash);
				// isChanged is still set at this point, which lets Apply's callback check which
				// planes were replaced.
				this.ExecuteCallBack(onEnded);
			}, 
			this.context.isLaunched
		);
	}

	public void Apply(System.Action onEnded = null)
	{
		this.Trial(
			() => 
			{
				// History is written only when a real earlier item was swapped out. Example: user
				// item 5 replaced by 7 records Add(5, STORAGE) and then Add(7, ENTRY).
				if(this.planeFloor.isChanged && this.planeFloor.beforeItemData != null && this.planeFloor.itemData.user_room_item_id != this.planeFloor.beforeItemData.user_room_item_id)
				{// 床 ユーザーデータが前回と異なっている
					this.context.history.Add(this.planeFloor.beforeItemData.user_room_item_id, DEFINE_APP.ROOM.HISTOTY_TYPE.STORAGE);
					this.context.history.Add(this.planeFloor.itemData.user_room_item_id, DEFINE_APP.ROOM.HISTOTY_TYPE.ENTRY);
				}
				// Cached assets of the replaced item are removed whenever one exists, even without
				// a staged change.
				if(this.planeFloor.beforeItemData != null)
				{// 過去にアイテムがあれば破棄
					RoomResourcesCache.instance.Remove(this.planeFloor.beforeItemData.room_item_id.ToString(), true);
				}
				if(this.planeLWall.isChanged && this.planeLWall.beforeItemData != null && this.planeLWall.itemData.user_room_item_id != this.planeLWall.beforeItemData.user_room_item_id)
				{// Ｌ壁 ユーザーデータが前回と異なっている
					this.context.history.Add(this.planeLWall.beforeItemData.user_room_item_id, DEFINE_APP.ROOM.HISTOTY_TYPE.STORAGE);
					this.context.history.Add(this.planeLWall.itemData.user_room_item_id, DEFINE_APP.ROOM.HISTOTY_TYPE.ENTRY);
				}
				if(this.planeLWall.beforeItemData != null)
				{// 過去にアイテムがあれば破棄
					RoomResourcesCache.instance.Remove(this.planeLWall.beforeItemData.room_item_id.ToString(), true);
				}
				// 差し替え完了
				this.planeFloor.Complete();
				this.planeLWall.Complete();
				this.planeRWall.Complete();// Ｒ壁の確定
				this.ExecuteCallBack(onEnded);// コールバック
			}
		);
	}

	private void ExecuteCallBack(System.Action target)
	{
		if(target != null) target();
	}

	/// <summary>エッジ用のマテリアルを作成</summary>
	private void CreateEdgeMaterial()
	{
		List<Texture2D> srcTextures = new List<Texture2D>();
		RoomResourcesCache cache = RoomResourcesCache.instance;
		RoomAssets assets = null;
		// The atlas is built in the fixed order floor, left wall, right wall. Planes without item
		// data add nothing.
		if(this.planeFloor.itemData != null)
		{
			assets = cache.Get<RoomAssets>(this.planeFloor.itemId.ToString(), "reference");
			srcTextures.Add(assets.GetTexture("floor_edge1"));
			srcTextures.Add(assets.GetTexture("floor_edge2"));
		}
		if(this.planeLWall.itemData != null)
		{
			assets = cache.Get<RoomAssets>(this.planeLWall.itemId.ToString(), "reference");
			srcTextures.Add(assets.GetTexture("lwall_edge1"));
			srcTextures.Add(assets.GetTexture("lwall_edge2"));
		}
		if(this.planeRWall.itemData != null)
		{
			assets = cache.Get<RoomAssets>(this.planeRWall.itemId.ToString(), "reference");
			srcTextures.Add(assets.GetTexture("rwall_edge1"));
			srcTextures.Add(assets.GetTexture("rwall_edge2"));
		}
		// If no plane has an item, the previous atlas and rect map are kept.
		if(srcTextures.Count > 0)
		{
			// The old atlas is released before the out parameters overwrite the field.
			if(this.edgeTexture != null) this.imagePacker.ReleaseTexture(this.edgeTexture);
			this.imagePacker.PackImage(srcTextures.ToArray(), true, true, 256, 256 + 10, 0, out this.edgeTexture, out this.edgeInfoHash);
			// エッジテクスチャ確定
			this.edgeMaterial.SetTexture("_MainTex", this.edgeTexture);
		}
	}

	/// <summary>プラン配置</summary>
	public void Entry(UserRoomItemData entryItem, RoomModalSelecterBase selecter)
	{
		this.modalSelecter = selecter;
		// Any other content type stages nothing, so the Trial below returns immediately.
		switch(entryItem.mstItem.contentType)
		{
		case DEFINE_APP.ROOM.CONTENT_TYPE.PLANE_FLOOR:
			this.SetFloor(entryItem);
			break;
		case DEFINE_APP.ROOM.CONTENT_TYPE.PLANE_WALL:
			this.SetWall(entryItem);
			break;
		}
		// The preview is built before the confirmation menu opens. It is not committed until
		// Apply.
		this.Trial();
		// UI操作不可にして最終確認
		this.context.sideMenu.SetActive(false);// モーダルに飛ばすサイドメニューは閉じる
		this.context.sideMenu.SetActiveClippingButton(true);
		this.context.furnitureManager.SetRaycastTarget(false, null);// 家具操作不能
		this.OpenEntryMenu();
	}

	/// <summary>プラン配置メニューを開く</summary>
	private void OpenEntryMenu()
	{
		string itemName = string.Empty;
		// If both planes changed, the wall's name wins.
		if(this.planeFloor.isChanged) itemName = this.planeFloor.itemData.mstItem.name;
		if(this.planeLWall.isChanged) itemName = this.planeLWall.itemData.mstItem.name;
		List<RoomContentMenuItem> items = new List<RoomContentMenuItem>();
		items.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CANCEL, 10, this.OnEntryCancel));
		items.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.CONFIRM, 30, this.OnEntryConfirm));
		// The storage button is only offered for selections from the shop.
		if(this.modalSelecter != null)
		{
			switch(this.modalSelecter.selectType)
			{
			case RoomModalSelecterBase.SELECT_TYPE.SHOP:
				items.Add(new RoomContentMenuItem(DEFINE_APP.ROOM.CONTENT_MENU_ITEM_TYPE.STORAGE, 20, this.OnEntryStorage));
				break;
			}
		}
		// 最後
		this.contentMenu = this.context.OpenContentMenu(items, itemName, true);
	}

	private void EntryEnded()
	{
		this.modalSelecter = null;
		if(this.contentMenu != null)
		{
			this.contentMenu.Close();
			this.contentMenu = null;
		}
		this.context.sideMenu.SetActive(true);
		this.context.furnitureManager.SetRaycastTarget(true, null);// 家具操作可能
	}

	private void EntryConfirm(long userItemId)
	{// ショップから選択したアイテムを確定する
		// The purchased entry is looked up by user id. If its id differs from the previewed
		// item's, SetItemData makes the preview the beforeItemData.
		UserRoomItemData itemData = Cache.user.room.item[userItemId];
		if(this.planeFloor.isChanged) this.planeFloor.SetItemData(itemData);
		if(this.planeLWall.isChanged)
		{
			this.planeLWall.SetItemData(itemData);
			this.planeRWall.SetItemData(itemData);
		}
		this.EntryConfirm();
	}

	/// <summary>
	/// UpdateUserRoomData and EntryEnded run as soon as Apply returns, without waiting for Apply's
	/// callback.
	/// </summary>
	private void EntryConfirm()
	{
		this.Apply();
		this.context.UpdateUserRoomData();
		this.EntryEnded();
	}

	private void EntryStorage()
	{
		// Revert swaps the original item back in and leaves isChanged true, so Trial rebuilds the
		// plane. Apply then records the preview as STORAGE and the original as ENTRY. If there was
		// no earlier item, beforeItemData is null and nothing is swapped.
		if(this.planeFloor.isChanged)
		{// 選択した箇所を収納したときに戻せるようにする
			this.planeFloor.RevertItemData();
			this.isTrial = true;
		}
		if(this.planeLWall.isChanged)
		{// 選択した箇所を収納したときに戻せるようにする
			this.planeLWall.RevertItemData();
			this.planeRWall.RevertItemData();
			this.isTrial = true;
		}
		this.Apply();
		this.EntryEnded();
	}

	private void EntryCancel()
	{
		// The staged preview stays in place and only the menu reopens.
		this.OpenEntryMenu();
	}

	/// <summary>家具配置失敗</summary>
	private void EntryFailed()
	{
		this.EntryStorage();// 何もなかったことにしたいので収納する
	}







	// === ボタンにて呼ばれる系 ===
	private bool OnEntryConfirm()
	{
		UserRoomItemData itemData = null;
		if(this.planeFloor.isChanged) itemData = this.planeFloor.itemData;
		if(this.planeLWall.isChanged) itemData = this.planeLWall.itemData;
		// modalSelecter must be set here, or the switch throws a NullReferenceException. The
		// confirmed item is taken from whichever plane changed, with the wall winning.
		switch(this.modalSelecter.selectType)
		{
		case RoomModalSelecterBase.SELECT_TYPE.SHOP:
			RoomShopModalSelecter shopSelecter = this.modalSelecter as RoomShopModalSelecter;
			shopSelecter.SetFurnitureConfirm(this.EntryConfirm, this.EntryCancel, this.EntryFailed, itemData);
			break;
		case RoomModalSelecterBase.SELECT_TYPE.STORAGE:
			RoomStorageModalSelecter storageSelecter = this.modalSelecter as RoomStorageModalSelecter;
			// The storage item is already placed, so the selecter is closed and the preview
			// committed directly.
			storageSelecter.DestroySelecter();// アイテムは既に配置しているので普通にクローズ
			this.EntryConfirm();
			break;
		}
		return true;
	}

	private bool OnEntryStorage()
	{
		switch(this.modalSelecter.selectType)
		{
		case RoomModalSelecterBase.SELECT_TYPE.SHOP:
			RoomShopModalSelecter shopSelecter = this.modalSelecter as RoomShopModalSelecter;
			shopSelecter.PutStorageConfirm(this.EntryStorage, this.EntryCancel, this.EntryFailed);
			break;
		}
		return true;
	}

	private bool OnEntryCancel()
	{
		this.modalSelecter.ReOpenModal();
		// Reopening the modal and then storing undoes the preview by reverting to the previous
		// item.
		this.EntryFailed();// 家具が出た時点でモーダルを閉じる仕様なので失敗時と同様の処理
		return true;
	}

	private bool OnEntrySerialConfirm()
	{
		// The selecter is kept in a local first because EntryEnded, called through EntryConfirm,
		// nulls the field.
		RoomModalSelecterBase currentModalSelecter = this.modalSelecter;
		this.EntryConfirm();
		currentModalSelecter.ReOpenModal();
		return true;
	}

	// === デバッグ用ボタン ===
	public bool isShowFloor{get{ return this.planeFloor.gameObject.activeSelf; }}
	public bool isShowLWall{get{ return this.planeLWall.gameObject.activeSelf; }}
	public bool isShowRWall{get{ return this.planeRWall.gameObject.activeSelf; }}
	public void OnShowFloor()
	{
		this.planeFloor.gameObject.SetActive(!this.planeFloor.gameObject.activeSelf);
	}
	public void OnShowLWall()
	{
		this.planeLWall.gameObject.SetActive(!this.planeLWall.gameObject.activeSelf);
	}
	public void OnShowRWall()
	{
		this.planeRWall.gameObject.SetActive(!this.planeRWall.gameObject.activeSelf);
	}
}
