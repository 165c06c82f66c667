/*
 * Spawns job objects from master data on timers and random rolls, collects rewards when they are
 * tapped, and sends those rewards to the server in batches. Prepare creates one Popup per master
 * entry and the object pools, and restores popups that SavePopups stored in RoomStaticData. Update
 * then advances popup timers, calls Create, and runs SaveJobObject whenever isSave is set. Taps
 * reach OnClickJobObject, which merges each reward into rewardObjects and rewardItems through
 * SetRewardData. Server results come back through OnSaveJobObjectSuccess and queue item modals on
 * popRewardStack, which are shown one at a time. Prepare must run first, because the other members
 * use the fields it creates.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class RoomJobObjectManager : ContentsBehaviour
{
	[SerializeField] private Transform parent;

	/// <summary>
	/// Spawn state for one master entry. instance is null while none is shown, loopCount counts
	/// intervals that passed without a spawn, and timer accumulates seconds toward the next
	/// interval.
	/// </summary>
	private class Popup
	{
		public MstRoomJobObjData mst;
		public RoomJobObject instance;
		public int loopCount;
		public float timer;

		public Popup(MstRoomJobObjData mst)
		{
			this.mst = mst;
			this.instance = null;
			this.Clear();
		}

		public void Clear()
		{
			this.loopCount = 0;
			this.timer = 0f;
		}
	}

	private bool isExistReward
	{
		get
		{
			// Before Prepare the lists are null, so this returns false. It is also false when only
			// objects were collected, such as a server-lottery tap; that case is saved because
			// SetRewardData sets isSave directly.
			if (this.rewardObjects == null || this.rewardItems == null) return false;

			var result = true;
			result &= (this.rewardObjects.Count >= 1);
			result &= (this.rewardItems.Count >= 1);
			return result;
		}
	}

	/// <summary>
	/// Counts taps per job object id and is sent as object_id and qty.
	/// </summary>
	private class RewardObjectData
	{
		public int objectId;
		public int qty;

		public RewardObjectData() { }

		public TreeData GetTreeData()
		{
			TreeData map = TreeData.Map;

			map["object_id"] = (TreeData)this.objectId;
			map["qty"] = (TreeData)this.qty;

			return map;
		}
	}

	/// <summary>
	/// One reward entry. itemQty is the base amount and itemQtyAtSkill the skill bonus, kept apart
	/// so they can be sent as qty and s_qty.
	/// </summary>
	private class RewardItemData : ItemInfo
	{
		public string type { get; private set; }
		public int itemQtyAtSkill { get; private set; }
		public bool serverLotteryFlg { get; private set; }
		public int totalItemQty { get { return this.itemQty + this.itemQtyAtSkill; } }
		/// <summary>
		/// exp and game_coin get fixed display labels; every other type uses the item name.
		/// </summary>
		public string rewardItemName
		{
			get
			{
				string name = string.Empty;

				switch (this.type)
				{
				case "exp":
					name = "経験値";
					break;
				case "game_coin":
					name = "ゴールド";
					break;
				default:
					name = this.itemName;
					break;
				}

				return name;
			}
		}

		/// <summary>
		/// Builds an entry from a server result map. lot_flg is optional and leaves
		/// serverLotteryFlg false when absent.
		/// </summary>
		public RewardItemData(AppData appData) : base(appData)
		{
			this.itemQty = (int)appData["qty"];
			this.itemQtyAtSkill = (int)appData["s_qty"];
			this.type = (string)appData["type"];

			if (appData.ContainsKey("lot_flg"))
			{
				this.serverLotteryFlg = ((int)appData["lot_flg"]).Equals(1);
			}

			if (this.type.Equals("game_coin"))
			{
				this.itemType = 3;
			}
		}

		/// <summary>
		/// Builds an entry from a master reward row. An itemType of 0 becomes 6, and both
		/// constructors force itemType 3 for game_coin.
		/// </summary>
		public RewardItemData(RoomJobObjRewardItemData item)
		{
			this.type = item.type;
			this.itemType = item.itemType;

			if (this.itemType == 0)
			{
				this.itemType = 6;
			}

			this.itemQty = UnityEngine.Random.Range(item.minQty, item.maxQty);
			this.itemId = item.itemId;

			if (this.type.Equals("game_coin"))
			{
				this.itemType = 3;
			}
		}

		public TreeData GetTreeData()
		{
			TreeData map = TreeData.Map;

			map["type"] = (TreeData)this.type;
			map["qty"] = (TreeData)this.itemQty;
			map["s_qty"] = (TreeData)this.itemQtyAtSkill;

			// Only item rewards carry item_type and item_id; other types are identified by type
			// alone.
			if (this.type.Equals("item"))
			{
				map["item_type"] = (TreeData)this.itemType;
				map["item_id"] = (TreeData)this.itemId;
			}

			return map;
		}

		public void AddQty(int value)
		{
			this.itemQty += value;
		}

		public void AddQtyAtSkill(int value)
		{
			this.itemQtyAtSkill += value;
		}

		/// <summary>
		/// For types other than item, a matching type is enough, so all exp rewards merge into one
		/// entry. Item rewards also need the same itemType and itemId.
		/// </summary>
		public bool Equals(RewardItemData item)
		{
			if (this.type.Equals(item.type))
			{
				if (!this.type.Equals("item")) return true;

				if (this.itemType == item.itemType && this.itemId == item.itemId)
				{
					return true;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Serves as the initial capacity of both reward lists and as the tap count of one object that
	/// forces a save.
	/// </summary>
	private const int REWARD_STACK_MAX_COUNT = 5;
	/// <summary>
	/// With 0, the first frame with a positive deltaTime after a reward exists sets isSave.
	/// </summary>
	private const float REWARD_SAVE_INTERVAL = 0f;

	private RoomContext context;
	private Dictionary<int, Popup> popupHash;
	private bool isSave;
	private float timer;
	private List<RewardObjectData> rewardObjects;
	private List<RewardItemData> rewardItems;
	private Stack<ModalDisplayOption> popRewardStack;
	private bool isOpenRewardModal;
	private DEFINE_APP.ACCESS.LOADER_TYPE loaderType;
	private Action onSaved;
	private bool isPrepared;
	private float playTapSeTime;

	private Pool<RoomItemCountTextIndicator> resultIndicatorPool;
	private Pool<RoomJobObject> jobObjectPool;

	private List<Popup> _popupList;
	/// <summary>
	/// Built once from popupHash values and cached. It shares the same Popup objects, so an
	/// instance set through either collection is seen by both.
	/// </summary>
	private List<Popup> popupList
	{
		get
		{
			if (this._popupList == null) this._popupList = new List<Popup>(this.popupHash.Values);
			return this._popupList;
		}
	}

	#region Tutorial
	private RoomTutorialJobObject tutorial;
	private int tutorialJobObjectCount;

	private int[] tutorialJobObjIds;
	private int[] tutorialPopupGridIndexes;
	#endregion

	public void SetDisplay (bool isActive)
	{
		// The parent stays hidden while the side menu is in clipping mode, even when isActive is
		// true.
		UtilComponent.SetActive(this.parent, isActive && (this.context.sideMenu.isClippingMode == false));
	}

	public void Prepare (RoomContext context)
	{
		this.context = context;
		this.isPrepared = true;
		this.playTapSeTime = 0f;
		this.timer = 0f;
		this.isSave = false;
		this.loaderType = DEFINE_APP.ACCESS.LOADER_TYPE.LOADING;
		this.onSaved = null;

		this.rewardObjects = new List<RewardObjectData>(REWARD_STACK_MAX_COUNT);
		this.rewardItems = new List<RewardItemData>(REWARD_STACK_MAX_COUNT);
		this.popRewardStack = new Stack<ModalDisplayOption>();
		this.isOpenRewardModal = false;

		this.popupHash = new Dictionary<int, Popup>();
		foreach (var mst in Cache.mst.room.jobObj.Values)
		{
			this.popupHash.Add(mst.room_job_obj_id, new Popup(mst));
		}

		this.resultIndicatorPool = new Pool<RoomItemCountTextIndicator>(5);
		this.resultIndicatorPool.SetDelegateOfCreate(index =>
		{
			return this.context.indicatorManager.Create<RoomItemCountTextIndicator>(DEFINE_APP.ROOM.INDICATOR.ITEM_COUNT_TEXT);
		});
		this.resultIndicatorPool.SetDelegateOfDelete(poolInstance =>
		{
			this.context.indicatorManager.Delete(poolInstance);
		});
		this.resultIndicatorPool.Preload();

		// Both pools are created before the early return below, because PlayTutorial and
		// OnUnusedJobObject still use jobObjectPool while the component is disabled.
		this.jobObjectPool = new Pool<RoomJobObject>(8);
		this.jobObjectPool.SetDelegateOfCreate(index =>
		{
			return PrefabBehaviour.Load<RoomJobObject>("Prefabs/Parts/Room/RoomJobObject", this.parent, true, null);
		});
		this.jobObjectPool.SetDelegateOfDelete(poolInstance =>
		{
			UtilComponent.DestroyObj(poolInstance.gameObject);
		});

		// Disabling the component stops Update, so non-owners and tutorials get no timed spawns
		// and no restored popups.
		if (!this.context.isOwner || AppMgrs.tutorial.isTutorial)
		{
			this.enabled = false;
			return;
		}

		RoomJobObject jobObject = null;
		// savePopJobObjectIds and savePopJobObjectGridIndexes are parallel lists, so entry i is
		// placed on the grid stored at index i. Each object is unlinked, aligned to that grid,
		// then linked again.
		for (int i = 0; i < RoomStaticData.savePopJobObjectIds.Count; i ++)
		{
			foreach (var kv in this.popupHash)
			{
				if (kv.Key == RoomStaticData.savePopJobObjectIds[i])
				{
					this.Create(kv.Value);

					jobObject = kv.Value.instance;
					jobObject.LinkToGrid(false);
					jobObject.Alignment(this.context.gridFloorManager.GetGrid(RoomStaticData.savePopJobObjectGridIndexes[i]));
					jobObject.LinkToGrid(true);
					break;
				}
			}
		}
	}

	public void Save (Action onSaved)
	{
		this.onSaved = onSaved;
		// With no tapped objects there is nothing to send, so the callback runs at once. Otherwise
		// it runs after the server reply, through OnSaveJobObjectSuccess.
		if (this.rewardObjects.Count >= 1)
		{
			this.SaveJobObject();
		}
		else
		{
			// 何も報酬が無ければ即終了
			if (this.onSaved != null)
			{
				this.onSaved();
				this.onSaved = null;
			}
		}
	}

	// 出ているポップアップの情報をスタティックデータに保存する
	public void SavePopups ()
	{
		// Both lists are cleared first so they describe only the popups shown now, and they are
		// filled in step so Prepare can pair them by index.
		RoomStaticData.savePopJobObjectIds.Clear();
		RoomStaticData.savePopJobObjectGridIndexes.Clear();
		for (int i = 0; i < this.popupList.Count; i ++)
		{
			if (this.popupList[i].instance != null)
			{
				RoomStaticData.savePopJobObjectIds.Add(this.popupList[i].mst.room_job_obj_id);
				RoomStaticData.savePopJobObjectGridIndexes.Add(this.popupList[i].instance.activeGrid.index);
			}
		}
	}

	private void Update ()
	{
		// Saving and the reward modal run before the IsProcess check, so they continue even on
		// frames where that check skips spawning.
		if (!this.isPrepared) return;

		// Save Update
		if (this.isExistReward && !this.isSave)
		{
			this.timer += Time.deltaTime;
			if (this.timer > REWARD_SAVE_INTERVAL)
			{
				this.timer = 0f;
				this.isSave = true;
			}
		}

		// Save
		if (this.isSave)
		{
			this.SaveJobObject();
		}

		// Reward Stack
		if (this.isOpenRewardModal == false && this.popRewardStack.Count >= 1)
		{
			// Only one reward modal is open at a time; its close callback clears
			// isOpenRewardModal. The stack shows the newest reward first.
			AppMgrs.scene.ShowModal(this.popRewardStack.Pop());
			this.isOpenRewardModal = true;
		}

		// Check Process
		if (this.IsProcess(false, false, true)) return;

		if (this.popupHash != null)
		{
			Popup popup;
			for (int i = 0; i < this.popupList.Count; i ++)
			{
				popup = this.popupList[i];

				// Check Exist
				if (popup.instance != null) continue;

				// A popup's timer advances only while it has no instance on screen.
				popup.timer += Time.deltaTime;
				if (popup.timer > popup.mst.interval)
				{
					popup.timer = 0f;
					popup.loopCount ++;
					// For example, with max_loop 3 the third interval spawns the object without a
					// roll. Earlier intervals roll 0 to 9999: probability 500 plus a skill rate of
					// 100 spawns when rnd1 is below 600, a 6 percent chance.
					if (popup.loopCount >= popup.mst.max_loop)
					{
						this.Create(popup);
					}
					else
					{
						// ランダムに出現
						int rnd1 = UnityEngine.Random.Range(0, 10000);
						int rnd2 = RoomFormula.Skill.JobObject.GetPopupAddRate(popup.mst.room_job_obj_id);
						if (rnd1 < popup.mst.probability + rnd2)
						{
							this.Create(popup);
						}
					}
				}
			}
		}
	}

	private void Create (Popup popup)
	{
		// Resetting the counters here makes the next spawn cycle start from zero once this
		// instance is returned to the pool.
		popup.Clear();

		popup.instance = this.jobObjectPool.Get();
		popup.instance.Show();
		popup.instance.Prepare(this.context, popup.mst.room_job_obj_id, this.OnClickJobObject, this.OnUnusedJobObject);
	}

	private void SetRewardData (RoomJobObject target)
	{
		MstRoomJobObjData mstJobObjData = target.mstJobObjData;

		RewardObjectData rewardObject = new RewardObjectData();
		rewardObject.objectId = mstJobObjData.room_job_obj_id;
		rewardObject.qty = 1;

		bool isExist = false;

		// Each tap adds one to an existing entry for the same object id, or adds a new entry with
		// qty 1.
		for (int i = 0; i < this.rewardObjects.Count; i ++)
		{
			if (this.rewardObjects[i].objectId == rewardObject.objectId)
			{
				this.rewardObjects[i].qty ++;
				isExist = true;
				break;
			}
		}

		if (!isExist)
		{
			this.rewardObjects.Add(rewardObject);
		}

		// アイテムの抽選
		if (!mstJobObjData.server_lottery_flg && mstJobObjData.itemInfo.Count >= 1)
		{
			int[] seeds = new int[mstJobObjData.itemInfo.Count];
			for (int i = 0; i < mstJobObjData.itemInfo.Count; i ++)
			{
				seeds[i] = mstJobObjData.itemInfo[i].weight;
			}

			int index = context.lottery.Execute(seeds);
			RewardItemData rewardItem = new RewardItemData(mstJobObjData.itemInfo[index]);

			// スキル補正
			int rewardItemQty = 0;
			// The skill bonus is computed from the base quantity and kept in itemQtyAtSkill,
			// separate from itemQty.
			rewardItemQty = RoomFormula.Skill.JobObject.GetRewardRatioUpCount(mstJobObjData.room_job_obj_id, rewardItem.itemQty);
			rewardItemQty += RoomFormula.Skill.JobObject.GetRewardCountUpCount(mstJobObjData.room_job_obj_id);
			rewardItem.AddQtyAtSkill(rewardItemQty);

			isExist = false;

			for (int i = 0; i < this.rewardItems.Count; i ++)
			{
				if (this.rewardItems[i].Equals(rewardItem))
				{
					this.rewardItems[i].AddQty(rewardItem.itemQty);
					this.rewardItems[i].AddQtyAtSkill(rewardItem.itemQtyAtSkill);
					isExist = true;
					break;
				}
			}

			if (!isExist)
			{
				this.rewardItems.Add(rewardItem);
			}

			// The floating text shows this tap's own total, not the merged amount in rewardItems.
			this.PopRewardItemText(target, rewardItem);
		}

		// A server-lottery tap, or any object reaching REWARD_STACK_MAX_COUNT taps, makes the next
		// Update save. Resetting timer restarts the interval count after every tap.
		this.isSave |= mstJobObjData.server_lottery_flg;

		for (int i = 0; i < this.rewardObjects.Count; i ++)
		{
			this.isSave |= (this.rewardObjects[i].qty >= RoomJobObjectManager.REWARD_STACK_MAX_COUNT);
		}

		this.timer = 0f;
	}

	private void PopRewardItemText (RoomJobObject target, RewardItemData item)
	{
		if (target == null || item == null) return;

		switch (item.type)
		{
		case "exp":
		case "game_coin":
			// The indicator is placed at the object's local position and returns to its pool in
			// its own completion callback.
			var countIndicator = this.resultIndicatorPool.Get();
			var position = target.transform.localPosition;
			countIndicator.Set(position, false, item.totalItemQty, item.type, true, () =>
			{
				this.resultIndicatorPool.Restore(countIndicator);
			});
			break;
		default:
			this.PopRewardItemEffect(item);
			break;
		}
	}

	private void PopRewardItemEffect (RewardItemData item)
	{
		this.popRewardStack.Push(new RoomJobObjectGetItemModalDisplayOption(item, item.totalItemQty, () =>
			{
				this.isOpenRewardModal = false;
			}));
	}

	public void PlayTapSe (RoomJobObject jobObject)
	{
		// Tap sounds are limited to one per 0.1 seconds of real time; balloon types not listed
		// here play nothing.
		if (Time.realtimeSinceStartup - this.playTapSeTime > 0.1f)
		{
			this.playTapSeTime = Time.realtimeSinceStartup;
			var balloonType = jobObject.mstJobObjData.mstJobObjType.balloonType;
			switch (balloonType)
			{
			case DEFINE_APP.ROOM.BALLOON_TYPE.GARBAGE:
				AppMgrs.audio.PlaySe("se_main_obj_dust", null, Cache.CACHE_TYPE.PANEL);
				break;
			case DEFINE_APP.ROOM.BALLOON_TYPE.LOST:
				AppMgrs.audio.PlaySe("se_main_obj_behind", null, Cache.CACHE_TYPE.PANEL);
				break;
			case DEFINE_APP.ROOM.BALLOON_TYPE.DELIVERY:
				AppMgrs.audio.PlaySe("se_main_obj_delivery", null, Cache.CACHE_TYPE.PANEL);
				break;
			}
		}
	}

	private void SaveJobObject ()
	{
		// Builds a data map holding objects and items arrays, serializes it to JSON, and sends it
		// together with the user id.
		TreeData data = TreeData.Map;
		data["data"] = TreeData.Map;
		data["data"]["objects"] = TreeData.Array;
		data["data"]["items"] = TreeData.Array;

		for (int i = 0; i < this.rewardObjects.Count; i ++)
		{
			data["data"]["objects"][-1] = this.rewardObjects[i].GetTreeData();
		}

		for (int i = 0; i < this.rewardItems.Count; i ++)
		{
			data["data"]["items"][-1] = this.rewardItems[i].GetTreeData();
		}

		string str = Json.Serialize(AppDataDump.GetObject(data));

		Dictionary<object, object> param;
		param = new Dictionary<object, object>()
		{
			{ "user_id", Cache.user.param.userId },
			{ "data", str },
		};

		// The batch is cleared right after the request is issued, without waiting for the reply,
		// so later taps start a new batch. loaderType returns to plain LOADING.
		this.context.connecter.AccessSet("room/status/save_job_object", param, this.OnSaveJobObjectSuccess, null, this.loaderType, false, false);

		this.isSave = false;
		this.rewardObjects.Clear();
		this.rewardItems.Clear();
		this.loaderType = DEFINE_APP.ACCESS.LOADER_TYPE.LOADING;
	}

	private void OnSaveJobObjectSuccess (ServerAccess access, AppData appData)
	{
		AppData data = appData["action"]["result"];

		// The result may be an array, in which case its first element is used, or a map. Only a
		// map produces a reward modal.
		if (data != null && data.isArray) data = data[0];

		if (data != null && data.isMap)
		{
			RewardItemData rewardItem = new RewardItemData(data);
			this.PopRewardItemEffect(rewardItem);
		}

		// User parameters are refreshed, with onSaved passed along as the callback.
		UserParamDataView.UpdateUserParamData(true, this.onSaved);
	}

	private void OnClickJobObject (RoomJobObject target)
	{
		if (target != null)
		{
			this.SetRewardData(target);

			// COLLIDER is added only when loaderType is still plain LOADING and the tapped object
			// uses the server lottery. The next SaveJobObject request then carries the extra flag.
			bool isLocking = true;
			isLocking &= (this.loaderType == DEFINE_APP.ACCESS.LOADER_TYPE.LOADING);
			isLocking &= (target.mstJobObjData.server_lottery_flg);

			if (isLocking)
			{
				this.loaderType |= DEFINE_APP.ACCESS.LOADER_TYPE.COLLIDER;
			}
		}
	}

	private void OnUnusedJobObject (RoomJobObject target)
	{
		if (target != null)
		{
			int objId = target.jobObjId;
			// Clearing the popup's instance lets Update start counting again for that master
			// entry.
			if (this.popupHash.ContainsKey(objId))
			{
				this.popupHash[objId].instance = null;
			}

			target.gameObject.name = "JobObject (Pool)";
			this.jobObjectPool.Restore(target);
		}
	}

	public void OnFurnitureMoved (RoomFurnitureBase furniture, bool isForceUpdate)
	{
		bool result = false;
		// Runs when forced, or when floor furniture was actually moved.
		result |= isForceUpdate;
		result |= (RoomUtility.IsFurnitureFloor(furniture) && furniture.isMoved);

		if (this.isPrepared && result)
		{
			RoomJobObject target;
			for (int i = 0; i < this.popupList.Count; i ++)
			{
				target = this.popupList[i].instance;
				if (target != null)
				{
					// Each shown object that overlaps the furniture moves to the empty grid
					// nearest its current grid centre.
					if (RoomUtility.IsOverlapRect(target.rect, furniture.rect))
					{
						Vector2 position = target.activeGrid.GetCenter();
						target.Alignment(this.context.gridFloorManager.GetNearEmptyGrid(position, false));
					}
				}
			}
		}
	}

	#region Debug
	public void PopJobObjectAll ()
	{
		for (int i = 0; i < this.popupList.Count; i ++)
		{
			// Spawns every popup that is not currently shown.
			if (this.popupList[i].instance == null) this.Create(this.popupList[i]);
		}
	}
	#endregion

	#region Tutorial
	public void PlayTutorial (int[] jobObjIds, int[] popupGridIndexes, Action onSaved)
	{
		this.onSaved = onSaved;
		this.tutorialJobObjIds = jobObjIds;
		this.tutorialPopupGridIndexes = popupGridIndexes;
		// The tutorial prefab is shown and masked. When it finishes playing,
		// OnPopTutorialJobObjects places the objects.
		this.tutorial = PrefabBehaviour.Load<RoomTutorialJobObject>("Prefabs/Parts/Room/Tutorial/RoomTutorialJobObject", this.context.canvasDynamic, true, null);
		this.tutorial.Show();
		this.tutorial.Play(this.OnPopTutorialJobObjects);
		AppMgrs.tutorial.AddMaskObject(this.tutorial.transform, true);
	}

	private void OnPopTutorialJobObjects ()
	{
		int objId;
		for (int i = 0; i < this.tutorialJobObjIds.Length; i ++)
		{
			objId = this.tutorialJobObjIds[i];
			if (Cache.mst.room.jobObj.ContainsKey(objId))
			{
				RoomJobObject jobObject = this.jobObjectPool.Get();
				// Tutorial objects are not created through Create, so no Popup records them; they
				// use their own tap handler.
				jobObject.Prepare(this.context, Cache.mst.room.jobObj[objId].room_job_obj_id, this.OnClickTutorialJobObject, this.OnUnusedJobObject);

				RoomGridBase grid = null;
				// Grid indexes are paired with ids by position. A missing index or a null grid
				// falls back to GetEmptyGrid(6).
				if (i < this.tutorialPopupGridIndexes.Length)
				{
					int gridIndex = this.tutorialPopupGridIndexes[i];
					grid = this.context.gridFloorManager.GetGrid(gridIndex);
				}
				if (grid == null)
				{
					grid = this.context.gridFloorManager.GetEmptyGrid(6);
				}

				jobObject.Alignment(grid);
				jobObject.LinkToGrid(true);
				AppMgrs.tutorial.AddMaskObject(jobObject.transform, TutorialViewer.ARROW_DIRECTION.RIGHT, new Vector2(100f, 100f));
				this.tutorialJobObjectCount ++;
			}
		}
	}

	private void OnClickTutorialJobObject (RoomJobObject target)
	{
		this.OnClickJobObject(target);

		// When the last tutorial object is tapped, the collected rewards are sent at once, without
		// waiting for isSave.
		this.tutorialJobObjectCount --;
		if (this.tutorialJobObjectCount <= 0)
		{
			// Save
			this.SaveJobObject();
		}
	}
	#endregion
}
