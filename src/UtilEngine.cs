/*
 * Small UnityEngine helpers for active checks, color building from 0–255 channel values, placing
 * sized UI spacer objects and re-resolving a material's shader by name.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UtilEngine {

	static float divisor = 1.0f / 255.0f;

	public static bool IsNullOrInactive(GameObject target){

		return (target == null || !target.activeInHierarchy || !target.activeSelf);
	}

	/**
	 * GetColorではフルカラー指定できなかったのでRGBA指定でColorを生成する
	 * **/
	public static Color ConvertColor(int r, int g, int b, float a = 255.0f){
		// Every channel, alpha included, is scaled by 1/255, so ConvertColor(255, 128, 0) gives
		// about (1, 0.502, 0, 1) because the default alpha 255 maps to 1.
		return new Color(r * divisor, g * divisor, b * divisor, a * divisor);
	}

	public static GameObject MakeSpacer(Vector2 size, Transform parent, string name = null){
		GameObject spacer = new GameObject ();
		Image spacerImage = spacer.AddComponent<Image> ();
		spacerImage.rectTransform.sizeDelta = size;
		if (name != null) {
			spacer.name = name;
		}
		spacer.transform.SetParent (parent);
		// Resetting the local scale after parenting keeps the spacer at its sizeDelta rather than
		// inheriting a changed scale.
		spacer.transform.localScale = Vector3.one;
		return spacer;
	}

	public static Vector3 AddVector(Vector3 baseV, Vector3 addV){
		baseV += addV;
		return baseV;
	}

	public static void ResetShader(Material mat, string shaderName = null) {
		if (mat == null)	return;
		// With no name given, the material's current shader name is looked up again; if no name
		// can be found, or Shader.Find returns null, the material is left unchanged.
		if (string.IsNullOrEmpty (shaderName) && mat.shader != null) {
			shaderName = mat.shader.name;
		}
		if (string.IsNullOrEmpty (shaderName))	return;
		Shader shader = Shader.Find (shaderName);
		if (shader != null)	mat.shader = shader;
	}
};
