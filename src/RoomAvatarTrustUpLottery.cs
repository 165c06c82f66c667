/*
 * Runs a timed lottery that shows a heart balloon over a room avatar and, when the balloon is
 * clicked, grants a random amount of trust through the server. Prepare must run first to store the
 * room context, the avatar and the lottery settings parsed from config, and to start the timer.
 * Update draws once per interval while no balloon is shown and nothing is processing. Hide returns
 * the balloon to the shared pool and restarts the cycle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RoomAvatarTrustUpLottery : ContentsBehaviour
{
	private class LotteryData
	{
		public int interval { get; private set; }

		public int probability { get; private set; }

		public int max_loop { get; private set; }

		public int min { get; private set; }

		public int max { get; private set; }

		public LotteryData(AppData data)
		{
			interval = (int)data["interval"];
			probability = (int)data["probability"];
			max_loop = (int)data["max_loop"];
			min = (int)data["min"];
			max = (int)data["max"];
		}
	}

	private RoomContext context;

	private RoomContentAvatar self;

	private LotteryData lotteryData;

	private RoomBalloonIndicator balloonIndicator;

	private int loopCount;

	private float startTime;

	public bool isAppear => null != balloonIndicator;

	public void Prepare(RoomContext context, RoomContentAvatar self)
	{
		this.context = context;
		this.self = self;
		lotteryData = new LotteryData(MiniJsonData.Deserialize(MST_CONFIG.CHARA_TRUST_LOTTERY));
		balloonIndicator = null;
		loopCount = 0;
		startTime = Time.realtimeSinceStartup;
	}

	public void Appear()
	{
		if (null == balloonIndicator && !isProcess && base.enabled)
		{
			CreateBalloon();
		}
	}

	public void Hide()
	{
		if (null != balloonIndicator)
		{
			balloonIndicator.SetActive(false);
			context.balloonIndicatorPool.Restore(balloonIndicator);
			balloonIndicator = null;
			loopCount = 0;
			startTime = Time.realtimeSinceStartup;
		}
	}

	private void Update()
	{
		if (null != balloonIndicator || isProcess)
		{
			return;
		}
		// interval is measured in seconds of real time since startup, so the timer ignores time
		// scale.
		if ((float)lotteryData.interval <= Time.realtimeSinceStartup - startTime)
		{
			startTime = Time.realtimeSinceStartup;
			loopCount++;
			// probability is out of 10000, so a value of 2500 gives a 25 percent chance per draw.
			// loopCount forces a balloon on the max_loop-th draw, for example the third when
			// max_loop is 3.
			int num = Random.Range(0, 10000);
			if (num < lotteryData.probability || loopCount >= lotteryData.max_loop)
			{
				CreateBalloon();
				loopCount = 0;
			}
		}
	}

	private void CreateBalloon()
	{
		balloonIndicator = context.balloonIndicatorPool.Get();
		balloonIndicator.Set(self, self.displayHeight, DEFINE_APP.ROOM.BALLOON_TYPE.HEART, DEFINE_APP.ROOM.BALLOON_FORM_TYPE.CIRCLE);
		balloonIndicator.inputModule.onClick += OnClickBalloon;
	}

	private void OnClickBalloon(PointerEventData pointerEvent)
	{
		// Paired with ProcessDecrement in the server callback.
		ProcessIncrement();
		AppMgrs.audio.PlaySe(DEFINE_APP.SE_CUE_NAME[DEFINE_APP.SE_ID.DONE]);
		// The integer upper bound is exclusive, so min 1 and max 5 yield 1 to 4.
		int trust = Random.Range(lotteryData.min, lotteryData.max);
		Hide();
		ShowTrustUp(trust);
		context.connecter.AccessSet("room/status/up_chara_trust", new Dictionary<object, object>
		{
			{
				"chara_unique_id",
				self.avatarData.charaUniqueId
			},
			{
				"get_trust",
				trust
			}
		}, delegate
		{
			ProcessDecrement();
			// Restarts the draw cycle from the server response rather than from the click.
			loopCount = 0;
			startTime = Time.realtimeSinceStartup;
			UserCharaData userCharaData = Cache.user.chara[self.avatarData.charaId];
			// Disabling the component stops Update and makes Appear do nothing once trust has
			// reached the top rank.
			if (userCharaData.isTrustMaxRank())
			{
				base.enabled = false;
			}
		}, new string[1]
		{
			"user_chara"
		}, DEFINE_APP.ACCESS.LOADER_TYPE.Normal);
	}

	private void ShowTrustUp(int getTrust)
	{
		RoomItemCountTextIndicator roomItemCountTextIndicator = context.indicatorManager.Create<RoomItemCountTextIndicator>(DEFINE_APP.ROOM.INDICATOR.ITEM_COUNT_TEXT);
		Vector3 localPosition = self.transform.localPosition;
		localPosition.y += self.displayHeight;
		roomItemCountTextIndicator.Set(localPosition, false, getTrust, "trust", false, null);
		// After the gained amount is shown above the avatar's head, the rank-up animation facing
		// left front is queued as its next action.
		self.nextAction.isPlay = true;
		self.nextAction.animationName = self.avatarData.mstCostume.GetAnimationName(DEFINE_APP.AVATAR.ANIMATION.RANK_UP);
		self.nextAction.direction = DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT;
	}
}
