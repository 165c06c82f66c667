/*
 * Drives the colour-overlay sprites of a furniture item alongside its owner (self). layerColor
 * starts white in OnPrepare, and SetColor(Color) stores a new tint. The renderers receive
 * layerColor multiplied by self.color, so OnSetColor only reapplies that product when the owner's
 * colour changes. OnLoaded loads the "_color" sprites for each facing, and OnChangeImage shows
 * only the layer that matches the owner's direction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// ====================================================================================================
/// <summary>
/// 部屋内装飾品 カラーレイヤーコンポーネント
/// </summary>
// ====================================================================================================
public class RoomFurnitureColorLayerComponent : RoomFurnitureComponentBase
{
    //----------------------------------------------------------------------------------------------------
    // シリアライズフィールド
    //----------------------------------------------------------------------------------------------------
    [SerializeField] private List<SpriteRenderer> colorLayerList;

	//----------------------------------------------------------------------------------------------------
	// 通常フィールド
	//----------------------------------------------------------------------------------------------------
	// レイヤーの色
	private Color layerColor;

	//----------------------------------------------------------------------------------------------------
	// プロパティ
	//----------------------------------------------------------------------------------------------------
	public override int drawOrderRange
	{
		get
		{
			// Overrides the base range of 0 with 1.
			return 1;
		}
	}

	//----------------------------------------------------------------------------------------------------
	// パブリックメソッド
	//----------------------------------------------------------------------------------------------------
	/// <summary>
	/// 【設計外関数】色設定
	/// </summary>
	public void SetColor(Color color)
    {
        layerColor = color;
        SetColor();
    }
	
    void SetColor()
	{
        // Colours multiply component by component: a layer of (1, 0.5, 0.5, 1) on an owner colour
        // of (0.8, 0.8, 0.8, 1) gives (0.8, 0.4, 0.4, 1).
        var setColor = layerColor * self.color;
		for (int i = 0; i < colorLayerList.Count; i++)
        {
			colorLayerList[i].color = setColor;
        }
	}
	
    //----------------------------------------------------------------------------------------------------
    // 継承メソッド
    //----------------------------------------------------------------------------------------------------
    /// <summary>
    /// 【ライフサイクル】準備
    /// </summary>
    public override void OnPrepare()
    {
        layerColor = Color.white;
    }

	/// <summary>
	/// 【ライフサイクル】ロード時処理
	/// </summary>
	public override void OnLoaded()
	{
        // 「画像」参照名設定
        UserRoomItemData itemData = self.itemData;


        string roomItemId = itemData.room_item_id.ToString();
        // Grouped items name their sprites by subItemId, but the asset is still fetched by
        // room_item_id.
        string roomSubItemId = itemData.isGrouped ? itemData.subItemId.ToString() : itemData.room_item_id.ToString();

        RoomAssets asset = RoomResourcesCache.instance.Get<RoomAssets>(roomItemId, "reference");
        RoomAssets.SpriteData[] spriteData = new RoomAssets.SpriteData[colorLayerList.Count];
        // Slots are indexed by the DIRECTION values, so colorLayerList must follow that order. Any
        // other directionType leaves every slot null, and no sprite is assigned.
        switch (self.itemData.mstItem.directionType)
        {
            case DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT:
                spriteData[(int)RoomFurnitureBase.DIRECTION.LEFT_FRONT] = asset.GetSpriteData("lf_" + roomSubItemId + "_color");
                spriteData[(int)RoomFurnitureBase.DIRECTION.RIGHT_FRONT] = asset.GetSpriteData("rf_" + roomSubItemId + "_color");
                break;
            case DEFINE_APP.ROOM.DIRECTION_TYPE.ROTATE:
                spriteData[(int)RoomFurnitureBase.DIRECTION.LEFT_FRONT] = asset.GetSpriteData("lf_" + roomSubItemId + "_color");
                spriteData[(int)RoomFurnitureBase.DIRECTION.RIGHT_FRONT] = asset.GetSpriteData("rf_" + roomSubItemId + "_color");
                spriteData[(int)RoomFurnitureBase.DIRECTION.RIGHT_BACK] = asset.GetSpriteData("rb_" + roomSubItemId + "_color");
                spriteData[(int)RoomFurnitureBase.DIRECTION.LEFT_BACK] = asset.GetSpriteData("lb_" + roomSubItemId + "_color");
                break;
        }

        for (int i = 0; i < colorLayerList.Count; i++)
		{
			if (colorLayerList[i] != null && spriteData[i] != null)
            {
				colorLayerList[i].sprite = spriteData[i].sprite;
            }
		}
	}

	/// <summary>
	/// 【設計外関数】 描画順序変更
	/// </summary>
	public override void OnSetDrawOrder(int baseOrder)
	{
        for (int i = 0; i < colorLayerList.Count; i++)
        {
            // Every layer gets the same baseOrder.
            colorLayerList[i].sortingOrder = baseOrder;
        }
    }

	/// <summary>
	/// 【ライフサイクル】表示切り替え
	/// </summary>
	public override void OnChangeImage()
    {
		// INVERT shows layer 0 for left-front and layer 1 for every other direction. ROTATE shows
		// exactly one of four layers. Other types leave the layers' active state unchanged.
		switch (self.itemData.mstItem.directionType)
        {
            case DEFINE_APP.ROOM.DIRECTION_TYPE.INVERT:
		        UtilComponent.SetActive(colorLayerList[0].gameObject, self.direction == (int)RoomFurnitureBase.DIRECTION.LEFT_FRONT);
		        UtilComponent.SetActive(colorLayerList[1].gameObject, self.direction != (int)RoomFurnitureBase.DIRECTION.LEFT_FRONT);
                break;
            case DEFINE_APP.ROOM.DIRECTION_TYPE.ROTATE:
                UtilComponent.SetActive(colorLayerList[0].gameObject, self.direction == (int)RoomFurnitureBase.DIRECTION.LEFT_FRONT);
                UtilComponent.SetActive(colorLayerList[1].gameObject, self.direction == (int)RoomFurnitureBase.DIRECTION.RIGHT_FRONT);
                UtilComponent.SetActive(colorLayerList[2].gameObject, self.direction == (int)RoomFurnitureBase.DIRECTION.RIGHT_BACK);
                UtilComponent.SetActive(colorLayerList[3].gameObject, self.direction == (int)RoomFurnitureBase.DIRECTION.LEFT_BACK);
                break;
        }
    }

	/// <summary>
	/// 【ライフサイクル】色変更
	/// </summary>
	public override void OnSetColor(Color color)
	{
        // The argument is ignored; the owner's current colour is read through self.color.
        SetColor();
	}
}
