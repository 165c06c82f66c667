/*
 * Walks an avatar step by step along a grid route to a target grid, then chooses the next state.
 * Start picks the target, which is the navigation goal, the nearest empty grid when escaping a
 * non-empty grid, or a grid from GetEmptyGrid. It then builds the route, marks the target as
 * occupied and begins the first step. Update interpolates between grid bottoms over
 * DURATION_TIME_WALK seconds per step and calls SetNextGrid at each arrival, where IsNextMove
 * decides whether the walk continues. Terminate occupies the grid reached and routes to ACTION or
 * WAIT depending on navigation and pending actions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoomAvatarStateMove : RoomAvatarStateBase
{
	/// <summary>
	/// 移動にかかる時間
	/// </summary>
	public const float DURATION_TIME_WALK = 0.6f;

	// 目的地
	private RoomGridFloor targetGrid;
	// 次の目的地
	private RoomGridFloor nextGrid;
	// 前回通った目的地
	private RoomGridFloor latestGrid;
	// 目的地までのスタック
	private RoomGridFloor[] routeGrids;
	// ルートのカーソル
	private int routeCursor;

	// 移動中のポジション
	private Vector3 from;
	private Vector3 to;
	/// <summary>
	/// These are the per-step clock and step length. SetAvatarAnimation sets duration once, and
	/// every later step reuses it.
	/// </summary>
	private float timer;
	private float duration;

	// 退避用の処理(目的地までのルートを無視して、その場から一番近いグリッドへ移動する)
	private bool isObstacleEscape;
	// 移動開始しているか
	private bool isStarted;
	// 移動開始地点を向いてるか
	private bool isAlignment;

	public RoomAvatarStateMove(RoomContentAvatar avatar, RoomContext context)
		: base(avatar, context)
	{
	}

	public override void Clear()
	{
		isStarted = false;
		isObstacleEscape = false;
		isAlignment = false;
		targetGrid = null;
		nextGrid = null;
		latestGrid = null;
		routeGrids = null;
		routeCursor = 0;
		timer = 0f;
	}

	public override void Start()
	{
		// 現在のマスが空いていない場合は、退避開始
		isObstacleEscape = !avatar.activeGrid.IsEmpty();

		// 移動先のマスの決定
		if (!SetTargetGrid())
		{
			Terminate();
			return;
		}

		// 目的地に到達するためのマスのスタックを求める
		if (!SetRouteStack())
		{
			Terminate();
			return;
		}

		// 現在のマスから移動する。またマスの占有者も変更する
		context.avatarManager.SetOccupiedGrid(avatar.avatarData.charaId, targetGrid);

		// 開始していない場合は、移動アニメーション処理を加える
		if (!isStarted)
		{
			isStarted = true;
			// The first route entry becomes the step target and the cursor moves past it; if the
			// step is refused, the state ends at once.
			nextGrid = routeGrids[routeCursor];
			routeCursor++;
			if (IsNextMove())
			{
				SetMove();
				SetAvatarAnimation();
			}
			else
			{
				Terminate();
			}
		}

		if (context.avatarManager.isShowAvatarMoveRoute)
		{
			DisplayMoveRoute();
		}
	}

	public override void Update()
	{
		const float AlignmentPoint = 0.5f; // 正面を向く位置。0.5fなら移動経過時間の半分で正面を向く。

		if (timer < duration)
		{
			// 移動処理
			timer += Time.deltaTime;
			if (timer >= duration * AlignmentPoint && !isAlignment)
			{
				// 丁度真ん中位で移動後のマスの手前を向くように
				isAlignment = true;
				avatar.Alignment(nextGrid);
				// The draw order is re-registered right after alignment so that sorting follows
				// the grid being entered.
				context.drawOrder.Register(avatar, false);
			}
			// The rate runs from 0 to 1 over the step: a timer of 0.3 out of 0.6 gives 0.5, the
			// midpoint between from and to.
			float rate = (1f / duration) * timer;
			float x = LinearPoint(from.x, to.x, rate);
			float y = LinearPoint(from.y, to.y, rate);
			avatar.SetPosition(x, y);
		}
		else
		{
			avatar.SetPosition(to);
			SetNextGrid();
		}

		// A null nextGrid here means the route has ended or the next step was refused.
		if (nextGrid == null)
		{
			Terminate();
			return;
		}
	}

	private bool SetTargetGrid()
	{
		RoomGridFloor grid = null;

		if (avatar.navigation.isExecute)
		{
			// ナビゲーションによる移動が行われている場合は、その目標マスを目的地にする
			grid = avatar.navigation.targetGrid;
		}
		else if (isObstacleEscape)
		{
			// もし、退避モードの場合は、現在のマスから、近いマスを目的地にする
			grid = context.gridFloorManager.GetNearEmptyGrid(avatar.activeGrid.GetCenter(), false);
		}
		else
		{
			// Outside navigation and escape mode, the target comes from GetEmptyGrid, which is
			// given the occupied grid list.
			grid = context.gridFloorManager.GetEmptyGrid(context.avatarManager.occupiedGrids);
		}

		if (grid != null)
		{
			targetGrid = grid;
			// An avatar already standing on the target has reached it without a step.
			if (IsEqualsGrid(grid, avatar.activeGrid))
			{
				latestGrid = grid;
			}
		}

		// Returns false only when no target has been found.
		return targetGrid != null;
	}

	private bool SetRouteStack()
	{
		// Routing starts from the grid being entered when a step is in progress, and otherwise
		// from the current grid.
		RoomGridFloor start = (nextGrid != null) ? nextGrid : avatar.activeGrid as RoomGridFloor;
		Stack<RoomGridFloor> stack = context.gridFloorManager.GetRoute(start, targetGrid, isObstacleEscape);
		if (stack != null && stack.Count >= 1)
		{
			routeCursor = 0;
			// Stack.ToArray lists items in pop order, so index 0 is the top of the stack and the
			// first step.
			routeGrids = stack.ToArray();
		}

		// An empty or null result leaves the earlier routeGrids in place, so the check is made on
		// the field.
		return IsExistRoute(routeGrids);
	}

	private bool IsExistRoute(RoomGridFloor[] routeGrids)
	{
		if (routeGrids == null)
		{
			return false;
		}
		return routeGrids.Length >= 1;
	}

	private bool IsNextMove()
	{
		if (nextGrid == null)
		{
			return false;
		}

		if (isObstacleEscape)
		{
			// 退避モードのときは、他のアバターを無視
			return true;
		}

		// おはなし・アクション予約がある場合は移動しない
		if (avatar.serif.isPlay || avatar.nextAction.isPlay)
		{
			return false;
		}

		// 前を塞がれていないかを考慮
		bool isAllAvatars = routeGrids.Length >= 1 ? true : false;
		for (int i = Mathf.Max(routeCursor - 1, 0); i < routeGrids.Length; i++)
		{
			isAllAvatars &= routeGrids[i].IsAvatar(avatar);
		}

		if (isAllAvatars)
		{
			return false;
		}

		// 次のマスが埋まっている場合は移動しない
		return nextGrid.IsEmpty();
	}

	private void SetNextGrid()
	{
		// 直前に到達したマスを記録
		latestGrid = nextGrid;

		// 次へ移動するために、スタックから次の目的地を取得
		do
		{
			// 次のマスを初期化
			nextGrid = null;
			// Entries equal to the grid just reached are skipped. The cursor advances even past
			// the end, where nextGrid stays null and IsEqualsGrid returns false, ending the loop.
			if (IsExistRoute(routeGrids))
			{
				// 配列要素の限界だったら、nextGridはnullのままで移動終了処理を実行させる
				if (routeCursor < routeGrids.Length)
				{
					// 次の移動先を取得
					nextGrid = routeGrids[routeCursor];
				}
				// 移動先が取得できた時、できなかった時でカーソルを進める
				routeCursor++;
			}
		} while (IsEqualsGrid(latestGrid, nextGrid));

		if (IsNextMove())
		{
			// 移動パラメータを毎回初期化する
			SetMove();
			// SetMove reads from the current transform, so each step starts exactly where the last
			// one ended.
			avatar.SetPosition(from);
			SetAvatarDirection();
		}
		else
		{
			// A refused or finished step drops the whole route, and Update reads this as the end
			// of the walk.
			nextGrid = null;
			routeCursor = 0;
			routeGrids = null;
		}
	}

	private bool IsEqualsGrid(RoomGridBase grid1, RoomGridBase grid2)
	{
		if (grid1 == null || grid2 == null)
		{
			return false;
		}
		// Grids compare by index; a null on either side never counts as equal.
		return grid1.index == grid2.index;
	}

	private void SetMove()
	{
		from = avatar.transform.localPosition;
		to = nextGrid.GetBottom();
		timer = 0f;
		isAlignment = false;
	}

	private float LinearPoint(float start, float end, float t)
	{
		// １次ベジェ曲線の応用式を採用
		return (1.0f - t) * start + t * end;
	}

	private void SetAvatarAnimation()
	{
		animationUnit.Clear();
		animationUnit.isLoop = true;
		animationUnit.isPlayImmediate = true;
		animationUnit.type = DEFINE_APP.AVATAR.ANIMATION.WALK;
		duration = DURATION_TIME_WALK;

		// 現在のマスと次のマスから、向きを決める
		DEFINE_APP.AVATAR.DIRECTION direction = GetAvatarDirection(avatar.activeGrid, nextGrid);

		avatar.modelRoot.SetDirection(direction, animationUnit);
	}

	private DEFINE_APP.AVATAR.DIRECTION GetAvatarDirection(RoomGridBase current, RoomGridBase next)
	{
		// マスの差分を見て、対象者をどの方向に向かせるか判断する
		DEFINE_APP.AVATAR.DIRECTION direction = DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT;
		RoomAxis delta;
		delta.x = next.cell.x - current.cell.x;
		delta.y = 0;
		delta.z = next.cell.z - current.cell.z;
		// A change in x wins over a change in z. x -1 faces LEFT_FRONT and x +1 faces RIGHT_BACK;
		// otherwise z -1 faces RIGHT_FRONT and z +1 faces LEFT_BACK. No change keeps LEFT_FRONT.
		if (delta.x < 0)
		{
			direction = DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT;
		}
		else if (delta.x > 0)
		{
			direction = DEFINE_APP.AVATAR.DIRECTION.RIGHT_BACK;
		}
		else if (delta.z < 0)
		{
			direction = DEFINE_APP.AVATAR.DIRECTION.RIGHT_FRONT;
		}
		else if (delta.z > 0)
		{
			direction = DEFINE_APP.AVATAR.DIRECTION.LEFT_BACK;
		}
		return direction;
	}

	private void SetAvatarDirection()
	{
		DEFINE_APP.AVATAR.DIRECTION direction = GetAvatarDirection(avatar.activeGrid, nextGrid);
		avatar.modelRoot.SetDirectionNaturally(direction);
	}

	private bool IsNavigationSuccess()
	{
		// Success needs a running navigation with a target, no step left, and a last reached grid
		// whose index matches the target's.
		bool result = true;
		result &= avatar.navigation.isExecute;
		result &= avatar.navigation.targetGrid != null;
		result &= nextGrid == null;

		if (result && latestGrid != null)
		{
			return latestGrid.index == avatar.navigation.targetGrid.index;
		}

		return false;
	}

	protected override void Terminate()
	{
		// 移動終了し、マスを占有する
		context.avatarManager.SetOccupiedGrid(avatar);

		// Reaching the navigation's action point goes to ACTION, where Start uses that point,
		// while a failed navigation is finished and goes to WAIT. A success without an action
		// point falls through to the checks below.
		if (avatar.navigation.isExecute)
		{
			bool isNavigateSuccess = IsNavigationSuccess();
			if (isNavigateSuccess && avatar.navigation.actionPoint != null)
			{
				avatar.NextState(RoomContentAvatar.STATE.ACTION);
				return;
			}
			else if (!isNavigateSuccess)
			{
				avatar.navigation.Finish();
				avatar.NextState(RoomContentAvatar.STATE.WAIT);
				return;
			}
		}
		if (avatar.serif.isPlay || avatar.nextAction.isPlay)
		{
			avatar.NextState(RoomContentAvatar.STATE.ACTION);
			return;
		}

		// 移動した後で、ふわふわするか、おはなし・アクションを行うかでランダムで決定する。
		int ratio = Random.Range(0, 2);
		// Random.Range(0, 2) returns 0 or 1, so WAIT and ACTION are equally likely.
		if (ratio == 0)
		{
			avatar.NextState(RoomContentAvatar.STATE.WAIT);
		}
		else
		{
			avatar.NextState(RoomContentAvatar.STATE.ACTION);
		}
	}

	private void DisplayMoveRoute()
	{
		// Only the avatar under the selection cursor draws its route. Route grids are green and
		// the target is blue; the next step is red, or the first route grid is red when no step is
		// pending.
		RoomContentAvatar content = context.avatarManager.selectCursor.content as RoomContentAvatar;
		if (content == null || content.avatarData.charaId != avatar.avatarData.charaId)
		{
			return;
		}

		if (IsExistRoute(routeGrids))
		{
			for (int i = 0; i < routeGrids.Length; i++)
			{
				routeGrids[i].SetHighlight();
				routeGrids[i].SetColor(Color.green);
			}

			if (targetGrid != null)
			{
				targetGrid.SetHighlight();
				targetGrid.SetColor(Color.blue);
			}

			if (nextGrid != null)
			{
				nextGrid.SetHighlight();
				nextGrid.SetColor(Color.red);
			}
			else if (routeGrids.Length >= 1)
			{
				routeGrids[0].SetColor(Color.red);
			}

			context.gridFloorManager.SetActive(true);
			context.gridFloorManager.Commit();
		}
	}
}
