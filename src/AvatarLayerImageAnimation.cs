/*
 * Swaps sprites on one chosen layer of the avatar model, either once or as a looping flip-book,
 * and remembers each layer it touched so they can be restored from the atlas. Sprite names are
 * built from the model's current direction, the target layer and a two-digit image id, then
 * fetched from the resource cache under the unit's animation name. The target layer should be set
 * before images are fetched or applied, since both use it. The flip-book advances only when the
 * owner calls Update each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using LAYER = DEFINE_APP.AVATAR.LAYER;
using DIRECTION = DEFINE_APP.AVATAR.DIRECTION;

/// <summary>
/// レイヤー画像による画像アニメーション.
/// </summary>
public class AvatarLayerImageAnimation
{
	AvatarModelRoot modelRoot;
	List<Sprite> serialImages;
	int cursor;
	float switchingTime;
	float timer;

	/// <summary>
	/// 変更があったレイヤー.
	/// </summary>
	List<LAYER> changedLayers;

	public AvatarLayerImageAnimation(AvatarModelRoot modelRoot)
	{
		this.modelRoot = modelRoot;
		isPlaySerialAnimation = false;
		changedLayers = new List<LAYER>();
	}

	/// <summary>
	/// パラパラ漫画アニメーション再生中.
	/// </summary>
	public bool isPlaySerialAnimation
	{
		get;
		private set;
	}

	public LAYER targetLayer
	{
		get;
		private set;
	}

	/// <summary>
	/// パラパラ漫画アニメーション.
	/// </summary>
	public void Update()
	{
		if (isPlaySerialAnimation)
		{
			timer += Time.deltaTime;
			// The timer is reset to zero, not carried over. With a switchingTime of 0.1 and
			// 0.016-second frames, the image changes on the seventh frame, at 0.112 seconds.
			if (timer > switchingTime)
			{
				timer = 0.0f;
				cursor += 1;
				// After the last image it wraps back to the first, so the flip-book repeats until
				// SetLayerImageToOriginal stops it.
				if (cursor >= serialImages.Count)
				{
					cursor = 0;
				}
				SetLayerImage(serialImages[cursor]);
			}
		}
	}

	public void SetTargetLayer(LAYER targetLayer)
	{
		this.targetLayer = targetLayer;
	}

	public Sprite GetLayerImage(int imageId, AvatarAnimationUnit animationUnit)
	{
		if (animationUnit == null || targetLayer == LAYER.NONE)
		{
			return null;
		}

		// Ids below 1 are clamped to 1.
		imageId = Mathf.Max(1, imageId);

		DIRECTION direction = modelRoot.currentDirection;

		// Id 3 becomes "03"; PadLeft only adds digits, so an id of 100 keeps all three.
		string targetLayerImageSpriteName = DEFINE_APP.AVATAR.DIRECTION_CODE_HASH[direction] + "_" + DEFINE_APP.AVATAR.LAYER_NAME_HASH[targetLayer] + "_" + imageId.ToString().PadLeft(2, '0');

		return RoomResourcesCache.instance.GetSprite(animationUnit.animationName, targetLayerImageSpriteName);
	}

	/// <summary>
	/// レイヤー画像を設定する.
	/// </summary>
	public void SetLayerImage(Sprite sprite)
	{
		modelRoot.SetPartsSpriteToCurrentActiveDirection(targetLayer, sprite);
		// Each layer is recorded once, so a restore touches it only once.
		if (!changedLayers.Contains(targetLayer))
		{
			changedLayers.Add(targetLayer);
		}
	}

	/// <summary>
	/// レイヤー画像を連続で設定する.
	/// </summary>
	/// <param name="serialImages">Images.</param>
	/// <param name="switchingTime">Switching time.</param>
	public void SetLayerSerialImage(List<Sprite> serialImages, float switchingTime)
	{
		// A null or empty list leaves any flip-book that is already running unchanged.
		if (serialImages == null || serialImages.Count <= 0)
		{
			return;
		}

		this.serialImages = serialImages;
		this.switchingTime = switchingTime;

		timer = 0.0f;
		isPlaySerialAnimation = true;
		cursor = 0;

		// The first image is shown at once rather than after the first interval.
		SetLayerImage(this.serialImages[cursor]);
	}

	/// <summary>
	/// レイヤー画像を大本に戻す.
	/// </summary>
	public void SetLayerImageToOriginal()
	{
		// The model is called only when a layer was changed, but the flip-book flag is cleared
		// either way.
		if (changedLayers.Count >= 1)
		{
			modelRoot.SetPartsSpriteFromAtlas(changedLayers, false);
			changedLayers.Clear();
		}
		isPlaySerialAnimation = false;
	}
}
