/// <summary>
/// Maintenance page display option.
/// </summary>
public class MaintenancePageDisplayOption : PageDisplayOption
{
    public override DEFINE_APP.PAGE_ID pageId
    {
        get { return DEFINE_APP.PAGE_ID.MAINTENANCE; }
    }

    /// <summary>
    /// A new panel option is built on every read, passing the four stored values in constructor
    /// order; MaintenanceTopPanelController reads them back with GetOption.
    /// </summary>
    public override PanelDisplayOption firstPnlDispOpt
    {
        get { return new MaintenanceTopPanelDisplayOption(maintenanceMessage, maintenanceCharaID, maintenanceCharaActorID, maintenanceCharaActorPoseID); }
    }

    /// <summary>
    /// メンテナンスメッセージ
    /// </summary>
    public string maintenanceMessage { get; private set; }
    /// <summary>
    /// キャラID
    /// </summary>
    public int maintenanceCharaID { get; private set; }
    /// <summary>
    /// 表示キャラID
    /// </summary>
    public int maintenanceCharaActorID { get; private set; }
    /// <summary>
    /// 表示キャラのポーズID
    /// </summary>
    public int maintenanceCharaActorPoseID { get; private set; }

    /// <summary>
    /// Values are set only here, since every setter is private; -1 in any chara number makes the
    /// top panel pass over these values when choosing a character.
    /// </summary>
    public MaintenancePageDisplayOption(string maintenanceMessage, int charaID, int charaActorID, int charaActorPoseID)
    {
        this.maintenanceMessage = maintenanceMessage;
        this.maintenanceCharaID = charaID;
        this.maintenanceCharaActorID = charaActorID;
        this.maintenanceCharaActorPoseID = charaActorPoseID;
    }
}
