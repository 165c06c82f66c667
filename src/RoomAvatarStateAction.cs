/*
 * Runs one behaviour for a room avatar, then hands control back to the WAIT state through
 * Terminate. Start chooses the behaviour in a fixed priority order: a reserved action first, then
 * a pending speech line, then an action at the navigation's action point, and otherwise a weighted
 * lottery. A behaviour ends either through an animation-ended callback or through Update, which
 * waits until the timer has passed its time and isAnimationEnded is set. Reset undoes what a
 * behaviour claimed, which is the action point's isUsing flag and any changed expression.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomAvatarStateAction : RoomAvatarStateBase
{
	/// <summary>
	/// Action point used by this state; Reset clears its isUsing flag and drops the reference.
	/// </summary>
	private RoomActionPoint actionPoint;
	/** アニメーション終了フラグ */
	private bool isAnimationEnded;
	/** 表情変更フラグ */
	private bool isChangedEmotion;
	/** タイマー管理 */
	private TimeCount timer;

	public RoomAvatarStateAction(RoomContentAvatar avatar, RoomContext context)
		: base(avatar, context)
	{
	}

	public override void Clear()
	{
		// The base constructor also calls this, so a fresh state starts with the timer off and
		// isAnimationEnded true.
		Reset();
	}

	public override void Start()
	{
		// A reserved action wins over everything else, then a speech line; both return before the
		// action point or the lottery is looked at.
		if (avatar.nextAction.isPlay)
		{
			// アクション予約を実行
			ExecuteReservedAction();
			return;
		}
		else if (avatar.serif.isPlay)
		{
			// おはなしを実行
			ExecuteSerif();
			return;
		}

		// The point is stored before the check so ExecuteItemAction uses it instead of picking one
		// from the grid.
		actionPoint = avatar.navigation.actionPoint;
		bool isPutOnDecorate = true;
		isPutOnDecorate &= avatar.navigation.isExecute;
		isPutOnDecorate &= actionPoint != null;
		if (isPutOnDecorate)
		{
			// 指定されたアクションポイントでアクションを実行
			ExecuteItemAction();
			return;
		}

		// These weights map to lottery indexes 0 to 5 in this order. Index 0 (neutral) ends the
		// state at once, returning the avatar to WAIT, and so does any index outside 0 to 5.
		int[] ratios = new int[]
		{
			context.avatarActionRate.neutral,
			context.avatarActionRate.neutralEffect,
			context.avatarActionRate.pose,
			context.avatarActionRate.serif,
			context.avatarActionRate.itemAction,
			context.avatarActionRate.bothAction,
		};
		switch (context.lottery.Execute(ratios))
		{
			case 0: Terminate(); break;
			case 1: ExecuteNeutralEffect(); break;
			case 2: ExecutePose(); break;
			case 3: ExecuteSerif(); break;
			case 4: ExecuteItemAction(); break;
			case 5: ExecuteBothAction(); break;
			default: Terminate(); break;
		}
	}

	public override void Update()
	{
		if (timer.isEnabled)
		{
			timer.elapsed += Time.deltaTime;
			// Both conditions are needed. A speech that outlasts its animation waits for the
			// timer, and an animation that outlasts the timer waits for SetWaitAnimation to set
			// isAnimationEnded. Behaviours that leave the timer off end only through their own
			// callbacks.
			if (timer.elapsed > timer.time && isAnimationEnded)
			{
				Terminate();
			}
		}
	}

	protected override void Terminate()
	{
		Reset();
		avatar.NextState(RoomContentAvatar.STATE.WAIT);
	}

	private void Reset()
	{
		if (actionPoint != null)
		{
			actionPoint.isUsing = false;
			actionPoint = null;
		}
		// Only an expression that this state set is reverted to NORMAL.
		if (isChangedEmotion)
		{
			isChangedEmotion = false;
			avatar.modelRoot.SetEmotion(DEFINE_APP.AVATAR.EMOTION.NORMAL);
		}
		// True is the idle value, so Update can end a timed behaviour that plays no one-shot
		// animation.
		isAnimationEnded = true;
		timer.Clear();
	}

	private void ExecutePose()
	{
		animationUnit.Clear();
		animationUnit.isLoop = false;
		animationUnit.isPlayImmediate = true;
		animationUnit.type = GetRandomPoseAnimationType();
		// The pose behaviour uses no timer; the state ends as soon as the one-shot pose finishes.
		animationUnit.onAnimationEnded = Terminate;
		avatar.modelRoot.SetDirection(DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT, animationUnit);
	}

	private void ExecuteItemAction()
	{
		bool isSuccess = false;

		// A point is picked from the current grid only when navigation supplied none.
		if (actionPoint == null && avatar.activeGrid.actionPoints.Count >= 1)
		{
			actionPoint = avatar.activeGrid.GetActionPoint();
		}
		if (avatar.activeGrid.IsValidActionPoint(actionPoint))
		{
			IActionWithAvatar iActionWithAvatar = null;
			// A point already marked as in use yields no action, and that counts as failure.
			if (!actionPoint.isUsing)
			{
				iActionWithAvatar = actionPoint.content.GetActionWithAvatar();
			}
			if (iActionWithAvatar != null)
			{
				// The point is marked before playing so it reads as in use. Terminate is passed as
				// the end callback and releases the point through Reset.
				actionPoint.isUsing = true;
				iActionWithAvatar.PlayActionWithAvatar(avatar.modelRoot, Terminate);
				isSuccess = true;
			}
		}

		if (!isSuccess)
		{
			// The reference is dropped before Terminate so Reset does not clear isUsing on a point
			// this state never claimed.
			actionPoint = null;
			// A failed navigation target ends the navigation and goes straight to WAIT without
			// passing through Reset.
			if (avatar.navigation.isExecute)
			{
				avatar.navigation.Finish();
				avatar.NextState(RoomContentAvatar.STATE.WAIT);
			}
			else
			{
				Terminate();
			}
		}
	}

	private void ExecuteSerif()
	{
		MstCharaVoiceData mstCharaVoiceData = null;
		// Both values go to ShowSerif by ref. A null voice record afterwards ends the state;
		// otherwise serifDuration becomes the timer length.
		float serifDuration = DEFINE_APP.ROOM.SERIF_DISPLAY_MIN_TIME;
		avatar.ShowSerif(ref mstCharaVoiceData, ref serifDuration, false);
		if (mstCharaVoiceData == null)
		{
			Terminate();
			return;
		}

		isAnimationEnded = false;
		timer.isEnabled = true;
		timer.time = serifDuration;

		AnimationClip clip = null;
		// generalParam2 selects the gesture. "random" plays a random pose, any other non-empty
		// name loads a clip, and an empty name or a clip that fails to load goes straight to the
		// looping neutral. In every case the neutral loop sets isAnimationEnded, and Update ends
		// the state once the serif time has also passed.
		string animation = mstCharaVoiceData.generalParam2 ?? string.Empty;
		animationUnit.Clear();
		animationUnit.isLoop = false;
		animationUnit.isPlayImmediate = true;
		if (animation.Equals("random"))
		{
			animationUnit.type = GetRandomPoseAnimationType();
			animationUnit.onAnimationEnded = () =>
			{
				SetWaitAnimation(true);
			};
			avatar.modelRoot.SetDirection(DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT, animationUnit);
			return;
		}
		else if (!string.IsNullOrEmpty(animation))
		{
			DEFINE_APP.AVATAR.DIRECTION direction = DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT;
			// The cache key is the LEFT_FRONT direction code, an underscore and the animation
			// name, the same form that ExecuteReservedAction builds.
			string hash = DEFINE_APP.AVATAR.DIRECTION_CODE_HASH[direction] + "_";
			clip = RoomResourcesCache.instance.Get<AnimationClip>(animation, hash + animation);
		}

		if (clip != null)
		{
			animationUnit.clip = clip;
			animationUnit.onAnimationEnded = () =>
			{
				SetWaitAnimation(true);
			};
			avatar.modelRoot.SetDirection(DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT, animationUnit);
		}
		else
		{
			SetWaitAnimation(true);
		}
	}

	/// <summary>
	/// Switches to the looping neutral animation and marks the animation as ended. Passing true
	/// also turns the avatar to LEFT_FRONT; passing false keeps whatever facing a reserved action
	/// set.
	/// </summary>
	private void SetWaitAnimation(bool isLeftFront)
	{
		isAnimationEnded = true;
		animationUnit.Clear();
		animationUnit.isLoop = true;
		animationUnit.isPlayImmediate = true;
		animationUnit.type = DEFINE_APP.AVATAR.ANIMATION.NEUTRAL;
		if (isLeftFront)
		{
			avatar.modelRoot.SetDirection(DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT, animationUnit);
		}
		else
		{
			avatar.modelRoot.SetAnimation(animationUnit);
		}
	}

	private DEFINE_APP.AVATAR.ANIMATION GetRandomPoseAnimationType()
	{
		DEFINE_APP.AVATAR.ANIMATION ret = DEFINE_APP.AVATAR.ANIMATION.POSE_1;

		// ランダムでポーズを決定
		// 0:ポーズ1, 1:ポーズ2、2:ポーズ3、3:ポーズ4（特定のキャラが信頼度ランクMAXの時のみ実装）
		int ratio = 3;
		if (avatar.avatarData.trustRank >= MST_CONFIG.KISS_TRUST_RANK)
		{
			ratio++;
		}
		switch (Random.Range(0, ratio))
		{
			case 0: ret = DEFINE_APP.AVATAR.ANIMATION.POSE_1; break;
			case 1: ret = DEFINE_APP.AVATAR.ANIMATION.POSE_2; break;
			case 2: ret = DEFINE_APP.AVATAR.ANIMATION.POSE_3; break;
			case 3: ret = DEFINE_APP.AVATAR.ANIMATION.TRUST; break;
		}

		return ret;
	}

	/// <summary>
	/// Looks for a partner in WAIT on one of two diagonal neighbour cells and finds a master action
	/// for the pair. It then reserves matching halves of that action on both avatars and starts
	/// them together.
	/// </summary>
	public void ExecuteBothAction()
	{
		RoomGridFloor currentGrid = avatar.activeGrid as RoomGridFloor;
		RoomContentAvatar target = null;
		RoomGridFloorManager gridManager = context.gridFloorManager;

		// 自分を基準に、右にいるか、左にいるか。
		// 自分が左（右）の場合は以下のマスをチェック、いなければ、右（左）をチェックする。
		bool isLeft = false;
		if (target == null)
		{
			// The cell at z+1, x-1 is checked first and sets isLeft; the opposite cell at z-1, x+1
			// is checked only when the first holds no avatar.
			target = context.avatarManager.GetAvatar(gridManager.GetGrid(currentGrid.cell.z + 1, currentGrid.cell.x - 1));
			isLeft = true;
		}
		if (target == null)
		{
			target = context.avatarManager.GetAvatar(gridManager.GetGrid(currentGrid.cell.z - 1, currentGrid.cell.x + 1));
			isLeft = false;
		}
		if (target == null || !target.isStateWait)
		{
			Terminate();
			return;
		}

		int myId = avatar.avatarData.charaId;
		int enemyId = target.avatarData.charaId;
		MstAvatarBetweenActionData action = RoomUtility.GetAvatarAction(myId, enemyId);
		if (action == null)
		{
			Terminate();
			return;
		}

		const int MY_INDEX = 1;
		const int ENEMY_INDEX = 2;

		int turn1c = MY_INDEX;
		int turn2c = ENEMY_INDEX;
		bool conditionRight = false;
		// Ids of 0 or less act as wildcards. conditionRight means this avatar plays part 1 and the
		// partner plays part 2; conditionReverse swaps them and wins when both hold. Example: with
		// myId 10, enemyId 20, avatar_id1 20 and avatar_id2 0, only conditionReverse holds, so
		// this avatar plays part 2.
		conditionRight |= action.avatar_id1 <= 0 && action.avatar_id2 <= 0;
		conditionRight |= action.avatar_id1 <= 0 && action.avatar_id2 == enemyId;
		conditionRight |= action.avatar_id2 <= 0 && action.avatar_id1 == myId;
		conditionRight |= action.avatar_id1 == myId && action.avatar_id2 == enemyId;
		bool conditionReverse = false;
		conditionReverse |= action.avatar_id1 <= 0 && action.avatar_id2 == myId;
		conditionReverse |= action.avatar_id2 <= 0 && action.avatar_id1 == enemyId;
		conditionReverse |= action.avatar_id1 == enemyId && action.avatar_id2 == myId;
		if (!conditionRight && !conditionReverse)
		{
			Terminate();
			return;
		}

		if (conditionReverse)
		{
			turn1c = ENEMY_INDEX;
			turn2c = MY_INDEX;
		}

		SetNextAction(avatar, action, turn1c);
		SetNextAction(target, action, turn2c);

		RoomContentAvatar.NextActionInfo nextAction = avatar.nextAction;
		// Opposite facings are chosen for the two avatars depending on which neighbour cell held
		// the partner. This avatar starts immediately; the partner starts through its own
		// SetAction.
		nextAction.direction = isLeft ? DEFINE_APP.AVATAR.DIRECTION.RIGHT_BACK : DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT;
		ExecuteReservedAction();
		nextAction = target.nextAction;
		nextAction.direction = isLeft ? DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT : DEFINE_APP.AVATAR.DIRECTION.RIGHT_BACK;
		target.SetAction();
	}

	/// <summary>
	/// Copies part 1 or part 2 of the master row into the reservation with a fixed 5 second
	/// duration; any other index changes nothing. The avatar parameter shadows the field, so the
	/// writes go to the avatar passed in.
	/// </summary>
	private void SetNextAction(RoomContentAvatar avatar, MstAvatarBetweenActionData mst, int index)
	{
		switch (index)
		{
			case 1:
				avatar.nextAction.isPlay = true;
				avatar.nextAction.duration = 5f;
				avatar.nextAction.animationName = avatar.avatarData.mstCostume.GetAnimationName(mst.animation1);
				avatar.nextAction.emotion = mst.emotionType1;
				avatar.nextAction.balloon = mst.balloonType1;
				break;
			case 2:
				avatar.nextAction.isPlay = true;
				avatar.nextAction.duration = 5f;
				avatar.nextAction.animationName = avatar.avatarData.mstCostume.GetAnimationName(mst.animation2);
				avatar.nextAction.emotion = mst.emotionType2;
				avatar.nextAction.balloon = mst.balloonType2;
				break;
		}
	}

	/// <summary>
	/// アクション予約を実行
	/// </summary>
	public void ExecuteReservedAction()
	{
		RoomContentAvatar.NextActionInfo nextAction = avatar.nextAction;
		timer.isEnabled = true;
		// The timer length is the reservation's duration, and Update ends the state once it passes
		// and the animation has ended.
		timer.time = nextAction.duration;
		isAnimationEnded = false;

		// アクションに関連した情報の設定
		if (nextAction.balloon != DEFINE_APP.ROOM.BALLOON_TYPE.NONE)
		{
			avatar.PlayBalloon(nextAction.balloon, DEFINE_APP.ROOM.BALLOON_FORM_TYPE.SQUARE, nextAction.duration);
		}
		if (nextAction.isChangeDirection)
		{
			avatar.modelRoot.SetDirection(nextAction.direction);
		}

		AnimationClip clip = null;
		string animation = nextAction.animationName;
		// The key is built even when there is no animation name, but it is used for a lookup only
		// when the name is non-empty.
		string hash = DEFINE_APP.AVATAR.DIRECTION_CODE_HASH[nextAction.direction] + "_" + animation;
		if (!string.IsNullOrEmpty(animation))
		{
			clip = RoomResourcesCache.instance.Get<AnimationClip>(animation, hash);
		}

		// The expression is applied only with no animation or with "neutral", and it is flagged so
		// that Reset restores NORMAL later.
		if (string.IsNullOrEmpty(animation) || animation.Equals("neutral"))
		{
			isChangedEmotion = true;
			avatar.modelRoot.SetEmotion(nextAction.emotion);
		}

		if (clip != null)
		{
			// 指定のアニメーションがある場合は、アニメーションを再生後に、ニュートラルアニメーションに戻す
			clip.name = hash;
			animationUnit.Clear();
			animationUnit.clip = clip;
			animationUnit.isLoop = false;
			animationUnit.isPlayImmediate = true;
			animationUnit.onAnimationEnded = () =>
			{
				SetWaitAnimation(false);
			};
			avatar.modelRoot.SetAnimation(animationUnit);
		}
		else
		{
			// アニメーション指定がない場合は、即終了
			SetWaitAnimation(false);
		}

		// The reservation is cleared last so the next Start does not replay it.
		avatar.nextAction.Clear();
	}

	/// <summary>
	/// ニュートラル演出の実行(キャラモデルの表情、フキダシ、演出エフェクトの変化を伴うニュートラルアニメーション)
	/// </summary>
	public void ExecuteNeutralEffect()
	{
		// With no entries there is nothing to pick, so the state ends at once.
		if (DEFINE_APP.AVATAR.NEUTRAL_EMOTIONS.Count <= 0)
		{
			Terminate();
			return;
		}

		// 指定の表情を発見したら、フキダシを出し、エモーション再生、表情をセットする
		List<DEFINE_APP.AVATAR.EMOTION> emotionKeys = new List<DEFINE_APP.AVATAR.EMOTION>(DEFINE_APP.AVATAR.NEUTRAL_EMOTIONS.Keys);
		// Int Random.Range excludes Count, so the index always falls within the key list.
		DEFINE_APP.AVATAR.EMOTION key = emotionKeys[Random.Range(0, emotionKeys.Count)];
		DEFINE_APP.AVATAR.REACTION reaction = DEFINE_APP.AVATAR.NEUTRAL_EMOTIONS[key];
		avatar.modelRoot.SetEmotion(key);
		avatar.modelRoot.PlayReaction(reaction, new Vector3(0f, 180f, 0f));
		// SetWaitAnimation marks the animation as ended, so Update ends this state on the 3 second
		// timer alone.
		SetWaitAnimation(true);
		isChangedEmotion = true;
		timer.isEnabled = true;
		timer.time = 3f;
	}

	/// <summary>
	/// Timer state read by Update; Clear disables it and zeroes both times.
	/// </summary>
	private struct TimeCount
	{
		/** 時間計測の実行 */
		public bool isEnabled;
		/** 指定時間 */
		public float time;
		/** 経過時間 */
		public float elapsed;

		/// <summary>
		/// クリア。時間計測にかかわるパラメータを初期化する
		/// </summary>
		public void Clear()
		{
			isEnabled = false;
			time = 0f;
			elapsed = 0f;
		}
	}
}
