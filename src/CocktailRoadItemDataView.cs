/*
 * Displays one item icon with a quantity label, either as an owned count ("×N") or as owned
 * against required ("have/need"). In have/need mode it masks the icon when the owned amount is
 * short. One Init reads the count from an ItemInfo and tints the label background by item id; the
 * other reads the cached crystal balance and leaves the tint as it is. Every number passes through
 * GetTextItemCount, which caps it at "999+".
 */
using UnityEngine;
using UnityEngine.UI;

public class CocktailRoadItemDataView : PrefabBehaviour
{
    [SerializeField]
    private Image itemlImg; // スプライト名はItem のItemMetaId を指定する

    [SerializeField]
    private GameObject itemBg; // 余り用

    [SerializeField]
    private Image imgTextBg;

    [SerializeField]
    private Text txtItemCount;

    [SerializeField]
    private Image imgMask;

    public Color grayColor;

    private ItemInfo item;

    /// <summary>
    /// 必要な情報を渡してItemの情報を初期化する
    /// </summary>
    public void Init(string itemImgName, ItemInfo item, int needItemCount = 0, bool isNeedItem = true)
    {
        this.item = item;
        if (itemImgName != null)
        {
            this.itemlImg.GetComponent<SpriteAtlasUV>().spriteName = itemImgName;
        }

        int itemCount = 0;
        string itemName = string.Empty;

        // A null item is shown as zero owned and is never masked unless something is needed.
        if (item == null)
        {
            // Itemデータがないので独自に数値を入れる
            itemName = itemCount.ToString();
        }
        else
        {
            itemCount = item.itemQty;
        }

        if (!isNeedItem)
        {

            txtItemCount.text = string.Format("×{0}", GetTextItemCount(itemCount));
        }
        else
        {
            // For example, 3 owned with 5 needed gives "3/5" and shows the mask; 5 owned with 5
            // needed hides it.
            txtItemCount.text = string.Format("{0}/{1}", GetTextItemCount(itemCount), GetTextItemCount(needItemCount));

            UtilComponent.SetActive(this.imgMask, (itemCount < needItemCount));

        }

        // The text background is shown only in have/need mode.
        UtilComponent.SetActive(this.imgTextBg, isNeedItem);

        SetNeedItemCountTextBaseColor();
    }


    /// <summary>
    /// The count shown and compared is read from Cache.user.param.crystal at call time.
    /// </summary>
    public void Init(string itemImgName, int crystalCount, int needItemCount = 0, bool isNeedItem = true)
    {
        if (itemImgName != null)
        {
            this.itemlImg.GetComponent<SpriteAtlasUV>().spriteName = itemImgName;
        }

        if (!isNeedItem)
        {

            txtItemCount.text = string.Format("×{0}", GetTextItemCount(Cache.user.param.crystal));
        }
        else
        {
            txtItemCount.text = string.Format("{0}/{1}", GetTextItemCount(Cache.user.param.crystal), GetTextItemCount(needItemCount));

            UtilComponent.SetActive(this.imgMask, (Cache.user.param.crystal < needItemCount));

        }

        UtilComponent.SetActive(this.imgTextBg, isNeedItem);
    }

    /// <summary>
    /// itemCount TextCount のMaxが999なので個数を調整する
    /// </summary>
    /// <returns></returns>
    private string GetTextItemCount(int itemCount)
    {
        int maxItemCount = 999;
        // Counts above 999 are clamped: 1000 gives "999+" and 999 gives "999".
        return itemCount > maxItemCount ? maxItemCount.ToString() + "+" : itemCount.ToString();
    }


    public void SetTextNonActive()
    {
        txtItemCount.gameObject.SetActive(false);
    }

    public void ReplaceImgItemOnCenter()
    {
        // Keeps x and sets y to 0 and z to 1 in the parent's local space.
        itemlImg.transform.localPosition = new Vector3(
                itemlImg.transform.localPosition.x,
                0,
                1);
    }

    /// <summary>
    /// ItemId に合わせて TextBg のColorを変化させる
    /// </summary>
    private void SetNeedItemCountTextBaseColor()
    {
        // A null item switches on 0, which matches no case and leaves the current color unchanged.
        switch (item != null ? item.itemId : 0)
        {
            case 101:
            case 102:
            case 103:
                imgTextBg.color = DEFINE_APP.COLOR.attrSweet;
                break;
            case 104:
            case 105:
            case 106:
                imgTextBg.color = DEFINE_APP.COLOR.attrBitter;
                break;
            case 107:
            case 108:
            case 109:
                imgTextBg.color = DEFINE_APP.COLOR.attrFresh;
                break;
            case 601:
                imgTextBg.color = DEFINE_APP.COCKTAILROAD.TEXT_OUTLINE_COLOR_EVOLUTION;
                break;
        }
        // Whatever color was chosen or kept, alpha is forced to 0.8 afterwards.
        imgTextBg.color = new Color(imgTextBg.color.r, imgTextBg.color.g, imgTextBg.color.b, 0.8f);
        return;
    }
}
