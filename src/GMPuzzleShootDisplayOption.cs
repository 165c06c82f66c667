/*
 * Describes how the puzzle-shooting minigame's main panel is shown, and wraps that panel
 * description for scene loading. The panel option fixes its panel id, title, prefab resource path,
 * no header and no footer, and keeps the AppData it was built with. The scene option only hands a
 * panel option to its base and adds one public flag.
 */
using UnityEngine;

#region PANEL DISPLAY OPTION

public class GMPuzzleShootMainPanelDisplayOption : PanelDisplayOption
{
	#region GETTER/SETTER
	public AppData param{ get; private set; }
	#endregion

	#region PUBLIC
	public GMPuzzleShootMainPanelDisplayOption()
	{}

	/// <summary>
	/// The AppData goes both to the base constructor and to param, while the parameterless
	/// constructor leaves param null.
	/// </summary>
	public GMPuzzleShootMainPanelDisplayOption(AppData param) : base(param)
	{
		this.param = param;
	}

	#endregion

	#region OVERRIDE
	public override DEFINE_APP.PANEL_ID panelId
	{
		get
		{
			return DEFINE_APP.PANEL_ID.MINIGAME_GM_PUZZLESHOOTING_MAIN;
		}
	}

	public override string panelTitle
	{
		get
		{
			return "GMPuzzleShootMainPanel";
		}
	}

	public override string prefabPath
	{
		get
		{
			return "GMPuzzleShoot/Prefabs/Pages/GMPuzzleShootMainPanel";
		}
	}

	public override headerTypeEnum headerType
	{
		get
		{
			return headerTypeEnum.NONE;
		}
	}

	public override bool isFooter
	{
		get
		{

			return false;
		}
	}


	#endregion
}
#endregion

#region SCENE DISPLAY OPTION


public class GMPuzzleShootSceneDisplayOption : MiniGameSceneDisplayOption
{
	public bool isAllNewScene;

	#region PUBLIC
	/// <summary>
	/// Initializes a new instance of the <see cref="GMPuzzleShootSceneDisplayOption"/> class.
	/// </summary>
	/// <param name="panelDispOpt">Panel disp opt.</param>
	public GMPuzzleShootSceneDisplayOption(PanelDisplayOption panelDispOpt) : base(panelDispOpt)
	{}	// GMPuzzleShootSceneDisplayOption()

	#endregion
}	// class GMPuzzleShootSceneDisplayOption
#endregion
