/*
 * Switches one UI element between an inactive and an active look. It sets colors on an atlas
 * sprite and a label, picks on or off sprite names for a button, and sets an animator bool. Each
 * part is skipped when its reference is unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteSwitchingComponent : ContentsBehaviour
{

	public bool isBtnOn;

	[Header("SpriteAtlasUV")]
	public SpriteAtlasUV spriteAtlasUV;
	public Color beforeSpriteCol = Color.white;
	public Color afterSpriteCol = Color.white;

	[Header("Text")]
	public Text text;
	public Color beforeLabelCol = Color.white;
	public Color afterlabelCol = Color.white;

	[Header("Button")]
	public Button button;
	public SpriteAtlasUV btnSprite;
	public string sprite_On;
	public string sprite_Off;
	public string sprite_Disabled;

	[Header("Animator")]
	public Animator switchAnimator;
	public string animatorBoolName = "isActive";

	public void SetViewSpriteImage(bool isActive)
	{
		if (spriteAtlasUV != null)
		{
			UtilComponent.SetSpriteAtlasUVColor(spriteAtlasUV, isActive ? afterSpriteCol : beforeSpriteCol);
		}

		if (text != null)
		{
			UtilComponent.SetLabelColor(text, isActive ? afterlabelCol : beforeLabelCol);
		}

		if (button != null && btnSprite != null)
		{
			// The disabled sprite is assigned whichever state is asked for. spriteState is a
			// struct, so it is edited in a copy and assigned back.
			button.image.sprite = btnSprite.spriteAtlas.GetSprite(isActive ? sprite_On : sprite_Off);
			var dis_sprite = btnSprite.spriteAtlas.GetSprite(sprite_Disabled);
            var spriteState = button.spriteState;
            spriteState.disabledSprite = dis_sprite;
            button.spriteState = spriteState;
		}
		
		if (switchAnimator)
		{
			switchAnimator.SetBool(animatorBoolName, isActive);
		}

	}
}
