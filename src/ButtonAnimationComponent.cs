/*
 * Drives a button's look from three inputs. Selection toggles the select and unselect objects.
 * Activation dims the listed graphics and swaps the sprite. Pressing shows the press object and
 * plays the optional tweens. Widget colors are captured on first use, so repeated deactivation
 * always scales from those colors and never compounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAnimationComponent : ContentsBehaviour
 {

	public enum ACTIVATE_TYPE {
		ALPHA,
		COLOR,
	}

	public bool isSelect {
		get;
		protected set;
	}

	// ボタン選択時設定項目
	[Header("--ボタン選択時設定項目--")]
	public GameObject objSelect;
	public GameObject objUnSelect;
	public TweenScaleTo selectScale;

	// ボタン押下時設定項目
	[Header("--ボタン押下時設定項目--")]
	public GameObject objPress;
	public TweenScaleTo pressScale;
	public TweenAlphaTo pressAlpha;
	protected bool isPress;

	// ボタンActive/UnActive設定項目
	[Header("--ボタンActive/UnActive設定項目--")]
	public BoxCollider boxColider;
	public GameObject objUnactive;
	public ACTIVATE_TYPE activateType = ACTIVATE_TYPE.COLOR;
	public Graphic[] colorWidgets;
	private Color[] baseColors;
	public float downRate = 0.5f;
	public SpriteAtlasUV baseSprite;
	public string activeSpriteName = string.Empty;
	public string unactiveSpriteName = string.Empty;
	/// <summary>
	/// Starts false, so OnPress does nothing until OnButtonActivate(true) has been called.
	/// </summary>
	protected bool isActive = false;


	public override void Awake ()
	{
		base.Awake ();
	}

	private void InitBaseColor()
	{
		baseColors = new Color[colorWidgets.Length];
		for (int i = 0; i < baseColors.Length; i++) {
			baseColors [i] = colorWidgets [i].color;
		}
	}

	public void OnButtonSelect (bool isSelect)
	{
		this.isSelect = isSelect;
		SetActive (objSelect, isSelect);
		SetActive (objUnSelect, !isSelect);
		if (selectScale != null)
			selectScale.Play ();
	}

	public virtual void OnButtonActivate (bool isActive)
	{
		this.isActive = isActive;
		SetActive (objUnactive, !isActive);
		SetColors (isActive);
		string spriteName = isActive ? activeSpriteName : unactiveSpriteName;
		SetSpriteAtlasUV (baseSprite, spriteName);
		if (boxColider != null)
			boxColider.enabled = this.isActive;
	}

	protected void SetColors(bool isActive)
	{
		// Colors are captured only once, so the widgets must already show their active colors on
		// the first call.
		if (baseColors == null) {
			InitBaseColor ();
		}
		for (int i = 0; i < colorWidgets.Length; ++i)
		{
			Graphic tw = colorWidgets[i];
			Color c = baseColors[i];
			
			if (!isActive)
			{
				switch (activateType)
				{
				// Example with downRate 0.5 and a base color of (1, 0.6, 0.2, 0.8): ALPHA gives
				// (1, 0.6, 0.2, 0.4), and COLOR gives (0.5, 0.3, 0.1, 0.8).
				case ACTIVATE_TYPE.ALPHA:
					// 必ずalpha値を減衰すればよし
					c.a *= downRate;
					break;
				case ACTIVATE_TYPE.COLOR:
					// colorのみ減衰する
					float a = c.a;
					c *= downRate;
					c.a = a;
					break;
				}
			}
			tw.color = c;
		}
	}

	// ボタン押下.
	protected virtual void OnPress (bool isPress)
	{
		if (!isActive)
			return;
		this.isPress = isPress;
		SetActive (objPress, this.isPress);
		if (pressAlpha != null)
			pressAlpha.Play ();
		if (pressScale != null)
			pressScale.Play ();
	}

	// ボタンオーバー
	protected virtual void OnHover (bool isOver)
	{
		// Leaving the button clears the press flag; entering it does not set the flag.
		if (!isOver) {
			isPress = isOver;
		}
	}

}
