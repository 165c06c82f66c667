/*
 * Display option for the timing-game panel, with a fixed panel id and prefab path and no header,
 * footer or 2D camera. The AppData constructor passes param to the base and keeps it in param; the
 * empty constructor leaves param null.
 */
using UnityEngine;

public class ReceptionTimingGameMainPanelDisplayOption : PanelDisplayOption
{
    public AppData param { get; private set; }

    public ReceptionTimingGameMainPanelDisplayOption()
    {
    }

    public ReceptionTimingGameMainPanelDisplayOption(AppData param)
        : base(param)
    {
        this.param = param;
    }

    /// <summary>
    /// IDはミニゲームに準拠
    /// </summary>
    public override DEFINE_APP.PANEL_ID panelId
    {
        get
        {
            // The id is fixed here and does not depend on any minigame id in the context.
            return DEFINE_APP.PANEL_ID.RECEPTION_TIMING_GAME;
        }
    }

    /// <summary>
    /// PrefabはミニゲームのPrefabに準拠
    /// </summary>
    public override string prefabPath
    {
        get
        {
            return "Prefabs/Pages/Reception/ReceptionGameTopPanel";
        }
    }

    /// <summary>
    /// headerはなし
    /// </summary>
    public override PanelDisplayOption.headerTypeEnum headerType
    {
        get
        {
            return PanelDisplayOption.headerTypeEnum.NONE;
        }
    }

    /// <summary>
    /// footerはなし
    /// </summary>
    public override bool isFooter
    {
        get
        {
            return false;
        }
    }

    public override bool isCreate2DCamera
    {
        get
        {
            return false;
        }
    }
}
