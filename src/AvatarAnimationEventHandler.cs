/*
 * Relays animation events from a Unity Animation clip into C# events and into layer sprite swaps
 * on the avatar model. Prepare should run before the layer image helper is first used, because
 * that helper is created lazily from modelRoot and keeps the root it was given. SetAnimationUnit
 * supplies the current unit. Each frame, Update raises onBreakAnimation once when the unit's
 * linked object reports it can no longer continue, then advances any flip-book layer animation.
 * Item transformation events are forwarded to that linked object as string commands.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;

public class AvatarAnimationEventHandler : ContentsBehaviour
{
	/// <summary>
	/// アニメーションの終了のコールバック.
	/// </summary>
	public event Action onAnimationEnded;

	/// <summary>
	/// アニメーションを継続できなくなった時のコールバック.
	/// </summary>
	public event Action<float> onBreakAnimation;

	/// <summary>
	/// 表情を変更するコールバック.
	/// </summary>
	public event Action<DEFINE_APP.AVATAR.EMOTION> onChangeEmotion;

	/// <summary>
	/// パーティクルを再生するコールバック.
	/// </summary>
	public event Action<DEFINE_APP.AVATAR.REACTION> onPlayReaction;

	/// <summary>
	/// パーティクルの発生割合を設定するコールバック.
	/// </summary>
	public event Action<float> onSetReactionEmitRate;

	AvatarModelRoot modelRoot = null;
	AvatarAnimationUnit animationUnit = null;
	/// <summary>
	/// Set once a break has been reported, so onBreakAnimation fires at most once per unit;
	/// SetAnimationUnit clears it again.
	/// </summary>
	bool wasBreakAnimation = false;

	/// <summary>
	/// レイヤー画像のアニメーション準備.
	/// </summary>
	AvatarLayerImageAnimation layerImageAnimation
	{
		get
		{
			// The helper is built on first access from the modelRoot held at that moment, and a
			// later Prepare does not replace the root it captured.
			if (_layerImageAnimation == null)
			{
				_layerImageAnimation = new AvatarLayerImageAnimation(modelRoot);
			}

			return _layerImageAnimation;
		}
	}

	/// <summary>
	/// UnityのAnimationオブジェクト.
	/// </summary>
	Animation _animationPlayer = null;
	Animation animationPlayer
	{
		get
		{
			// Looked up once and cached; if the component is absent, null is returned and the
			// lookup runs again on the next access.
			if (_animationPlayer == null)
			{
				_animationPlayer = gameObject.GetComponent<Animation>();
			}

			return _animationPlayer;
		}
	}
	AvatarLayerImageAnimation _layerImageAnimation = null;

	IActionWithAvatar withAvatar
	{
		get
		{
			// With no unit there is no linked object, so the item commands below do nothing.
			if (animationUnit == null) { return null; }

			return animationUnit.withAvatar;
		}
	}

	public void Prepare(AvatarModelRoot modelRoot)
	{
		this.modelRoot = modelRoot;
	}

	void Update()
	{	
		// The flag is tested first so the linked object is not queried again after a break has
		// already been reported.
		if (!wasBreakAnimation && withAvatar != null && !withAvatar.IsActionContinue())
		{
			BreakAnimation();
		}

		// Runs every frame, even with no unit, so a running flip-book keeps cycling; on the first
		// frame this also creates the helper.
		layerImageAnimation.Update();
	}

	/// <summary>
	/// アニメーションを中断する.
	/// </summary>
	void BreakAnimation()
	{
		if (onBreakAnimation != null)
		{
			// Listeners always receive a fixed value of 1.0f.
			onBreakAnimation(1.0f);
		}

		wasBreakAnimation = true;
	}

	public void SetAnimationUnit(AvatarAnimationUnit unit)
	{
		animationUnit = unit;
		// Clearing the flag lets the new unit be broken once.
		wasBreakAnimation = false;
	}

	#region アニメーションイベントハンドラ
	public void Restore()
	{
		// Resets to the NORMAL emotion, then restores the changed layers from the atlas, which
		// also stops any flip-book.
		SetEmotion(DEFINE_APP.AVATAR.EMOTION.NORMAL);
		SetLayerImageToOriginal();
	}

	/// <summary>
	/// アニメーションイベント.
	/// </summary>
	public void AnimationEnded()
	{
		// Restores first so that onAnimationEnded listeners see the avatar already back in its
		// normal state.
		Restore();

		if (onAnimationEnded != null)
		{
			onAnimationEnded();
		}
	}

	/// <summary>
	/// アニメーションイベント.
	/// 表情を変更する.
	/// </summary>
	public void SetEmotion(DEFINE_APP.AVATAR.EMOTION emotion)
	{
		if (onChangeEmotion != null)
		{
			onChangeEmotion(emotion);
		}
	}

	/// <summary>
	/// アニメーションイベント.
	/// パーティクルによるアニメーションを再生する.
	/// </summary>
	/// <param name="reaction">Reaction.</param>
	public void PlayReaction(DEFINE_APP.AVATAR.REACTION reaction)
	{
		if (onPlayReaction != null)
		{
			onPlayReaction(reaction);
		}
	}

	/// <summary>
	/// アニメーションイベント.
	/// リアクションの放出割合を設定する.
	/// </summary>
	/// <param name="emitRate">Emit rate.</param>
	public void SetReactionEmitRate(float emitRate)
	{
		if (onSetReactionEmitRate != null)
		{
			onSetReactionEmitRate(emitRate);
		}
	}

	/// <summary>
	/// アニメーションイベント.
	/// レイヤー画像のアニメーションを有効化するレイヤーを設定する.
	/// animationUnitにイベントを追加して使用する.
	/// </summary>
	public void SetTargetLayer(DEFINE_APP.AVATAR.LAYER layer)
	{
		layerImageAnimation.SetTargetLayer(layer);
	}

	/// <summary>
	/// アニメーションイベント.
	/// レイヤー画像のアニメーションを有効化する画像を設定する.
	/// animationUnitにイベントを追加して使用する.
	/// </summary>
	public void SetLayerImage(int imageId)
	{
		// Null comes back when there is no unit, no target layer or no matching sprite; the layer
		// then keeps its current image.
		Sprite image = layerImageAnimation.GetLayerImage(imageId, animationUnit);
		if (image != null)
		{
			layerImageAnimation.SetLayerImage(image);
		}
	}

	/// <summary>
	/// アニメーションイベント.
	/// レイヤー画像のアニメーションを有効化する画像を設定し、パラパラ漫画アニメーションを行う.
	/// animationUnitにイベントを追加して使用する.
	/// </summary>
	public void SetLayerSerialImage(float switchingTime)
	{
		List<Sprite> serialImages = null;

		// Ids are probed upward from 1 until the first one with no sprite. For example, if sprites
		// 01 and 02 exist but 03 does not, two images are collected and the loop stops at id 3.
		int imageId = 1;
		Sprite image = null;
		bool loop = true;
		do
		{
			image = layerImageAnimation.GetLayerImage(imageId, animationUnit);
			loop = false;
			if (image != null)
			{
				if (serialImages == null)
				{
					serialImages = new List<Sprite>();
				}

				serialImages.Add(image);

				imageId++;
				loop = true;
			}
		} while (loop);

		// If not even id 1 exists, no flip-book is started and the layer stays as it is.
		if (serialImages != null)
		{
			layerImageAnimation.SetLayerSerialImage(serialImages, switchingTime);
		}
	}

	/// <summary>
	/// アニメーションイベント.
	/// レイヤー画像のアニメーションを破棄して通常の表情に戻す.
	/// </summary>
	public void SetLayerImageToOriginal()
	{
		layerImageAnimation.SetLayerImageToOriginal();
	}

	/// <summary>
	/// アニメーションイベント.
	/// アイテム変身のモデルを拡縮する.
	/// </summary>
	public void PlayItemScaleAnimation()
	{
		if (withAvatar != null)
		{
			// The scale command carries no argument; the other commands pass their duration.
			withAvatar.PlayActionCommand("scale", null);
		}
	}

	/// <summary>
	/// アニメーションイベント.
	/// アイテム変身のモデルを出現させる.
	/// </summary>
	/// <param name="duration">Duration.</param>
	public void SetItemAppear(float duration)
	{
		if (withAvatar != null)
		{
			withAvatar.PlayActionCommand("appear", duration);
		}
	}

	/// <summary>
	/// アニメーションイベント.
	/// アイテム変身のモデルを消滅させる.
	/// </summary>
	/// <param name="duration">Duration.</param>
	public void SetItemHide(float duration)
	{
		if (withAvatar != null)
		{
			withAvatar.PlayActionCommand("hide", duration);
		}
	}

	/// <summary>
	/// アニメーションイベント.
	/// アイテム変身のモデルにオーバーレイをのせる.
	/// </summary>
	/// <param name="duration">Duration.</param>
	public void SetItemOverlayOn(float duration)
	{
		if (withAvatar != null)
		{
			withAvatar.PlayActionCommand("overlay_on", duration);
		}
	}

	/// <summary>
	/// アニメーションイベント.
	/// アイテム変身のモデルからオーバーレイをはずす.
	/// </summary>
	/// <param name="duration">Duration.</param>
	public void SetItemOverlayOff(float duration)
	{
		if (withAvatar != null)
		{
			withAvatar.PlayActionCommand("overlay_off", duration);
		}
	}
	#endregion
}
