/*
 * Holds one announcement category's id and title; the title comes from the row's name column.
 */
using UnityEngine;

public class MstInfoCategoryData : MstBaseData
{
    public MstInfoCategoryData(AppData data)
    {
        SetData(data);
    }

    /// <summary>
    /// お知らせカテゴリーID
    /// </summary>
    public int id { get; private set; }

    /// <summary>
    /// タイトル
    /// </summary>
    public string title { get; private set; }

    public override void SetData(AppData infoCategoryParam)
    {
        id = (int)infoCategoryParam["category_id"];
        title = (string)infoCategoryParam["name"];
    }
}
