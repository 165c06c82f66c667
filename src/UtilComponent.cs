using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Null-safe helpers for components, and the base of every ContentsBehaviour.
/// </summary>
public class UtilComponent : MonoBehaviour
{
	#region 表示切替

	public void SetActive(bool isActive)
	{
		SetActive(gameObject, isActive);
	}

	public static void SetActive(GameObject obj, bool isActive)
	{
		if (obj == null) {
			return;
		}
		if (obj.activeSelf != isActive) {
			obj.SetActive(isActive);
		}
	}

	public static void SetActive(Component component, bool isActive)
	{
		if (component == null) {
			return;
		}
		SetActive(component.gameObject, isActive);
	}

	public static void SetActive(IList<GameObject> objs, bool isActive)
	{
		if (objs == null) {
			return;
		}
		for (int i = 0; i < objs.Count; i++) {
			SetActive(objs[i], isActive);
		}
	}

	public static void SetActive<T>(IList<T> components, bool isActive) where T : Component
	{
		if (components == null) {
			return;
		}
		for (int i = 0; i < components.Count; i++) {
			SetActive(components[i], isActive);
		}
	}

	#endregion

	#region Text / Input

	public static void SetLabel(Text label, string text)
	{
		if (label == null) {
			return;
		}
		label.text = text ?? string.Empty;
	}

	// The same text on several labels (e.g. a text and its shadow copy).
	public static void SetLabel(Text[] labels, string text)
	{
		if (labels == null) {
			return;
		}
		foreach (Text label in labels) {
			SetLabel(label, text);
		}
	}

	// IS_PAY: an amount of paid currency, shown with thousands separators ("1,200").
	public static void SetLabel(Text label, long value, bool IS_PAY = false)
	{
		SetLabel(label, IS_PAY ? value.ToString("#,0") : value.ToString());
	}

	public static void SetLabelColor(Text label, Color color)
	{
		if (label == null) {
			return;
		}
		label.color = color;
	}

	public static void SetInput(InputField input, string text)
	{
		if (input == null) {
			return;
		}
		input.text = text ?? string.Empty;
	}

	#endregion

	#region 画像

	public static void SetSpriteAtlasUV(SpriteAtlasUV sprite, string spriteName)
	{
		if (sprite == null) {
			return;
		}
		sprite.spriteName = spriteName;
	}

	public static void SetSpriteAtlasUVColor(SpriteAtlasUV sprite, Color color)
	{
		if (sprite == null) {
			return;
		}
		SetImageColor(sprite.image, color);
		if (sprite.spriteRenderer != null) {
			sprite.spriteRenderer.color = color;
		}
	}

	public static void SetImageColor(Image image, Color color)
	{
		SetGraphicColor(image, color);
	}

	public static void SetImageFillAmount(Image image, float fillAmount)
	{
		if (image == null) {
			return;
		}
		image.fillAmount = fillAmount;
	}

	// Shows the texture through a sprite made from all of it.
	public static void SetImage(Image image, Texture2D texture)
	{
		if (image == null) {
			return;
		}
		image.sprite = (texture == null) ? null : Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}

	// isActive: also show the image when it has a texture, hide it when not.
	public static void SetRawImage(RawImage rawImage, Texture texture, bool isActive = false)
	{
		if (rawImage == null) {
			return;
		}
		rawImage.texture = texture;
		if (isActive) {
			SetActive(rawImage, texture != null);
		}
	}

	public static void SetGraphicColor(Graphic graphic, Color color)
	{
		if (graphic == null) {
			return;
		}
		graphic.color = color;
	}

	// Sets the colour but keeps the graphic's own alpha.
	public static void SetGraphicColorKeepAlpha(Graphic graphic, Color color)
	{
		if (graphic == null) {
			return;
		}
		color.a = graphic.color.a;
		graphic.color = color;
	}

	public static void SetGraphicAlpha(Graphic graphic, float alpha)
	{
		if (graphic == null) {
			return;
		}
		Color color = graphic.color;
		color.a = alpha;
		graphic.color = color;
	}

	public static void SetSpriteRendererAlpha(SpriteRenderer spriteRenderer, float alpha)
	{
		if (spriteRenderer == null) {
			return;
		}
		Color color = spriteRenderer.color;
		color.a = alpha;
		spriteRenderer.color = color;
	}

	public static void SetSlider(Slider slider, float value)
	{
		if (slider == null) {
			return;
		}
		slider.value = value;
	}

	#endregion

	#region 生成・破棄

	public static void DestroyObj(GameObject obj)
	{
		if (obj == null) {
			return;
		}
		Destroy(obj);
	}

	// Destroys the component's whole object.
	public static void DestroyObj(Component component)
	{
		if (component == null) {
			return;
		}
		DestroyObj(component.gameObject);
	}

	// The children are detached at once, so the parent is empty for what is built next in the
	// same frame; they are destroyed at the end of the frame.
	public static void DestroyChildren(Transform parent)
	{
		if (parent == null) {
			return;
		}
		var children = new List<Transform>();
		foreach (Transform child in parent) {
			children.Add(child);
		}
		foreach (Transform child in children) {
			child.SetParent(null, false);
			Destroy(child.gameObject);
		}
	}

	public static void DestroyChildren(GameObject parent)
	{
		if (parent == null) {
			return;
		}
		DestroyChildren(parent.transform);
	}

	// An empty object under parent, at its origin.
	public static Transform MakeTransform(string name, Transform parent)
	{
		var tr = new GameObject(name).transform;
		tr.SetParent(parent, false);
		tr.localPosition	= Vector3.zero;
		tr.localRotation	= Quaternion.identity;
		tr.localScale		= Vector3.one;
		return tr;
	}

	public static RectTransform MakeRectTransform(string name, Transform parent)
	{
		var rect = new GameObject(name).AddComponent<RectTransform>();
		rect.SetParent(parent, false);
		rect.localPosition	= Vector3.zero;
		rect.localRotation	= Quaternion.identity;
		rect.localScale		= Vector3.one;
		return rect;
	}

	// Sets the layer of the object and everything under it.
	public static void SetLayer(GameObject obj, DEFINE_APP.LAYERS layer)
	{
		if (obj == null) {
			return;
		}
		obj.layer = (int)layer;
		foreach (Transform child in obj.transform) {
			SetLayer(child.gameObject, layer);
		}
	}

	public static Transform GetHierarchyChild(Transform parent, int index)
	{
		if (parent == null || index < 0 || parent.childCount <= index) {
			return null;
		}
		return parent.GetChild(index);
	}

	#endregion

	// Waits at least the given seconds and the given number of frames.
	public static IEnumerator WaitForFPS(float seconds = 0f, int frames = 1)
	{
		float start = Time.realtimeSinceStartup;
		int count = 0;
		while (count < frames || Time.realtimeSinceStartup - start < seconds) {
			count++;
			yield return null;
		}
	}

	// True when the move reaches the size on either axis.
	public static bool CheckDiffSize(Vector3 diff, Vector2 size)
	{
		return Mathf.Abs(diff.x) >= size.x || Mathf.Abs(diff.y) >= size.y;
	}
}
