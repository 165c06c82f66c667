/*
 * Names the option top panel by its OPTION_TOP id and resolves the panel's prefab path from that
 * id.
 */
using UnityEngine;

public class OptionTopPanelDisplayOption : PanelDisplayOption
{
	// コンストラクタ
	public OptionTopPanelDisplayOption() : base() { }
	public OptionTopPanelDisplayOption(AppData param) : base(param) { }

    //----------定義
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.OPTION_TOP; } }
    /// <summary>
    /// The path is looked up in DEFINE_PREFAB.PANELS by this panel's id.
    /// </summary>
    public override string prefabPath { get { return DEFINE_PREFAB.PANELS[this.panelId]; } }
}
