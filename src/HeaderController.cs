/*
 * Holds three header variants and makes the one named by the panel's headerType the current
 * header. UpdateHeader activates only that variant, refreshes it and shows it. SetHeaderActive and
 * SetBackButtonActive forward to whichever header is current, and isProcess also reports the
 * current header as busy. Each frame Update ties the scene's touch block to the cached user
 * parameter animation flag.
 */
using System;

using UnityEngine;

/// <summary>
/// ヘッダーのコントローラー
/// </summary>
public class HeaderController : PrefabBehaviour
{
	[SerializeField]
	private HeaderComponent headerDefualt = null;

	[SerializeField]
	private HeaderComponent headerSimple = null;

	[SerializeField]
	private HeaderMiniGameComponent headerMiniGame = null;

	public HeaderComponent currentHeader
	{
		get; private set;
	}

	/// <summary>
	/// Busy while the current header is processing, such as during its show/hide tween, or whenever
	/// the base class reports busy.
	/// </summary>
	public override bool isProcess
	{
		get
		{
			if(currentHeader != null && currentHeader.isProcess)
			{
				return true;
			}

			return base.isProcess;
		}
	}

	/// <summary>
	/// ヘッダー部の更新
	/// </summary>
	/// <param name="panelDisplayOption"></param>
	public void UpdateHeader(PanelDisplayOption panelDisplayOption)
	{
		PanelDisplayOption.headerTypeEnum headerType = panelDisplayOption.headerType;

		HeaderComponent targetHeader = null;

		switch(panelDisplayOption.headerType)
		{
			case PanelDisplayOption.headerTypeEnum.MINIGAME:
				{
					targetHeader = headerMiniGame;
				}
				break;
			case PanelDisplayOption.headerTypeEnum.SIMPLE:
				{
					targetHeader = headerSimple;
				}
				break;
			case PanelDisplayOption.headerTypeEnum.DEFAULT:
				{
					targetHeader = headerDefualt;
				}
				break;
		}

		// All three are set each call, so switching type hides the others. A headerType outside
		// the three cases leaves none active and currentHeader null.
		UtilComponent.SetActive(headerDefualt, headerType.Equals(PanelDisplayOption.headerTypeEnum.DEFAULT));
		UtilComponent.SetActive(headerSimple, headerType.Equals(PanelDisplayOption.headerTypeEnum.SIMPLE));
		UtilComponent.SetActive(headerMiniGame, headerType.Equals(PanelDisplayOption.headerTypeEnum.MINIGAME));

		if(targetHeader != null)
		{
			targetHeader.UpdateHeader(panelDisplayOption);
			// Content is refreshed before the show call, so the header appears with up-to-date
			// titles and values.
			targetHeader.SetHeaderActive(true);
		}

		currentHeader = targetHeader;
	}

	/// <summary>
	/// ヘッダーの有効無効を切り替え
	/// </summary>
	/// <param name="isActive"></param>
	public void SetHeaderActive(bool isActive, Action callback = null)
	{
		if(currentHeader != null)
		{
			currentHeader.SetHeaderActive(isActive, callback);
		}
		else if(callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// 戻るボタンの有効無効切り替え
	/// </summary>
	/// <param name="isActive"></param>
	public void SetBackButtonActive(bool isActive)
	{
		if(currentHeader != null)
		{
			currentHeader.SetBackButtonActive(isActive);
		}
	}
	
	/// <summary>
	/// ポーズボタン有効無効切り替え
	/// </summary>
	/// <param name="isActive"></param>
	public void ActivatePauseButton(bool isActive)
	{
		// Goes to the mini-game header directly, whichever header is current.
		if(headerMiniGame != null)
		{
			headerMiniGame.ActivatePauseButton(isActive);
		}
	}
	
	private void Update()
	{
		if(AppMgrs.scene != null)
		{
			// Recomputed every frame, so the touch block follows isViewParamsAnim while the scene
			// exists.
			UtilComponent.SetActive(AppMgrs.scene.objTouchBlock, Cache.user.param.isViewParamsAnim);
		}
	}
}
