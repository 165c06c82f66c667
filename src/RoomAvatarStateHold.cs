/*
 * Lets the player pick up an avatar and drop it on another floor grid. Start lifts the avatar 80
 * units and detaches it from its grid, OnDragging moves its active grid to the nearest empty grid
 * under the pointer, and Update eases the model toward that grid each frame. OnTouchUp sets the
 * avatar down, occupies the grid and plays a release animation. The end of that animation calls
 * Terminate, which may start navigation to a free action point before returning to WAIT.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomAvatarStateHold : RoomAvatarStateBase
{
	/** 持ち上げた高さ */
	private const float HOLD_HEIGHT = 80f;
	/** マスの切り替えがあったか */
	private bool isGridChanged;
	/** 操作のリリース状態 */
	private bool isRelease;
	/** 前回ドラッグ時の座標 */
	private Vector2 beforeDragPosition;

	public RoomAvatarStateHold(RoomContentAvatar avatar, RoomContext context)
		: base(avatar, context)
	{
	}

	public override void Clear()
	{
		isGridChanged = isRelease = false;
	}

	public override void Start()
	{
		context.gridFloorManager.SetActive(true);
		avatar.activeGrid.DetachContent(avatar);
		avatar.ForceForeground();
		context.furnitureManager.SetRaycastTarget(false);
		avatar.transform.AddLocalPositionY(HOLD_HEIGHT);
		avatar.ShowSerif("up", true);
		AppMgrs.audio.PlaySe("se_main_avatorup");

		// 操作開始時は、持ち上げている状態にする
		animationUnit.Clear();
		animationUnit.isLoop = true;
		animationUnit.isLastFrameNeutral = true;
		animationUnit.isPlayImmediate = true;
		animationUnit.type = DEFINE_APP.AVATAR.ANIMATION.HOLDING;
		avatar.modelRoot.SetDirection(DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT, animationUnit);
		avatar.modelRoot.SetActiveShadow(false);

		// Easing starts from the grid centre without the lift, so Update also carries the model up
		// toward the held height.
		beforeDragPosition = avatar.activeGrid.GetCenter();
	}

	public override void Update()
	{
		if (isRelease)
		{
			return;
		}

		Vector2 anchorPosition = avatar.activeGrid.GetCenter();
		anchorPosition.y += HOLD_HEIGHT;

		// Each frame covers 10% of the remaining gap. With anchor x at 100 and previous x at 0,
		// the model moves to 10, then 19, then 27.1.
		const float CHASE_A = 0.1f;
		const float CHASE_B = 0.9f;
		Vector2 chasePosition;
		chasePosition.x = anchorPosition.x * CHASE_A + beforeDragPosition.x * CHASE_B;
		chasePosition.y = anchorPosition.y * CHASE_A + beforeDragPosition.y * CHASE_B;

		Vector3 setAvatarPosition = avatar.transform.localPosition;
		setAvatarPosition.x = chasePosition.x;
		setAvatarPosition.y = chasePosition.y;
		avatar.transform.localPosition = setAvatarPosition;

		const float DURATION_MIN = 1f;
		// Highlighting and commits continue only while the model still moves more than 1 unit per
		// frame.
		isGridChanged = Vector2.Distance(chasePosition, beforeDragPosition) > DURATION_MIN;
		beforeDragPosition = chasePosition;
		if (avatar.activeGrid != null && isGridChanged)
		{
			avatar.activeGrid.SetHighlight(avatar, context.gridColor.permit);
			context.gridFloorManager.Commit();
			context.contentChaser.SetTarget(avatar);
		}
	}

	protected override void Terminate()
	{
		context.furnitureManager.SetRaycastTarget(true);

		// 操作終了時、空いているアクションポイントがあれば、そこへのナビゲーションを設定する
		if (avatar.activeGrid.actionPoints.Count >= 1)
		{
			// Navigation goes to the first action point that is not in use, and WAIT follows
			// either way.
			List<RoomActionPoint> points = avatar.activeGrid.actionPoints;
			for (int i = 0; i < points.Count; i++)
			{
				if (!points[i].isUsing)
				{
					avatar.Navigation(points[i]);
					break;
				}
			}
		}

		avatar.NextState(RoomContentAvatar.STATE.WAIT);
	}

	// ドラッグ座標からマスを決定。他者との重複をカバーするためにフールプルーフ
	public override void OnDragging(Vector2 position)
	{
		RoomGridBase grid = context.gridFloorManager.GetNearEmptyGrid(position, false);
		avatar.SetActiveGrid(grid);
	}

	public override void OnTouchUp()
	{
		// Setting this stops Update from easing the model away from the placed position.
		isRelease = true;
		context.gridFloorManager.SetActive(false);
		avatar.Alignment(avatar.activeGrid);
		avatar.transform.localPosition = (avatar.activeGrid as RoomGridFloor).GetBottom();
		context.drawOrder.Register(avatar, false);
		context.avatarManager.SetOccupiedGrid(avatar);

		animationUnit.Clear();
		animationUnit.isLoop = false;
		animationUnit.isLastFrameNeutral = true;
		animationUnit.isPlayImmediate = true;
		animationUnit.onAnimationEnded = Terminate;
		animationUnit.type = DEFINE_APP.AVATAR.ANIMATION.RELEASE;
		avatar.modelRoot.SetAnimation(animationUnit);
		avatar.modelRoot.SetActiveShadow(true);
		avatar.ShowSerif("down", true);
		AppMgrs.audio.PlaySe("se_main_avatordown");
	}
}
