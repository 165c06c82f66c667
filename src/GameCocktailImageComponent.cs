/*
 * Start assigns a random cocktail sprite to the atlas image, fetching the SpriteAtlasUV component
 * when none is assigned.
 */
using UnityEngine;

public class GameCocktailImageComponent : MonoBehaviour
{
	[SerializeField]
	private SpriteAtlasUV imgCocktail;

	private void Start()
	{
		SetCocktailImage();
	}

	private void SetCocktailImage()
	{
		// The integer Range excludes its max, so num is 1 to 7.
		int num = Random.Range(1, 8);
		if (imgCocktail == null)
		{
			imgCocktail = GetComponent<SpriteAtlasUV>();
		}
		imgCocktail.spriteName = $"order_cocktail0{num}";
	}
}
