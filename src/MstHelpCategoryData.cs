/*
 * Holds one help category: its id, display name, sort order and whether it is an FAQ category.
 */
using UnityEngine;

public class MstHelpCategoryData : MstBaseData
{
    public MstHelpCategoryData(AppData helpCategoryParam)
    {
        SetData(helpCategoryParam);
    }
    //ヘルプカテゴリID
    public int id { get; private set; }
    //タイトル名
    public string title { get; private set; }
    //表示順
    public int desOrder { get; private set; }
    //よくあるため質問フラグ
    public bool isFAQ { get; private set; }

    public override void SetData(AppData data)
    {
        id = (int)data["category_id"];
        desOrder = (int)data["des_order"];
        title = (string)data["name"];
        // Only exactly 1 marks the category as FAQ.
        isFAQ = (int)data["faq_flg"] == 1;
    }
}
