/*
 * Carries the maintenance message and the chara, actor and pose numbers from
 * MaintenancePageDisplayOption to MaintenanceTopPanelController, which reads them through
 * GetOption. panelId ties it to the MAINTENANCE_TOP panel, and all four values are set only in the
 * constructor.
 */
using UnityEngine;

public class MaintenanceTopPanelDisplayOption : PanelLocalDisplayOption
{
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.MAINTENANCE_TOP; } }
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
    /// The chara numbers are used only when the maintenance voice bank is on disk and that
    /// character's files exist.
    /// </summary>
    public MaintenanceTopPanelDisplayOption(string maintenanceMessage ,int charaID ,int charaActorID ,int charaActorPoseID)
    {
        this.maintenanceMessage = maintenanceMessage;

        this.maintenanceMessage = maintenanceMessage;
        this.maintenanceCharaID = charaID;
        this.maintenanceCharaActorID = charaActorID;
        this.maintenanceCharaActorPoseID = charaActorPoseID;
    }
}
