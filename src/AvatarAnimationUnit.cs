/*
 * Describes one avatar animation request: a built-in type or a custom clip, begin and end
 * callbacks, a linked object, a start key frame and playback flags. Every constructor calls Clear
 * first, so unset fields keep its defaults: NEUTRAL type, looping on and the other flags off.
 * CopyFrom copies each field by reference, so both units then share the same clip, delegates and
 * linked object.
 */
using UnityEngine;
using System;

/// <summary>
/// アバターアニメーション単位.
/// </summary>
public class AvatarAnimationUnit
{
	public DEFINE_APP.AVATAR.ANIMATION type; 	// アニメーション列挙値.
	public AnimationClip clip;					//  AnimationClip.
	public Action onAnimationBegin;				// アニメーションを開始するコールバック.
	public Action onAnimationEnded;				// アニメーションを終了するコールバック.
	public IActionWithAvatar withAvatar;		// アバターと連動するオブジェクト.
	public float startKeyFrame;					// アニメーションを開始するキーフレーム.
	public bool isLoop;							// ループするか.
	public bool isLastFrameNeutral;				// 最終フレームを待機アニメーションにするか.
	public bool isPlayImmediate;				// 待機アニメーションを無視してアニメーションをさせる.

	/// <summary>
	/// Initializes a new instance of the <see cref="AvatarAnimationUnit"/> class.
	/// </summary>
	public AvatarAnimationUnit()
	{
		Clear();
	}

	public AvatarAnimationUnit(DEFINE_APP.AVATAR.ANIMATION animationType)
	{
		Clear();
		type = animationType;
	}

	public AvatarAnimationUnit(AnimationClip animationClip)
	{
		Clear();
		type = DEFINE_APP.AVATAR.ANIMATION.CUSTOM;
		clip = animationClip;
	}

	public string clipName
	{
		get
		{
			// Returning an empty string lets animationName work when there is no clip.
			if (clip == null) { return string.Empty; }

			return clip.name;
		}
	}

	public string animationName
	{
		get
		{
			string animationName = clipName;

			// クリッピング用のキーを除去.
			foreach (var directionCode in DEFINE_APP.AVATAR.DIRECTION_CODE_LIST)
			{
				// Only the first matching code is stripped, together with one following separator
				// character. For example, a listed code, a separator and "wave(clone)" becomes
				// "wave"; names without a listed prefix are returned unchanged.
				if (animationName.StartsWith(directionCode))
				{
					animationName = animationName.Substring(directionCode.Length + 1);
					animationName = animationName.Replace("(clone)", string.Empty);
					break;
				}
			}
			return animationName;
		}
	}

	public bool isBaseAniamtion
	{
		get
		{
			// Every type except CUSTOM counts as a base animation.
			return type != DEFINE_APP.AVATAR.ANIMATION.CUSTOM;
		}
	}

	public bool isWithAvatar
	{
		get
		{
			bool isTrue = true;
			// True only for a CUSTOM unit that also has a linked object.
			isTrue &= (type == DEFINE_APP.AVATAR.ANIMATION.CUSTOM);
			isTrue &= (withAvatar != null);
			return isTrue;
		}
	}

	public void Clear()
	{
		type = DEFINE_APP.AVATAR.ANIMATION.NEUTRAL;
		clip = null;
		onAnimationBegin = null;
		onAnimationEnded = null;
		withAvatar = null;
		startKeyFrame = 0;
		isLoop = true;
		isLastFrameNeutral = false;
		isPlayImmediate = false;
	}

	public void CopyFrom(AvatarAnimationUnit target)
	{
		type = target.type;
		clip = target.clip;
		onAnimationBegin = target.onAnimationBegin;
		onAnimationEnded = target.onAnimationEnded;
		withAvatar = target.withAvatar;
		startKeyFrame = target.startKeyFrame;
		isLoop = target.isLoop;
		isLastFrameNeutral = target.isLastFrameNeutral;
		isPlayImmediate = target.isPlayImmediate;
	}
}
