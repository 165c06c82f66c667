using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アイテム一覧の説明付き表示
/// </summary>
public class ItemMenuDataView : ItemDataView
{
    /// <summary>
    /// アイテム説明文
    /// </summary>
    [SerializeField]
    private Text txtItemDescription;

    public void Init(ItemInfo itemInfo, bool isNew = false)
    {
        // Fixed resource type passed to the base Init for every item shown here.
        int resourceType = 6;
        int itemId = itemInfo.itemId;
        int itemQty = itemInfo.itemQty;
        Init(resourceType, itemId, itemQty, isNew);

        string description = itemInfo.itemDescription;
        UtilComponent.SetLabel(txtItemDescription, description);
    }

    /// <summary>Use button: hands the item to the list's callback (stamina recovery, ticket → gacha).</summary>
    [SerializeField]
    private ButtonComponent btnUse;

    /// <summary>
    /// Shows the item as the overload above; the use button shows only with a callback.
    /// </summary>
    public void Init(ItemInfo itemInfo, Action<object> callback = null, bool isNew = false)
    {
        Init(itemInfo, isNew);
        UtilComponent.SetActive(btnUse, callback != null);
        if (callback != null) btnUse.BtnInit(() => callback(itemInfo));
    }
}
