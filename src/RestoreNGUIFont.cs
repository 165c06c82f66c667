/*
 * Holds a font name and size; Start caches the required Text component if it is not already set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class RestoreNGUIFont : MonoBehaviour {

	public string fontName = string.Empty;
	public int originalFontSize;
	private Text label;

	private void Start() {
		if (this.label == null)
		{
			this.label = GetComponent<Text>();
		}
	}
}
