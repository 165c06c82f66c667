/*
 * Shows what a Cocktail Road panel needs before it can be released and offers item or crystal
 * release. InitBase reads CocktailRoadPanelReleaseModalDisplayOption and picks buttons by the
 * panel's stone cost. SetNeedItems adds one item view per release condition, and
 * SetBtnAndMessagebyStatus, run later by the base Init, can override that button layout for locked
 * panels. Item release calls the callback with flag 0, while crystal release passes the same
 * callback on to the crystal use modal.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
/// <summary>
/// パネル開放確認モーダル
/// </summary>
public class CocktailRoadPanelReleaseModalController : CocktailRoadModalBase
{
    [SerializeField] private ButtonComponent releaseBtn = null;
	[SerializeField] private ButtonComponent releaseBtnByStone = null;
	[SerializeField] private ButtonComponent releaseBtnItemOnly = null;
	[SerializeField] private Text textCannotRelease = null;
    [SerializeField] private Transform trnItems = null;

    protected override void InitBase()
    {
        CocktailRoadPanelReleaseModalDisplayOption modalDispOpt = GetOption<CocktailRoadPanelReleaseModalDisplayOption>();
        panelDataView = modalDispOpt.panelDataView;
        panelData = panelDataView.panelData;
        userCardData = modalDispOpt.userCardData;
        callbackReleasePanel = modalDispOpt.callbackReleasePanel;
        // Both item buttons lead to the same release; which one shows depends only on whether the
        // panel has a stone cost.
        releaseBtn.BtnInit(ReleasePanel);
        releaseBtnItemOnly.BtnInit(ReleasePanel);
        releaseBtnByStone.BtnInit(ShowReleaseByStoneConfirmModal);

        // With a stone cost above 0 the release and crystal buttons show; with 0 or less only the
        // item-only button shows.
        UtilComponent.SetActive(releaseBtn, (panelDataView.panelData.releaseStoneValue > 0));
        UtilComponent.SetActive(releaseBtnByStone, (panelDataView.panelData.releaseStoneValue > 0));
        UtilComponent.SetActive(releaseBtnItemOnly, (panelDataView.panelData.releaseStoneValue <= 0));
    }

    protected override void SetNeedItems()
    {
        foreach (MstCocktailRoadPanelConditionData mstCocktailRoadPanelConditionData in panelData.panelConditionDataList)
        {
            CocktailRoadItemDataView itemDataView = PrefabBehaviour.Load<CocktailRoadItemDataView>
            ("Prefabs/Parts/CocktailRoad/CocktailRoadItemDataView", trnItems, true);
            string sprName = DEFINE_APP.FILE.GetItemAtlasSpriteName((int)DEFINE_APP.ITEM_TYPE.ITEM, mstCocktailRoadPanelConditionData.panelConditionTargetId);
            ItemInfo itemInfo = null;
            // Missing or null cache entries are replaced by a zero-count ItemInfo, so each
            // condition still gets a view that compares 0 held with the needed value.
            if (Cache.user.userItemDic.ContainsKey(mstCocktailRoadPanelConditionData.panelConditionTargetId)
                && Cache.user.userItemDic[mstCocktailRoadPanelConditionData.panelConditionTargetId] != null)
			{
                itemInfo = Cache.user.userItemDic[mstCocktailRoadPanelConditionData.panelConditionTargetId];
			}
			else
			{
				itemInfo = new ItemInfo(DEFINE_APP.ITEM_TYPE.ITEM, mstCocktailRoadPanelConditionData.panelConditionTargetId, 0);
			}
            int needValue = mstCocktailRoadPanelConditionData.panelConditionValue;
            itemDataView.Init(sprName, itemInfo, needValue, true);
            itemDataView.Show();
        }
    }

    protected override void SetBtnAndMessagebyStatus()
    {
        // Locked panels hide every release button and show a reason. CANNOT_RELEASE_BY_ITEM keeps
        // the buttons visible but disables the item ones, leaving crystal release usable. Any
        // other status keeps the layout set in InitBase.
        UtilComponent.SetActive(textCannotRelease, false);
		if (panelDataView.panelStatus == CocktailRoadPanelDataView.PANEL_STATUS.LOCKED_BY_LAST_PANEL)
		{
            textCannotRelease.text = "他のパネルをすべて解放してください";
            UtilComponent.SetActive(textCannotRelease, true);
            UtilComponent.SetActive(releaseBtn, false);
            UtilComponent.SetActive(releaseBtnByStone, false);
            UtilComponent.SetActive(releaseBtnItemOnly, false);
		}
		else if (panelDataView.panelStatus == CocktailRoadPanelDataView.PANEL_STATUS.LOCKED_BY_LV)
		{
            // For a level condition value of 20 the text reads "Lv.20になる必要があります".
            textCannotRelease.text = string.Format("Lv.{0}になる必要があります", panelData.lockConditionData.panelConditionValue);
            UtilComponent.SetActive(textCannotRelease, true);
            UtilComponent.SetActive(releaseBtn, false);
            UtilComponent.SetActive(releaseBtnByStone, false);
            UtilComponent.SetActive(releaseBtnItemOnly, false);
		}
		else if (panelDataView.panelStatus == CocktailRoadPanelDataView.PANEL_STATUS.CANNOT_RELEASE_BY_ITEM)
        {
            releaseBtn.SetEnabled(false);
            releaseBtnItemOnly.SetEnabled(false);
            AppDebug.LogError("必要アイテムがたりていません", "Develop");
        }
	}

    protected override void ReleasePanel()
    {
        int specialFlg = 0;
        callbackReleasePanel(specialFlg, panelDataView, userCardData);
        HideModal();
    }

    private void ShowReleaseByStoneConfirmModal()
    {
        // Returns without hiding this modal, so the player stays on the release screen after the
        // notice.
        if (panelDataView.panelData.releaseStoneValue <= 0)
        {
            AppMgrs.modal.ShowOneBtnModal(string.Empty, "このパネルはクリスタルで解放できません。");
            return;
        }
        string modalPrefabPath = "Prefabs/Modal/CocktailRoad/CocktailRoadCrystalUseModal";
        var dispOpt = new CocktailRoadCrystalUseModalDisplayOption(
            modalPrefabPath,
            panelDataView,
            userCardData,
            callbackReleasePanel
        );
        // The new modal receives the same callback, so a crystal release reaches it with flag 1;
        // this modal hides right after.
        AppMgrs.scene.ShowModal(dispOpt);
        HideModal();
    }
}
