/*
 * A shop row that shows a product's name, description and price and passes the product back when
 * its buy or restore button is pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopPurchaseItemDataView : PrefabBehaviour
{
    AppProductInfo product;
    Action<AppProductInfo> pushedAction;

    [SerializeField]
    ButtonComponent btnBuy;
    [SerializeField]
    ButtonComponent btnRestore;
    [SerializeField]
    Text itemNameAndCount;
    [SerializeField]
    Text itemDescription;
    [SerializeField]
    Text priceName;

    /// <summary>
    /// Both buttons share one handler; which one is visible decides whether the press means buy or
    /// restore.
    /// </summary>
    private void Awake()
    {
        btnBuy.BtnInit(OnPushButton);
        btnRestore.BtnInit(OnPushButton);
    }

    public void SetInit(AppProductInfo product, Action<AppProductInfo> pushedAction)
    {
        this.product = product;
        this.pushedAction = pushedAction;

        // A non-empty receipt shows only the restore button; otherwise only buy is shown.
        var isRestore = !string.IsNullOrEmpty(product.receipt);

        UtilComponent.SetActive(btnBuy, !isRestore);
        UtilComponent.SetActive(btnRestore, isRestore);

        AppDebug.Log("product.itemName:" + product.itemName, "Develop");
        AppDebug.Log("product.price:" + product.price, "Develop");
        itemNameAndCount.text = product.itemName;
        itemDescription.text = product.itemDescription;
        // The custom format rounds to a whole number and appends 円 as a literal, so 120 shows as
        // 120円.
        priceName.text = product.price.ToString("0円");
    }

    private void OnPushButton()
    {
        // A press before SetInit does nothing, since pushedAction is still null.
        if (pushedAction != null)
        {
            pushedAction(product);
        }
    }
}
