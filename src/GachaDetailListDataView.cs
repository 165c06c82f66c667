using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ詳細一覧表示内容
/// </summary>
public class GachaDetailListDataView : PrefabBehaviour
{
    //==============================
    // インスペクターの設定

    /// <summary>
    /// アイテムのSpriteAtlasUV
    /// </summary>
    [SerializeField]
    SpriteAtlasUV sprItem;

    /// <summary>
    /// カード表示
    /// </summary>
    [SerializeField]
    CardDataView card;

    /// <summary>
    /// インテリア表示
    /// </summary>
    [SerializeField]
    GameImageView interior;
    
    /// <summary>
    /// 名前
    /// </summary>
    [SerializeField]
    Text txtName;

    /// <summary>
    /// 件数
    /// </summary>
    [SerializeField]
    Text txtCount;

    /// <summary>
    /// アイテムオブジェクト
    /// </summary>
    [SerializeField]
    GameObject objItem;

	//==============================
	// Monobehaviour

	//==============================
	// 変数

    
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="item"></param>
    public void InitItemInfo(ItemInfo item)
    {
        // カードタイプ
        if (item.itemType.Equals((int)DEFINE_APP.ITEM_TYPE.CARD))
        {
            // Cards and interiors have their own setup. Every other type goes through InitItem,
            // which ignores unknown types.
            InitCard(item.itemId, item.itemQty);
        }
        // インテリアタイプ
        else if (item.itemType.Equals((int)DEFINE_APP.ITEM_TYPE.ROOM_ITEM))
        {
            InitInterior(item.itemId, item.itemQty);
        }
        // アイテム
        else
        {
            InitItem(item.itemId, item.itemQty, item.itemType);
        }
    }

    /// <summary>
    /// アイテム枠の初期化
    /// </summary>
    /// <param name="itemId">アイテムID</param>
    /// <param name="count">件数</param>
    /// <param name="itemType">アイテムタイプ</param>
    public void InitItem(int itemId, int count, int itemType)
    {
        // カウント設定
        UtilComponent.SetLabel(txtCount, string.Format("x{0}", count));
        UtilComponent.SetActive(txtCount, true);

        InitItem(itemId, itemType);
    }
    /// <summary>
    /// アイテム枠の初期化
    /// </summary>
    /// <param name="itemId">アイテムID</param>
    /// <param name="itemType">アイテムタイプ</param>
    public void InitItem(int itemId, int itemType)
    {
        // Only these item types get an icon and a name. Any other type returns early and leaves
        // the item object hidden.
        bool isItem = itemType.Equals((int)DEFINE_APP.ITEM_TYPE.ITEM);		// materials and gifts are consumable ITEMs (ITEM_CONSUME_CATEGORY POWERUP, TRUST)
        isItem |= itemType.Equals((int)DEFINE_APP.ITEM_TYPE.CHARA_COSTUME);
        isItem |= itemType.Equals((int)DEFINE_APP.ITEM_TYPE.GAME_COIN);
        isItem |= itemType.Equals((int)DEFINE_APP.ITEM_TYPE.CRYSTAL);

        // For an unknown type the count label was already turned on by the caller, so it shows
        // without an icon.
        if (!isItem)
        {
            return;
        }

        // アイテム画像
        UtilComponent.SetSpriteAtlasUV(sprItem, DEFINE_APP.FILE.GetItemAtlasSpriteName(itemType, itemId));
        // アイテム名
        UtilComponent.SetLabel(txtName, ITEM.GetItemName((DEFINE_APP.ITEM_TYPE)itemType, itemId));
        // アイテム読み込み状態を活性化
        UtilComponent.SetActive(objItem, true);
    }

    /// <summary>
    /// カード枠の初期化
    /// </summary>
    /// <param name="cardId">カードID</param>
    /// <param name="count">件数</param>
    public void InitCard(int cardId, int count)
    {
        // カウント設定
        UtilComponent.SetLabel(txtCount, string.Format("x{0}", count));
        UtilComponent.SetActive(txtCount, true);

        InitCard(cardId);
    }
    /// <summary>
    /// カード枠の初期化
    /// </summary>
    /// <param name="cardId">カードID</param>
    public void InitCard(int cardId)
    {
        // Common : カード（枠表示）
        card.Init(Cache.mst.card[cardId]);
        // カード読み込み状態を活性化
        UtilComponent.SetActive(card, true);
    }

    /// <summary>
    /// インテリア枠の初期化
    /// </summary>
    /// <param name="roomItemId">インテリアID</param>
    /// <param name="count">件数</param>
    public void InitInterior(int roomItemId, int count)
    {
        // カウント設定
        UtilComponent.SetLabel(txtCount, string.Format("x{0}", count));
        UtilComponent.SetActive(txtCount, true);

        InitInterior(roomItemId);
    }
    /// <summary>
    /// インテリア枠の初期化
    /// </summary>
    /// <param name="roomItemId">インテリアID</param>
    public void InitInterior(int roomItemId)
    {
        interior.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.ROOM_ITEM_THUMBNAIL, roomItemId);
        // アイテム名
        UtilComponent.SetLabel(txtName, Cache.mst.room.item[roomItemId].name);
        // アイテム読み込み状態を活性化
        UtilComponent.SetActive(interior, true);
    }
}
