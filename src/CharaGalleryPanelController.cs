/*
 * Builds a gallery of every master card for one character, with two slots per card for its base
 * and evolved forms, and shows how many of those forms the player owns. ViewActionInstantiate
 * reads the character from the display option and builds the grid only on the first display. On
 * later displays the existing views are reused. Owned forms get card data and a tap callback,
 * while unowned forms get neither. A tap hands the slot's card data to the scene manager to open
 * the card detail panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラ図鑑/一覧パネル
/// </summary>
public class CharaGalleryPanelController : PanelController
{
    #region Field

    [SerializeField] private Transform trDataViewParent = null;
    [SerializeField] private Text txtMasterCardsCount = null;
    [SerializeField] private Text txtUserCardsCount = null;

    private UserCharaData userCharaData = null;

    /// <summary>
    /// SetDynamicData formats the total into this pattern, so a total of 6 shows as "/ 6".
    /// </summary>
    protected string FORMAT_MAX_COUNT = "/ {0}";
    #endregion //Field

    #region Override PanelController
    protected override void ViewActionInstantiate()
    {
        // This is read before the displayed check, so the field is refreshed on every display even
        // when the views are reused.
        userCharaData = this.GetOption<CharaGalleryPanelDisplayOption>().userCharaData;

        if (displayed)
        {
            base.ViewActionInstantiate();
            return;
        }

        CreateDataView();
        base.ViewActionInstantiate();
    }

    private void CreateDataView()
    {
        // Old views are cleared first so that a rebuild never stacks a second set of slots.
        UtilComponent.DestroyChildren(trDataViewParent);

        int count = 0;
        // A character with no master cards gets no slots, and neither count text is updated.
        if (Cache.mst.charaCard.ContainsKey(userCharaData.charaId))
        {
            var mstCharaCardData = Cache.mst.charaCard[userCharaData.charaId];

            var cardDataView = (CardDataView)null;
            var userCardData = (UserCardData)null;
            var evoCardData = (UserCardData)null;
            Action<BaseDataView> action = null;
            Action<BaseDataView> evoAction = null;
            foreach (var data in mstCharaCardData.Values)
            {
                // These are reset for each card, so an unowned card that follows an owned one gets
                // null data and no callback instead of the previous card's values.
                userCardData = null;
                evoCardData = null;

                action = null;
                evoAction = null;

                #region CardAssetLoad
                if (Cache.user.charaCard.ContainsKey(userCharaData.charaId)
                    && Cache.user.charaCard[userCharaData.charaId].ContainsKey(data.cardId))
                {
                    // The second argument is 1 for the base form here and 2 for the evolved form
                    // below.
                    userCardData = new UserCardData(data, 1);
                    action = OnCardDataView;

                    if (Cache.user.charaCard[userCharaData.charaId][data.cardId].isEvolved)
                    {
                        evoCardData = new UserCardData(data, 2);
                        evoAction = OnCardDataView;
                    }

                    // An owned card counts 1, or 2 once evolved. For example, with three master
                    // cards, one owned unevolved and one evolved, the count is 3 out of 6.
                    count += Cache.user.charaCard[userCharaData.charaId][data.cardId].isEvolved ? 2 : 1;
                }
                #endregion

                // Every master card always produces two views, base then evolved, so each card
                // keeps a fixed place in the grid whether or not it is owned.
                cardDataView = PrefabBehaviour.Load<CardDataView>("Prefabs/Parts/Card/CharaGalleryCardDataView", trDataViewParent); ;
                cardDataView.Init(userCardData
                    , action);
                cardDataView.Show();

                cardDataView = PrefabBehaviour.Load<CardDataView>("Prefabs/Parts/Card/CharaGalleryCardDataView", trDataViewParent);
                cardDataView.Init(evoCardData
                    , evoAction);
                cardDataView.Show();
            }
            // The maximum is twice the number of master cards because each card has an evolved
            // form.
            SetDynamicData(mstCharaCardData.Count * 2, count); //進化2体
        }
    }
    #endregion

    private void SetDynamicData(int maxCount, int count)
    {
        txtUserCardsCount.text = count.ToString();
        txtMasterCardsCount.text = string.Format(FORMAT_MAX_COUNT, maxCount.ToString());
    }

    /// <summary>
    /// Only owned slots are given this callback, so the card data read back here is the data passed
    /// to Init.
    /// </summary>
    private void OnCardDataView(BaseDataView baseDataView)
    {
        var cardDataView = (CardDataView)baseDataView;
        var userCardData = cardDataView.userCardData;

        OpenDetailPanel(userCardData);
    }

    private void OpenDetailPanel(UserCardData userCardData)
    {
        AppMgrs.scene.Next(new CardGalleryDetailPanelDisplayOption(userCardData));
    }
}
