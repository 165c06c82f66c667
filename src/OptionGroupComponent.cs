/*
 * Groups option controls behind one tab with a reset button and an optional group-change button.
 * Reset runs every control's OnResetDefault in turn. SetActive only changes visibility and the tab
 * sprite. Enabling value writes goes through the separate isActive setter instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OptionGroupComponent : ContentsBehaviour
{
	//----------定義
	[SerializeField]
	private OptionBaseComponent[] optionCompontents = null;
	[SerializeField]
	private ButtonComponent btnReset = null;
	[SerializeField]
	private ButtonComponent btnChangeGroup = null;
	[SerializeField]
	private GameObject 	activeArrow = null;
	[SerializeField]
	private SpriteAtlasUV spriteTab = null;

	private string imgTabOnBtn = "button_blue_large";
	private string imgTanOffBtn = "button_clear_large";

	// オプションのアクション許可（カスタムセッター）
	public bool isActive
	{
		// Write-only. It copies the flag to every child control, whose setters ignore changes
		// while the flag is false.
		set
		{
			for (int i = 0; i < optionCompontents.Length; i++)
			{
				optionCompontents[i].isActive = value;
			}
		}
	}

	// 初期化
	public void Init(bool isActive, System.Action onChangeGroup = null)
	{
		// OptionBaseComponentのInitをまとめて実行
		if (btnReset != null) btnReset.BtnInit(() => OnResetDefault());
		// The change-group button is bound only when both the button and a callback exist.
		if (btnChangeGroup != null && onChangeGroup != null) btnChangeGroup.BtnInit(onChangeGroup);
		for (int i = 0; i < optionCompontents.Length; i++)
		{
			optionCompontents[i].Init();
		}
		// Sets visibility, the arrow and the tab sprite but not the controls' isActive, which the
		// caller sets separately.
		SetActive(isActive);
	}

	// アクションの実行可能化
	public void SetActive(bool isActive)
	{
		UtilComponent.SetActive(this, isActive);
		UtilComponent.SetActive(activeArrow, isActive);
		UtilComponent.SetSpriteAtlasUV(spriteTab, isActive ? imgTabOnBtn : imgTanOffBtn );
	}

	// オプションのリセット
	public void OnResetDefault()
	{
		// OptionBaseComponentのOnResetDefaultをまとめて実行
		for (int i = 0; i < optionCompontents.Length; i++)
		{
			optionCompontents[i].OnResetDefault();
		}
	}
}
