/// <summary>
/// Panel option for a minigame: its panel id is minigameId and its prefab path is that id's entry
/// in the minigame panel table; it uses the minigame header, no footer and the room BGM.
/// </summary>
public class MiniGameMainPanelDisplayOption : PanelDisplayOption
{
    private DEFINE_APP.PANEL_ID minigameId;
    public bool isComeback { get; private set; }

    public override DEFINE_APP.PANEL_ID panelId
    {
        get
        {
            return minigameId;
        }
    }

    public override string prefabPath
    {
        get
        {
            return DEFINE_PREFAB.MINIGAME.PANELS[minigameId];
        }
    }

    public override headerTypeEnum headerType { get { return headerTypeEnum.MINIGAME; } }

    public override bool isFooter { get { return false; } }

    public override string bgmName
    {
        get
        {
            return DEFINE_APP.BGM_ID.ROOM.ToString();
        }
    }
}
