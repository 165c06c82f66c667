/*
 * Shows a selectable item's highlighted or normal look. OnSelected first scales the object, then
 * asks the sprite switcher to swap its image. changeType decides whether an atlas size step
 * follows the swap.
 */
using UnityEngine;

public class ObjectCollider2D : ContentsBehaviour {

	public SpriteSwitchingComponent spriteSwitching;

	public enum CHANGE_TYPE { SPRITE, COLOR, NONE }

	public GameObject hiedeObj;
	public CHANGE_TYPE changeType = CHANGE_TYPE.SPRITE;

	public bool isActive;

	public float activeScale = 1.1f;


	/// <summary>
	/// Virtual; ObjectSelectTarget calls it with true when an item becomes its target and with
	/// false when the item is replaced or left.
	/// </summary>
	public virtual void OnSelected(bool isActive) {

		ElasticityObject(isActive);

		SpriteChanger(isActive);
	}

	/// <summary>
	/// Overwrites localScale outright; e.g. activeScale 1.1 gives (1.1, 1.1, 1.1) when active and
	/// (1, 1, 1) otherwise, so any other scale on the object is lost.
	/// </summary>
	public void ElasticityObject(bool isActive) {
		var scale = isActive ? Vector3.one * activeScale : Vector3.one;

		gameObject.transform.localScale = scale;
	}

	public void SpriteChanger(bool isActive) {
		// Stored before the null check, so the selected state is kept even when no sprite switcher
		// is assigned.
		this.isActive = isActive;

		if (spriteSwitching == null) { return; }

		// SPRITE and COLOR both swap the image, only SPRITE continues to the atlas size step, and
		// NONE changes nothing.
		switch (changeType) {
			case CHANGE_TYPE.SPRITE:
				spriteSwitching.SetViewSpriteImage(isActive);
				SpriteSizeChanger(spriteSwitching.spriteAtlasUV);
				break;
			case CHANGE_TYPE.COLOR:
				spriteSwitching.SetViewSpriteImage(isActive);
				break;
			default:

				break;
		}
	}

	private void SpriteSizeChanger(SpriteAtlasUV spriteAtlasUV) {
		if (spriteAtlasUV == null) { return; }
		var atlas = spriteAtlasUV.spriteAtlas;
		var rectTransform = atlas.GetComponent<RectTransform>();
		var setPos = rectTransform.localPosition;
		var sizeDelta = rectTransform.sizeDelta;

		rectTransform.rect.Set(0f, 0f, sizeDelta.x, sizeDelta.y);

		rectTransform.localPosition = setPos;
	}
}
