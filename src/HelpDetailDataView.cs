/*
 * Lays out one help entry with four image slots and four description slots, each filled or hidden
 * from the matching field of MstHelpData. Init sets sizeX first, because both helpers read it: as
 * the maximum image width and as the minimum text width.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ヘルプのカテゴリーの詳細の表示コンテンツ
/// </summary>
public class HelpDetailDataView : PrefabBehaviour
{
    //==============================
    // 変数

    float sizeX;

    /// <summary>
    /// RawImage: ヘルプ文章に出す画像4枚
    /// </summary>
    [SerializeField]
    GameObject[] rawImageObject = new GameObject[4];

    /// <summary>
    /// LayoutElement: ヘルプ文章に出す画像4枚
    /// </summary>
    [SerializeField]
    LayoutElement[] layoutElement = new LayoutElement[4];

    /// <summary>
    /// GameImageView: ヘルプ文章に出す画像4枚
    /// </summary>
    [SerializeField]
    GameImageView[] gameImageView = new GameImageView[4];

    /// <summary>
    /// Text: ヘルプ文章に出す画像の説明文4枚
    /// </summary>
    [SerializeField]
    Text[] txt = new Text[4];

    /// <summary>
    /// Text: ヘルプ文章に出す画像の説明文4枚の表示
    /// </summary>
    [SerializeField]
    GameObject[] txtObject = new GameObject[4];

    /// <summary>
    /// LayoutElement: ヘルプ文章に出す画像の説明文4枚のサイズ
    /// </summary>
    [SerializeField]
    LayoutElement[] txtLayoutElement = new LayoutElement[4];

    //==============================
	// メソッド

	public void Init(float imgWidth, MstHelpData data)
    {
        sizeX = imgWidth;
        ImgInit(data.image_path1, 0);
        ImgInit(data.image_path2, 1);
        ImgInit(data.image_path3, 2);
        ImgInit(data.image_path4, 3);
        DiscriptInit(data.description1, 0);
        DiscriptInit(data.description2, 1);
        DiscriptInit(data.description3, 2);
        DiscriptInit(data.description4, 3);
    }

	void ImgInit(string url,int num)
    {
        // A null value or the literal text "NULL" hides the slot.
        if(url == null || url == "NULL")
        {
            UtilComponent.SetActive(rawImageObject[num], false);
            return;
        }
        gameImageView[num].LoadImageName(url);

        // The size is read from the target texture's RectTransform right after the load call.
        float width = gameImageView[num].targetTexture.rectTransform.sizeDelta.x;
        float height = gameImageView[num].targetTexture.rectTransform.sizeDelta.y;

        // Images wider than sizeX shrink to it and keep their aspect ratio, so 800x400 with sizeX
        // 600 becomes 600x300. Narrower images keep their size.
        if (width > sizeX)
        {
            height = (sizeX / width) * height;
            width = sizeX;
        }

        layoutElement[num].preferredWidth = width;
        layoutElement[num].preferredHeight = height;

        (gameImageView[num].transform as RectTransform).sizeDelta = new Vector2(width, height);

    }
	void DiscriptInit(string dis, int num)
    {
        if (dis == null || dis == "NULL")
        {
            UtilComponent.SetActive(txtObject[num], false);
            return;
        }

        // Each description gets a minimum width equal to the image width limit.
        txtLayoutElement[num].minWidth = sizeX;
        UtilComponent.SetLabel(txt[num], dis);
    }

}
