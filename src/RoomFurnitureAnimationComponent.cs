/*
 * Plays a furniture piece's normal idle animation, matched to the way the piece faces, and stops
 * it as the furniture state changes. The clip is found in the shared resource cache by action name
 * plus direction code, then copied before it is set up and played. Lifecycle hooks start it on
 * enable, load, the WAIT state and the end of an action. They stop it on disable, other states and
 * item actions with an avatar.
 */
using UnityEngine;

public class RoomFurnitureAnimationComponent : RoomFurnitureComponentBase
{
	protected virtual bool isLoop
	{
		// Subclasses can override this to false so the clip plays once.
		get { return true; }
	}

	void PlayAnimation()
	{
		string actionName = self.itemData.mstItem.normal_action_name;
		if (string.IsNullOrEmpty(actionName))
		{
			// アニメーションを再生しない
			return;
		}
		
		// 向き情報を取得
		DEFINE_APP.AVATAR.DIRECTION direction = DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT;
		
		// Direction values 0 to 3 map to the four facings. Any other value keeps LEFT_FRONT.
		switch (self.direction)
		{
			case 0: direction = DEFINE_APP.AVATAR.DIRECTION.LEFT_FRONT; break;
			case 1: direction = DEFINE_APP.AVATAR.DIRECTION.RIGHT_FRONT; break;
			case 2: direction = DEFINE_APP.AVATAR.DIRECTION.RIGHT_BACK; break;
			case 3: direction = DEFINE_APP.AVATAR.DIRECTION.LEFT_BACK; break;
		}
		
		AnimationClip clip = null;
		AnimationClip tmp = null;

		// コードを取得
		string code = DEFINE_APP.AVATAR.DIRECTION_CODE_HASH[direction];

		// アクション名とコードでキー生成
		string clipKey = code + "_" + actionName;

		// アクション名でオリジナルを検索
		tmp = RoomResourcesCache.instance.Get<AnimationClip>(actionName, clipKey);

		// クリップを生成
		if (tmp != null)
		{
			// The cached clip is copied so that changing its name and wrap mode does not affect
			// the shared original.
			clip = GameObject.Instantiate(tmp) as AnimationClip;
			clip.name = clipKey;
		}


		if (clip != null)
		{
			// アニメーション再生プロパティ
			clip.wrapMode = this.isLoop ? WrapMode.Loop : WrapMode.Once;

			// アニメーション再生条件プロパティ
			self.animationPlayer.cullingType = AnimationCullingType.AlwaysAnimate;

			// アニメーションコンポーネントに再生準備
			self.animationPlayer.clip = clip;
			self.animationPlayer.AddClip(clip, clip.name);
			self.animationPlayer.Play(clip.name);
		}
		else
		{
			// With no clip found, any running animation is stopped instead.
			StopAnimation();
		}
	}

	void StopAnimation()
	{
		if (self.animationPlayer != null && self.animationPlayer.isPlaying)
		{
			string clipName = self.animationPlayer.clip.name;
			if (!string.IsNullOrEmpty(clipName))
			{
				// The clip is rewound and sampled before stopping so the furniture returns to its
				// first-frame pose instead of freezing mid-motion.
				self.animationPlayer[clipName].time = 0;
				self.animationPlayer.Sample();
			}
			self.animationPlayer.Stop();
		}
	}

	public override void OnEnable()
	{
		// Before preparation, enabling does nothing. OnLoaded starts the first playback instead.
		if (self != null && self.isPrepared)
		{
			PlayAnimation();
		}
	}

	public override void OnDisable()
	{
		if (self != null && self.isPrepared)
		{
			StopAnimation();
		}
	}

	public override void OnLoaded()
	{
		// ロード完了時に再生
		PlayAnimation();
	}

	public override void OnChangeState(DEFINE_APP.ROOM.FURNITURE_STATE state)
	{
		if (state == DEFINE_APP.ROOM.FURNITURE_STATE.WAIT)
		{
			PlayAnimation();
		}
		else
		{
			StopAnimation();
		}
	}

	public override void OnPlayActionWithAvatar(bool isItemAction)
	{
		if (isItemAction == true)
		{
			// Only item actions stop the idle animation. Other avatar actions leave it running.
			StopAnimation();
		}
	}

	public override void OnActionEnded()
	{
		// アニメーションが終了していたら再生
		if (!self.animationPlayer.isPlaying)
		{
			PlayAnimation();
		}
	}
}
