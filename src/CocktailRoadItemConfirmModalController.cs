/*
 * Lists the Cocktail Road items the player holds. Each time the modal appears it builds one item
 * view for every id in DEFINE_APP.COCKTAILROAD.ITEM_ID_ARRAY under objItemsParent, and the OK
 * button and the back callback both just hide it.
 */
using UnityEngine;
/// <summary>
/// アイテム確認モーダル
/// </summary>
public class CocktailRoadItemConfirmModalController : ModalController
{
	[SerializeField] GameObject objItemsParent = null;
	[SerializeField] ButtonComponent okButton = null;
    
    public void SetItemCountText()
    {
        CreateItems();
    }

    void CreateItems()
    {
        int itemId = 0;
        for(int i = 0; i < DEFINE_APP.COCKTAILROAD.ITEM_ID_ARRAY.Length; i++)
        {
            itemId = DEFINE_APP.COCKTAILROAD.ITEM_ID_ARRAY[i];
            CocktailRoadItemDataView itemDataView = PrefabBehaviour.Load<CocktailRoadItemDataView>
            ("Prefabs/Parts/CocktailRoad/CocktailRoadItemDataView", objItemsParent.transform, true);
            string sprName = DEFINE_APP.FILE.GetItemAtlasSpriteName((int)DEFINE_APP.ITEM_TYPE.ITEM, itemId);
            ItemInfo itemInfo = new ItemInfo(DEFINE_APP.ITEM_TYPE.ITEM, itemId, 0);
            // Ids the user has no entry for get an ItemInfo with a count of 0, so every id in the
            // array still gets a view.
            if (Cache.user.userItemDic.ContainsKey(itemId))
            {
                itemInfo = Cache.user.userItemDic[itemId];
            }
            // A need value of 0 and false are passed here, while the panel release modal passes
            // the condition value and true.
            itemDataView.Init(sprName, itemInfo, 0, false);
            itemDataView.ReplaceImgItemOnCenter();
            itemDataView.Show();
        }
    }

    protected override void ViewActionDidAppear()
    {
        SetItemCountText();
        base.ViewActionDidAppear();
    }

    public override void Initialize()
    {
        base.Initialize();
        InitializeModal();
    }

    private void InitializeModal()
    {
        okButton.BtnInit(HideModal);
        SetOnBackCallback(HideModal);
    }

    private void CallFromButtonComponent()
    {
        HideModal();
    }
}
