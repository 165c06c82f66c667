/*
 * Holds one help entry: its title, sort order, category and up to four pages, each with an image
 * path and a description. The category name is copied from the help category cache while SetData
 * runs, so it is not looked up again later.
 */
using UnityEngine;

public class MstHelpData : MstBaseData
{
    public MstHelpData(AppData helpParam)
    {
        SetData(helpParam);
    }
    public int id { get; private set; }
    public string title { get; private set; }
    public int desOrder { get; private set; }
    public int categoryId { get; private set; }
    public string categoryName { get; private set; }
    //サムネ・詳細ページ1枚目
    public string image_path1 { get; private set; }
    public string description1 { get; private set; }
    //詳細ページ2枚目
    public string image_path2 { get; private set; }
    public string description2 { get; private set; }
    //詳細ページ3枚目
    public string image_path3 { get; private set; }
    public string description3 { get; private set; }
    //詳細ページ4枚目
    public string image_path4 { get; private set; }
    public string description4 { get; private set; }


    public override void SetData(AppData data)
    {
        id = (int)data["help_id"];
        title = (string)data["title"];
        desOrder = (int)data["des_order"];
        categoryId = (int)data["category_id"];
        // Cache.mst.helpCategory must already hold this categoryId when the row is loaded.
        // Categories therefore need to be loaded before help entries.
        categoryName = Cache.mst.helpCategory[categoryId].title;

        // Each image path prefers the image_pathN column and falls back to imageN when that key is
        // absent; the same rule applies to all four pages.
        image_path1 = data.ContainsKey("image_path1") ? (string)data["image_path1"] : (string)data["image1"];
        description1 = (string)data["description1"];

        image_path2 = data.ContainsKey("image_path2") ? (string)data["image_path2"] : (string)data["image2"];
        description2 = (string)data["description2"];

        image_path3 = data.ContainsKey("image_path3") ? (string)data["image_path3"] : (string)data["image3"];
        description3 = (string)data["description3"];

        image_path4 = data.ContainsKey("image_path4") ? (string)data["image_path4"] : (string)data["image4"];
        description4 = (string)data["description4"];
    }
}
