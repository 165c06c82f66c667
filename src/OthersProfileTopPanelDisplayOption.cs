/*
 * Names the other-user profile panel and carries the id of the user whose profile it shows.
 */
using UnityEngine;

//=====Option=====
/// <summary>
/// プロフィールパネルのオプション
/// </summary>
public class OthersProfileTopPanelDisplayOption : PanelDisplayOption
{
    //----------コンストラクタ
    public OthersProfileTopPanelDisplayOption(string userId) : base()
    {
        this.userId = userId;
    }

    /// <summary>
    /// Built from AppData, the option leaves userId null.
    /// </summary>
    public OthersProfileTopPanelDisplayOption(AppData param) : base(param) { }

    // パネル番号
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.MENU_PROFILE_OTHERS_TOP; } }

    /// <summary>
    /// Read during panel preparation to choose whose profile to request.
    /// </summary>
    public string userId { get; private set; }
}
