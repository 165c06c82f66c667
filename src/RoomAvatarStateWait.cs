/*
 * Keeps an avatar idle on a looping neutral animation for a random 0.5 to 3 seconds, then picks
 * the next state. Update stops counting while avatar select mode is on. Terminate sends the avatar
 * to MOVE when its grid is not empty and to ACTION when a speech line or reserved action is
 * pending. Otherwise it picks MOVE or ACTION with equal chance.
 */
using UnityEngine;

public class RoomAvatarStateWait : RoomAvatarStateBase
{
	// アバターが動き回るのを抑えるための、基本経過ウェイト(0.5f)＋ランダムウェイト(0f〜3f)
	/** 最小経過時間 */
	private const float MIN_WAIT_TIME = 0.5f;
	/** 最大経過時間 */
	private const float MAX_WAIT_TIME = 3f;

	/** 経過時間収集用タイマー */
	private float timer;
	/** 最小経過時間から最大経過時間間に収まる乱数間隔 */
	private float waitTime;

	public RoomAvatarStateWait(RoomContentAvatar avatar, RoomContext context)
		: base(avatar, context)
	{
	}

	public override void Clear()
	{
		timer = 0f;
	}

	public override void Start()
	{
		// The float overload of Random.Range can return either bound.
		waitTime = Random.Range(MIN_WAIT_TIME, MAX_WAIT_TIME);

		// 待機モーションの再生
		animationUnit.Clear();
		animationUnit.isLoop = true;
		animationUnit.isPlayImmediate = true;
		animationUnit.type = DEFINE_APP.AVATAR.ANIMATION.NEUTRAL;
		avatar.modelRoot.SetDirection(DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT, animationUnit);
	}

	public override void Update()
	{
		if (context.avatarManager.isAvatarSelectMode)
		{
			return;
		}

		timer += Time.deltaTime;
		if (timer > waitTime)
		{
			Terminate();
		}
	}

	protected override void Terminate()
	{
		// ぼーっとしたのち、動くか動かないかを決める
		if (!avatar.activeGrid.IsEmpty())
		{
			avatar.NextState(RoomContentAvatar.STATE.MOVE);
			return;
		}

		// おはなし・アクション予約がある場合は、アクションを再生する
		if (avatar.serif.isPlay || avatar.nextAction.isPlay)
		{
			avatar.NextState(RoomContentAvatar.STATE.ACTION);
			return;
		}

		int ratio = Random.Range(0, 2);
		if (ratio == 0)
		{
			avatar.NextState(RoomContentAvatar.STATE.MOVE);
		}
		else
		{
			avatar.NextState(RoomContentAvatar.STATE.ACTION);
		}
	}
}
