/*
 * Identifies the splash top panel by SPLASH_TOP and reports the NONE BGM id, as its string name,
 * for bgmName.
 */
using UnityEngine;

public class SplashTopPanelDisplayOption : PanelLocalDisplayOption 
{
	public override DEFINE_APP.PANEL_ID panelId 
	{
		get 
		{
			return DEFINE_APP.PANEL_ID.SPLASH_TOP;
		}
	}

	/// <summary>
	/// スプラッシュはBGMを切らない
	/// </summary>
	/// <value>The bgm name.</value>
	public override string bgmName 
	{
		get 
		{
			return DEFINE_APP.BGM_ID.NONE.ToString();
		}
	}

}
