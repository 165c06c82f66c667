/*
 * Stores a hidden font name and size beside a required Text component.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class RestoreFont : MonoBehaviour
{
	#region 変数

	[HideInInspector] public string fontName;
	[HideInInspector] public int fontSize;
	private Text text;

	#endregion
}
