/*
 * Shows a character's trust gauge and the list of trust-rank unlocks, together with a character
 * panel that slides in and out with this panel. ViewActionInstantiate builds these only on the
 * first display. ViewActionWillAppear and ViewActionWillDisappear drive the character panel's
 * ShowIn and ShowOut using the view info from the display option.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラ詳細パネル
/// </summary>
public class CharaTrustDetailPanelController : PanelController
{
    #region Field
    [SerializeField] private CharaTrustGaugeComponent gauge = null;
    [SerializeField] private Transform trParent = null;

    /// <summary>
    /// Created in ViewActionInstantiate, this must exist before ViewActionWillAppear or
    /// ViewActionWillDisappear call into it.
    /// </summary>
    private CharaPanelComponent charaPanel = null;
    [SerializeField] private ToJ.Mask maskList = null; //コンテナがマスク機能を使用

    #endregion //Field

    #region Override PanelController

    /// <summary>
    /// Called when about to appear.
    /// </summary>
    protected override void ViewActionWillAppear()
    {
        // Base runs before ShowIn here, while on disappear ShowOut runs before base, which mirrors
        // the order.
        base.ViewActionWillAppear();
        charaPanel.ShowIn(this.GetOption<CharaTrustDetailPanelDisplayOption>().prepCharaPanelViewInfo);
    }

    /// <summary>
    /// Called when about to disappear.
    /// </summary>
    protected override void ViewActionWillDisappear()
    {
        charaPanel.ShowOut(this.GetOption<CharaTrustDetailPanelDisplayOption>().prepCharaPanelViewInfo);
        base.ViewActionWillDisappear();
    }

    protected override void ViewActionInstantiate()
    {
        if (displayed)
        {
            base.ViewActionInstantiate();
            return;
        }

        var option = this.GetOption<CharaTrustDetailPanelDisplayOption>();
        UserCharaData userCharaData = option.userCharaData;

        // The character panel is loaded once and kept across redisplays, so InitChara runs only on
        // creation.
        if (charaPanel == null)
        {
            charaPanel = PrefabBehaviour.Load<CharaPanelComponent>("Prefabs/Parts/Common/CharaPanelComponent"
                                , base.transform, true);

            charaPanel.InitChara(userCharaData.charaId);
        }

        // The gauge is optional. Without trParent, the unlock list and the mask are skipped, but
        // the base step still runs.
        if (gauge != null)
        {
            gauge.Init(userCharaData);
        }

        if (trParent == null)
        {
            base.ViewActionInstantiate();
            return;
        }

        var listUserUnlockInfo = Cache.user.GetUserCharaTrustRankList(userCharaData.charaId);
        for (int i = 0; i < listUserUnlockInfo.Count; i++)
        {
            UnlockInfoDataView unlockInfoDataView = PrefabBehaviour.Load<UnlockInfoDataView>("Prefabs/Parts/Common/UnlockInfoDataView", trParent);
            unlockInfoDataView.Init(listUserUnlockInfo[i]);
            unlockInfoDataView.Show();
        }

        // The mask material is set after the unlock views exist so that they are included.
        if (maskList != null)
            maskList.SetMaterial(trParent);

        base.ViewActionInstantiate();
    }
    #endregion //Override PanelController
}
