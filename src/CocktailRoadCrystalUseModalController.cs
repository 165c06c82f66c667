/*
 * Shows the crystal cost of releasing one Cocktail Road panel and lets the player either spend
 * crystals or go to the purchase list. CocktailRoadModalBase drives it in a fixed order. InitBase
 * copies the panel view, card data and release callback out of
 * CocktailRoadCrystalUseModalDisplayOption. SetNeedItems then compares the player's crystal count
 * with the panel's stone cost, and SetBtnAndMessagebyStatus repeats that comparison to pick which
 * block is visible. Pressing release hands the stored callback a flag of 1, the crystal path, and
 * closes the modal.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using DG.Tweening;
/// <summary>
/// クリスタル使用モーダル
/// </summary>
public class CocktailRoadCrystalUseModalController : CocktailRoadModalBase
{
	[SerializeField] private ButtonComponent releaseBtn = null;
    [SerializeField] private ButtonComponent purchaseBtn = null;
    [SerializeField] private Text textNow = null;
    [SerializeField] private Text textNext = null;
    [SerializeField] private GameObject objHaveCrystal = null;
    [SerializeField] private GameObject objNotHaveCrystal = null;
    [SerializeField] private CocktailRoadItemDataView itemDataView = null;


    /// <summary>
    /// Both counts are filled in SetNeedItems, which the base calls before SetBtnAndMessagebyStatus
    /// reads them.
    /// </summary>
    private int haveCrystalCount;
    private int needCrystalCount;

    protected override void InitBase()
	{
        // Runs ModalController's Initialize as part of this InitBase step; the panel release
        // modal's InitBase does not call it.
        base.Initialize();

        CocktailRoadCrystalUseModalDisplayOption dispOpt = GetOption<CocktailRoadCrystalUseModalDisplayOption>();
        panelDataView = dispOpt.panelDataView;
        panelData = panelDataView.panelData;
        userCardData = dispOpt.userCardData;
        callbackReleasePanel = dispOpt.callbackReleasePanel;
        releaseBtn.BtnInit(ReleasePanel);
        purchaseBtn.BtnInit(ShowPurchaseConfirmModal);
    }

    protected override void SetNeedItems()
	{
        haveCrystalCount = Cache.user.param.crystal;
        needCrystalCount = panelDataView.needStoneCount;
        itemDataView.Init("item_1_0", haveCrystalCount, needCrystalCount, true);

        // A negative rest means too few crystals: with 10 held and 30 needed the rest is -20, the
        // not-enough block shows and neither label is written. With 50 held and 30 needed, textNow
        // shows 50 and textNext shows the 20 left after release.
        int restCount = haveCrystalCount - needCrystalCount;
        if (restCount < 0)
        {
            UtilComponent.SetActive(objHaveCrystal, false);
            UtilComponent.SetActive(objNotHaveCrystal, true);
        }
        else
        {
            UtilComponent.SetActive(objHaveCrystal, true);
            UtilComponent.SetActive(objNotHaveCrystal, false);
            // あなたが持っているクリスタルの数===========
            string countStr = ITEM.GetCrystalDisplayCount(DEFINE_APP.ITEM_TYPE.CRYSTAL, haveCrystalCount, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false);
            UtilComponent.SetLabel(textNow, countStr);
            // 計算したクリスタルの数===========
            string resultStr = ITEM.GetCrystalDisplayCount(DEFINE_APP.ITEM_TYPE.CRYSTAL, restCount, DEFINE_APP.ITEM_DISPLAY_TYPE.QTY_UNIT, false);
            UtilComponent.SetLabel(textNext, resultStr);
        }
    }
    protected override void SetBtnAndMessagebyStatus()
    {
        // あなたが持っているクリスタルの数===========
        bool haveCrystal =
            (
                haveCrystalCount >= needCrystalCount
            );
        // Gives the same split as the restCount test in SetNeedItems, since a count of at least
        // the cost is the same as a rest of zero or more.
        UtilComponent.SetActive(objHaveCrystal, haveCrystal);
        UtilComponent.SetActive(objNotHaveCrystal, !haveCrystal);
    }

    protected override void ReleasePanel()
    {
        // 1 marks a crystal release; the panel release modal passes 0, and the ok/cancel modal
        // shows its crystal wording for any nonzero flag.
        int specialFlg = 1;
        callbackReleasePanel(specialFlg, panelDataView, userCardData);
        HideModal();
    }

    private void ShowPurchaseConfirmModal()
    {
        // The callback given to the purchase list shows a modal built from modalDispOpt through
        // the scene manager; this modal hides itself at once without waiting for that callback.
        PurchaseManager.instance.OnPushPurchaseItemListButton(() =>
            {
                AppMgrs.scene.ShowModal(modalDispOpt);
            });
        HideModal();
    }

    private void CloseModal()
    {
        HideModal();
    }
}

public class CocktailRoadCrystalUseModalDisplayOption : ModalDisplayOption
{
    /// <summary>
    /// Every property has a private setter and is set only by the constructor, so the values stay
    /// fixed once the option is built.
    /// </summary>
    public CocktailRoadPanelDataView panelDataView { get; private set; }
    public UserCardData userCardData { get; private set; }
    public Action<int, CocktailRoadPanelDataView, UserCardData> callbackReleasePanel { get; private set; }

    public CocktailRoadCrystalUseModalDisplayOption(
        string prefabPath,
        CocktailRoadPanelDataView panelDataView,
        UserCardData userCardData,
        Action<int, CocktailRoadPanelDataView, UserCardData> callbackReleasePanel
        ) : base(prefabPath)
    {
        this.panelDataView = panelDataView;
        this.userCardData = userCardData;
        this.callbackReleasePanel = callbackReleasePanel;
    }
}
