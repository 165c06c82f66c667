/*
 * Holds one minigame's id, name, attribute and the number of images its description shows.
 */
using UnityEngine;

public class MstMiniGameData : MstBaseData
{
    public MstMiniGameData(AppData data)
    {
        SetData(data);
    }

    /// <summary>
    /// ミニゲームID
    /// </summary>
    public int minigameId { get; private set; }

    /// <summary>
    /// ミニゲーム名
    /// </summary>
    public string name { get; private set; }

    /// <summary>
    /// ミニゲームの属性ID
    /// </summary>
    public DEFINE_APP.COMMON.ATTRIBUTE attributeId { get; private set; }

    /// <summary>
    /// ミニゲーム説明表示画像数
    /// </summary>
    public int miniGameDescriptionImageCount { get; private set; }

    public override void SetData(AppData minigameParam)
    {
        minigameId = (int)minigameParam["minigame_id"];
        name = (string)minigameParam["name"];
        // The attribute number is cast to the enum without checking that it is defined.
        attributeId = (DEFINE_APP.COMMON.ATTRIBUTE)(int)minigameParam["attribute_id"];
        // The image count comes from the img_numbers column.
        miniGameDescriptionImageCount = (int)minigameParam["img_numbers"];
    }
}
