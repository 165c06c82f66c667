/*
 * A room object that shows a job object's sprite with a pooled balloon above it, and disappears
 * after one tap. Prepare sets its size from master data and starts the Create coroutine. If the
 * object is inactive at that point, OnEnable starts the coroutine later. Create waits until the
 * sprite is loaded, builds a collider and input handlers, attaches the balloon, and places the
 * object on an empty grid unless a tutorial is running. A tap sends onClickJobObject, frees the
 * grid cell and balloon, and fades the sprite. Hidden then deactivates the object and sends
 * onUnusedJobObject once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class RoomJobObject : RoomContentBase
{
		[Header("### Job Obj Parameters")]
		[SerializeField]
		private SpriteRenderer spriteRenderer;
		[SerializeField]
		private Transform root;
		[SerializeField]
		private GameImageView imageView;
		private Action<RoomJobObject> onClickJobObject;
		private Action<RoomJobObject> onUnusedJobObject;
		private RoomBalloonIndicator balloonIndicator;
		private IEnumerator createCoroutine;
		private bool isFadeOut;
		/// <summary>
		/// Returns 0 until a sprite exists. Create uses half of this height to place the balloon.
		/// </summary>
		public override float displayHeight
		{
			get
			{
				if (this.spriteRenderer == null || this.spriteRenderer.sprite == null)
				{
					return 0f;
				}
				return this.spriteRenderer.sprite.bounds.size.y;
			}
		}
		public override string contentName
		{
			get
			{
				return this.mstJobObjData.mstJobObjType.name;
			}
		}
		public int jobObjId
		{
			get;
			private set;
		}
		/// <summary>
		/// Logs and returns null when the id is missing from the master cache. The members that use
		/// it read from it directly without checking.
		/// </summary>
		public MstRoomJobObjData mstJobObjData
		{
			get
			{
				if (!Cache.mst.room.jobObj.ContainsKey(this.jobObjId))
				{
					AppDebug.LogError("[MstRoomJobObjData] m_room_job_objに存在しないキー room_job_obj_id -> " + this.jobObjId, "Develop");
					return null;
				}
				return Cache.mst.room.jobObj[this.jobObjId];
			}
		}
		public void Prepare(RoomContext context, int jobObjId, Action<RoomJobObject> onClickJobObject, Action<RoomJobObject> onUnusedJobObject)
		{
			this.jobObjId = jobObjId;
			this.onClickJobObject = onClickJobObject;
			this.onUnusedJobObject = onUnusedJobObject;
			this.Prepare(context);
		}
		/// <summary>
		/// Resets the fade flag and sprite colour because FadeOut leaves the alpha at 0 on a reused
		/// object. The coroutine is stored so OnEnable can start it if the object is inactive now.
		/// </summary>
		public override void Prepare(RoomContext context)
		{
			base.Prepare(context);
			this.isFadeOut = false;
			this.size.width = this.mstJobObjData.width;
			this.size.height = this.mstJobObjData.height;
			this.size.depth = this.mstJobObjData.depth;
			this.spriteRenderer.color = Color.white;
			this.createCoroutine = this.Create();
			if (base.gameObject.activeInHierarchy)
			{
				base.StartCoroutine(this.createCoroutine);
			}
		}
		public override void OnEnable()
		{
			if (this.createCoroutine != null)
			{
				base.StartCoroutine(this.createCoroutine);
			}
		}
		/// <summary>
		/// When the object is disabled during a fade, it hides at once, so onUnusedJobObject still
		/// fires.
		/// </summary>
		public override void OnDisable()
		{
			if (this.isFadeOut)
			{
				this.isFadeOut = false;
				this.Hidden();
			}
		}
		private IEnumerator Create()
		{
			MstRoomJobObjTypeData mstJobObjType = this.mstJobObjData.mstJobObjType;
			// The sprite is cleared and reloaded only when the image path changes. A reused object
			// with the same image skips straight past the wait loop.
			if (mstJobObjType.imagePath != this.imageView.currentFileName)
			{
				this.spriteRenderer.sprite = null;
				this.imageView.LoadImageName(mstJobObjType.imagePath, null);
			}
			// Polls once per frame until spriteRenderer.sprite is non-null. The later steps need
			// the sprite's bounds.
			while (this.spriteRenderer.sprite == null)
			{
				yield return null;
			}
			this.spriteRenderer.sprite.name = mstJobObjType.displayName;
			this.context.createCollider.Generate(this.spriteRenderer, null, delegate(Collider2D result)
			{
			});
			RoomGraphicsInputModule inputModule = RoomUtility.GetOrAddComponent<RoomGraphicsInputModule>(base.transform);
			inputModule.Prepare(this.context);
			// Old listeners are cleared before new ones are added, so a reused object does not
			// stack handlers. Click, enter and drag all collect the object.
			inputModule.ResetListener();
			inputModule.onClick += new Action<PointerEventData>(this.OnClickBalloon);
			inputModule.onEnter += new Action<PointerEventData>(this.OnClickBalloon);
			inputModule.onDrag += new Action<PointerEventData>(this.OnClickBalloon);
			this.balloonIndicator = this.context.balloonIndicatorPool.Get();
			this.balloonIndicator.Set(this, this.displayHeight * 0.5f, mstJobObjType.balloonType, DEFINE_APP.ROOM.BALLOON_FORM_TYPE.CIRCLE);
			this.balloonIndicator.inputModule.onClick += new Action<PointerEventData>(this.OnClickBalloon);
			this.balloonIndicator.inputModule.onEnter += new Action<PointerEventData>(this.OnClickBalloon);
			this.balloonIndicator.inputModule.onDrag += new Action<PointerEventData>(this.OnClickBalloon);
			// During a tutorial only the balloon is masked and the object is never aligned or
			// linked to a grid.
			if (AppMgrs.tutorial.isTutorial)
			{
				AppMgrs.tutorial.AddMaskObject(this.balloonIndicator.transform, true);
			}
			else
			{
				this.Alignment(this.context.gridFloorManager.GetEmptyGrid());
				this.LinkToGrid(true);
			}
			// Cleared so that a later OnEnable does not run creation again.
			this.createCoroutine = null;
			yield break;
		}
		/// <summary>
		/// The alpha drops by 0.06 per frame and is clamped at 0. From full opacity this takes
		/// about 17 frames (1 − 0.06 × 16 = 0.04, then clamped to 0).
		/// </summary>
		private IEnumerator FadeOut()
		{
			Color color = this.spriteRenderer.color;
			while (color.a > 0f)
			{
				color.a -= 0.06f;
				color.a = Mathf.Max(0f, color.a);
				this.spriteRenderer.color = color;
				yield return null;
			}
			this.isFadeOut = false;
			this.Hidden();
			yield break;
		}
		private void Hidden()
		{
			UtilComponent.SetActive(base.gameObject, false);
			// The callback is cleared after the call, so it fires at most once per Prepare.
			if (this.onUnusedJobObject != null)
			{
				this.onUnusedJobObject(this);
				this.onUnusedJobObject = null;
			}
		}
		/// <summary>
		/// For example, id 12, type 3, display name "Box" and balloon type 2 give
		/// "JobObject_12_3_Box (2)".
		/// </summary>
		public override void SetGameObjectName()
		{
			string text = "JobObject_";
			text = text + this.mstJobObjData.room_job_obj_id.ToString() + "_";
			text = text + this.mstJobObjData.obj_type.ToString() + "_";
			text += this.mstJobObjData.mstJobObjType.displayName;
			text = text + " (" + this.mstJobObjData.mstJobObjType.balloon_type.ToString() + ")";
			base.gameObject.name = text;
		}
		/// <summary>
		/// Does nothing without an active grid. Attaching also registers the object for draw
		/// ordering, and detaching removes it.
		/// </summary>
		public override void LinkToGrid(bool isAttach)
		{
			if (base.activeGrid != null)
			{
				if (isAttach)
				{
					base.activeGrid.AttachContent(this);
					this.context.drawOrder.Register(this, false);
				}
				else
				{
					base.activeGrid.DetachContent(this);
					this.context.drawOrder.Remove(this);
				}
			}
		}
		public override void Alignment(Vector2 pos, bool isIgnoreOutside)
		{
			this.Alignment(this.context.gridFloorManager.GetNearEmptyGrid(pos, isIgnoreOutside));
		}
		/// <summary>
		/// A null grid, for example when no empty grid is left, leaves the placement unchanged. The
		/// object detaches before moving so it is not left on the old grid. If its rect runs
		/// outside the room, AdjustFloorByRect picks another grid and the rect is rebuilt.
		/// </summary>
		public override void Alignment(RoomGridBase grid)
		{
			if (grid == null)
			{
				return;
			}
			RoomGridFloorManager gridFloorManager = this.context.gridFloorManager;
			this.LinkToGrid(false);
			this.SetActiveGrid(grid);
			this.UpdateRect();
			if (this.IsGridOutRange(this.rect))
			{
				this.SetActiveGrid(gridFloorManager.AdjustFloorByRect(base.activeGrid, this.rect));
				this.UpdateRect();
			}
			this.LinkToGrid(true);
			this.PlacementImage();
		}
		public override void UpdateRect()
		{
			RoomUtility.CreateRect(this, ref this.rect, this.cell);
			this.drawRect = this.rect;
		}
		public override void SetDrawOrder(int baseOrder)
		{
			base.SetDrawOrder(baseOrder);
			this.spriteRenderer.sortingOrder = baseOrder;
		}
		/// <summary>
		/// Valid cells run from 0 to width − 1 across and 0 to depth − 1 in depth. In a room 10
		/// wide, a right edge of 10 counts as out of range.
		/// </summary>
		private bool IsGridOutRange(RoomRect rect)
		{
			bool flag = false;
			flag |= (rect.left < 0);
			flag |= (rect.right > this.context.roomSize.width - 1);
			flag |= (rect.top > this.context.roomSize.depth - 1);
			return flag | rect.bottom < 0;
		}
		/// <summary>
		/// x is the midpoint between the top-left cell's left edge and the bottom-right cell's
		/// right edge. y is the lower of the two bottom corners' bottoms, plus the sprite pivot
		/// offset, plus entity.cell.y grid units of height.
		/// </summary>
		private void PlacementImage()
		{
			RoomGridFloor grid = this.context.gridFloorManager.GetGrid(this.rect.top, this.rect.left);
			RoomGridFloor grid2 = this.context.gridFloorManager.GetGrid(this.rect.bottom, this.rect.left);
			RoomGridFloor grid3 = this.context.gridFloorManager.GetGrid(this.rect.bottom, this.rect.right);
			Vector2 pivotOffset = RoomUtility.GetPivotOffset(this.spriteRenderer.sprite, this.context.pivot.bottom);
			float num = Mathf.Min(grid2.GetBottom().y, grid3.GetBottom().y);
			Vector3 localPosition = base.transform.localPosition;
			localPosition.x = (grid.GetLeft().x + grid3.GetRight().x) * 0.5f;
			localPosition.y = pivotOffset.y + num + this.entity.cell.y * this.context.gridUnit.height;
			base.transform.localPosition = localPosition;
		}
		private void OnClickBalloon(PointerEventData pointerEventData)
		{
			// Taps are ignored while an avatar is being held or once a fade has begun, so each
			// object is collected only once.
			if (!this.context.avatarManager.isHolding && !this.isFadeOut)
			{
				this.context.jobObjectManager.PlayTapSe(this);
				if (this.onClickJobObject != null)
				{
					this.onClickJobObject(this);
					this.onClickJobObject = null;
				}
				this.LinkToGrid(false);
				this.balloonIndicator.SetActive(false);
				this.context.balloonIndicatorPool.Restore(this.balloonIndicator);
				this.balloonIndicator = null;
				this.isFadeOut = true;
				base.StartCoroutine(this.FadeOut());
			}
		}
}
