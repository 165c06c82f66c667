/*
 * Defines the help page, whose first panel is the help top panel. That panel adds one button per
 * help category from the master cache the first time it is built. A tap on a button pushes the
 * category detail panel for that category's id.
 */
using UnityEngine;

/// <summary>
/// ヘルプ画面セッティング
/// **/
public class HelpPageDisplayOption : PageDisplayOption
{
    /// <summary>
    /// ページのパスとなるインデックス.
    /// </summary>
    public override DEFINE_APP.PAGE_ID pageId { get { return DEFINE_APP.PAGE_ID.HELP; } }
    /// <summary>
    /// 最初に表示するパネル.
    /// </summary>
    public override PanelDisplayOption firstPnlDispOpt { get { return new HelpTopPanelDisplayOption(); } }

    public HelpPageDisplayOption()
    {
    }
    /// <summary>
    /// The AppData argument is not read; this builds the same option as the parameterless
    /// constructor.
    /// </summary>
    public HelpPageDisplayOption(AppData appData)
    {
    }
}

/// <summary>
/// ヘルプ（広場）選択画面セッティング
/// **/
public class HelpTopPanelDisplayOption : PanelDisplayOption
{
    /// <summary>
    /// パネルのパスとなるインデックス.
    /// </summary>
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.MENU_HELP_TOP; } }

    public HelpTopPanelDisplayOption()
    {
    }

    public HelpTopPanelDisplayOption(AppData param) : base(param)
    {
    }
}

public class HelpTopPanelController : PanelController
{
    [SerializeField]
    private Transform parent;

    [SerializeField]
    private ToJ.Mask maskList;

    protected override void ViewActionPrep()
    {
        // The category list comes from the master cache, so no loading step is needed.
        base.ViewPreped();
    }

    protected override void ViewActionInstantiate()
    {

        // Buttons are created only on the first build, so returning to this panel does not add a
        // second set.
        if (!displayed)
        {
            var list = Cache.mst.helpCategoryList;

            foreach (var mst in list)
            {
                CreateDetailDataView(mst.title, mst.id);
            }
        }

        if (maskList != null)
        {
            // The mask material is applied to the parent on every build, including redisplays.
            maskList.SetMaterial(parent);
        }

        ViewInstantiated();
    }

    private void CreateDetailDataView(string txt, int id)
    {
        HelpCategoryDataView view =
            PrefabBehaviour.Load<HelpCategoryDataView>("Prefabs/Parts/Help/HelpCategoryDataView", parent);
        view.Init(txt, id, CallFromButton);
        view.Show();
    }

    //ボタン用
    private void CallFromButton(int helpid)
    {
        // Moves to the detail panel for the tapped category.
        var option = new HelpCategoryDetailPanelDisplayOption(helpid);
        NextPanel(option);
    }
}
