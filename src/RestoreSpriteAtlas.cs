/*
 * Holds hidden sprite atlas and sprite names on an object that requires SpriteAtlasUV and Image
 * components.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SpriteAtlasUV))]
[RequireComponent(typeof(Image))]
public class RestoreSpriteAtlas : MonoBehaviour
{
	#region 変数

	private SpriteAtlasUV spriteAtlasUV;
	private Image image;
	[HideInInspector] public string spriteAtlasName = string.Empty;
	[HideInInspector] public string spriteName = string.Empty;

	#endregion
}
