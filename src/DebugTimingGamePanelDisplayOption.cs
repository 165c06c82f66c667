/*
 * Panel option that carries the difficulty id and starting pattern number read by
 * DebugTimingGame.InitGame, and describes the panel: its prefab path, no header, no footer and no
 * 2D camera.
 */
using UnityEngine;

public class DebugTimingGamePanelDisplayOption : PanelDisplayOption {

	/// <summary>
	/// Both are 1-based: difficultyid picks easy, normal or hard, and animStartNum the first
	/// pattern played.
	/// </summary>
	public DebugTimingGamePanelDisplayOption( int difficultyid , int animStartNum )
	{
        this.difficultyid = difficultyid;
        this.animStartNum = animStartNum;
	}
	/// <summary>
	/// Keeps the AppData in param; difficultyid and animStartNum stay at their default 0 here.
	/// </summary>
	public DebugTimingGamePanelDisplayOption( AppData param ) : base( param )
	{
		this.param	= param;
	}

    public int difficultyid
    {
        get;
        private set;
    }

    public int animStartNum
    {
        get;
        private set;
    }

    /// PanelID
    public override DEFINE_APP.PANEL_ID panelId
    {
        get { return DEFINE_APP.PANEL_ID.DEBUG_TIMING_GAME; }
    }

	/// PrefabPath
	public override string prefabPath
	{
		get
		{
			return "Prefabs/Pages/Debug/DebugTimingGame";
		}
	}

	/// パネルのタイトルの種別
	public override headerTypeEnum headerType
	{
        get { return headerTypeEnum.NONE;   }
	}

	/// フッターパネル表示するか
	public override bool isFooter
	{
		get{ return false; }
	}

	public override bool isCreate2DCamera
    {
        get { return false; }
    }

	/// アプリへの引数
	public AppData	param	{ get; private set; }
}
