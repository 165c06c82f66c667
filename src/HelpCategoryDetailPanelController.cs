/*
 * Shows the help entries of one category, whose id comes from the panel's display option. It
 * clears the parent object, looks the category up in the master cache, sorts its entries and
 * builds a HelpCategoryParent list. Each entry opens a detail modal with that entry's id, and FAQ
 * categories also get a button to the support page. No server request is made, so prep completes
 * at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ヘルプ（各カテゴリー一覧）画面セッティング
/// **/
public class HelpCategoryDetailPanelDisplayOption : PanelDisplayOption
{
    /// <summary>
    /// 表示するヘルプカテゴリーのID.
    /// </summary>
    public int helpId { get; private set; }

    /// <summary>
    /// パネルのパスとなるインデックス.
    /// </summary>
    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.MENU_HELP_SUB; } }

    public HelpCategoryDetailPanelDisplayOption(int id)
    {
        this.helpId = id;
    }

    /// <summary>
    /// helpId has a private setter and is not assigned here, so panels built from AppData keep
    /// helpId at 0.
    /// </summary>
    public HelpCategoryDetailPanelDisplayOption(AppData param) : base(param)
    {
    }
}

public class HelpCategoryDetailPanelController : PanelController
{
    [SerializeField]
    private GameObject parent;

    protected override void ViewActionPrep()
    {
        // Nothing needs loading, so prep is reported finished immediately.
        base.ViewPreped();
    }

    protected override void ViewActionInstantiate()
    {

        // コンテンツを一度削除
        UtilComponent.DestroyChildren(this.parent);
        foreach (Transform n in this.parent.transform) GameObject.Destroy(n.gameObject);

        int helpId = this.GetOption<HelpCategoryDetailPanelDisplayOption>().helpId;
        //IDからデータ取得
        if (!Cache.mst.helpCategory.ContainsKey(helpId)) { ViewInstantiated(); return; }
        // An unknown id stops the build above, so only known categories reach this lookup.
        MstHelpCategoryData helpData = Cache.mst.helpCategory[helpId];
        //descorderで並び直し
        List<MstHelpData> helpDetailList = (List<MstHelpData>)Cache.mst.helpDataList[helpId];
        // Descending by desOrder, so desOrder 1, 3, 2 shows as 3, 2, 1. The cast keeps the same
        // list object, so the cached master list itself is reordered.
        helpDetailList.Sort((a, b) => b.desOrder - a.desOrder);
        var categoryParent =
            PrefabBehaviour.Load<HelpCategoryParent>("Prefabs/Parts/Help/HelpCategoryParent", this.parent.transform);
        categoryParent.Init(helpDetailList, CallFromButton);
        categoryParent.Show();

        // FAQ categories add a button that moves to the support top page.
        if (helpData.isFAQ)
        {
            PrefabBehaviour btnObj =
            PrefabBehaviour.Load<PrefabBehaviour>("Prefabs/Parts/Support/SupportBtn",
                                                  this.parent.transform);
            btnObj.GetComponent<ButtonComponent>().BtnInit(() => AppMgrs.scene.Next(new SupportTopPanelDisplayOption()),
                                                           ButtonComponent.Trigger.OnClick);
            btnObj.Show();
        }

        ViewInstantiated();
    }

    private void CallFromButton(int detailId)
    {
        // Each entry button passes its detail id, which the modal uses to show that entry.
        var option = new HelpDetailModalDisplayOption("Prefabs/Modal/Help/HelpDetailModal", detailId);
        AppMgrs.scene.ShowModal(option);
    }
}
