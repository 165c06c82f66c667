/*
 * A cell that shows one item reward: its name, its atlas icon, an optional quantity label and a
 * gift check mark, plus a "get" stamp and an optional icon animator. The one-argument SetItemLabel
 * resolves a login bonus entry to a concrete item through its item group. It then passes the
 * item's type, ID and quantity to the full overload, which fills every part of the cell.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using static DEFINE_APP;

public class ItemInfoDataView : BaseDataView
{
	public Text txtItemName;
	public Text txtItemQuantity;
	/// <summary>
	/// When false, SetItemQuanitity writes nothing, so the quantity label keeps whatever it showed
	/// before.
	/// </summary>
	public bool displayQuantityUnit = false;
	
	//chara用の項目
	public Image checkFlg;
	public SpriteAtlasUV itemImageView;
	public GameImageView imageView;
	public GameImageView charaImageView;
	
	public Animator iconAnimator;
	public Image getStamp;
	public const string animBoolActiveKey = "isActive";
	public const string animBoolFirstKey = "isFirst";
	protected bool isActive;
	protected bool isFirst;
	
	public string quantityFormat = "{0}";
	
	//chraをロードする際の項目
	public Transform loadCharaParent;
	public FILE.IMAGE_TYPE charaImageType = FILE.IMAGE_TYPE.CHARA_ICON_S;
	public bool isLoadCharaDataView = true;
	public bool isForcePicelPerfect = true; 
	
	public override void Awake()
	{
		base.Awake();
		// The animator is optional, so its flags are pushed only when one is assigned.
		if(iconAnimator)
		{
			iconAnimator.SetBool(animBoolActiveKey, isActive);
			iconAnimator.SetBool(animBoolFirstKey, isActive);
		}
	}
	

	//MstLoginBonusItemData用
	public void SetItemLabel(MstLoginBonusItemData itemData,int gift_flg = 0)
	{
		IDictionary<int, ItemInfo> itemGroup = Cache.mst.itemGroup[itemData.itemGroupId];
		
		//グループ化したときのアイテムの個数はIDに依存するので、1を渡してみる
		ItemInfo itemInfo = itemGroup[1];
		
		int item_quantity = itemInfo.itemQty;
		
		SetItemLabel(itemData, (DEFINE_APP.ITEM_TYPE)itemInfo.itemType, itemInfo.itemId, item_quantity, gift_flg);
	}
	
	//MstLoginBonusItemData用
	public void SetItemLabel(MstLoginBonusItemData itemData,
							 DEFINE_APP.ITEM_TYPE itemType,
							 int item_id,
							 int item_quantity,
							 int gift_flg = 0)
	{	
		string txt = string.Empty;
		
		txt = ITEM.GetItemName(itemType, item_id);
		
		switch(itemType)
		{
			case ITEM_TYPE.CARD:
				SetupCharaData(item_id);
				break;
			case ITEM_TYPE.ITEM:
				break;
			case ITEM_TYPE.GACHA_PT:
				break;
			case ITEM_TYPE.PAID_COIN:
			case ITEM_TYPE.FREE_PAID_COIN:
				break;
			case ITEM_TYPE.GAME_COIN:
				break;
		}
		
		// The mark is hidden first and shown again only when gift_flg is exactly 1, so a reused
		// cell never keeps an earlier mark.
		if (checkFlg != null)
		{
			checkFlg.gameObject.SetActive(false);
			if (gift_flg == 1)
			{
				UtilComponent.SetActive(checkFlg.gameObject, true);
			}
		}
		
		if(txtItemName)
		{
			UtilComponent.SetLabel(txtItemName, txt);
		}
		
		// The icon view is used without a null check, unlike the name and quantity labels, so it
		// must be assigned.
		itemImageView.spriteName = DEFINE_APP.FILE.GetItemAtlasSpriteName(
			(int)itemType, item_id
		);
		
		SetItemQuanitity(itemType, item_quantity);
	}
	
	
	private void SetupCharaData(int itemId)
	{
	}
	
	//数量の取り方をアイテム個数とプレゼントの場合で分ける
	protected void SetItemQuanitity(DEFINE_APP.ITEM_TYPE itemType, int item_quantity)
	{
		// Uses the NAME_QTY_UNIT format and then appends "GET", so a display string S becomes S
		// followed by GET. The method returns early when no quantity label is assigned.
		if(displayQuantityUnit)
		{
			string quantity = ITEM.GetDisplayCount(
				itemType, item_quantity,
				DEFINE_APP.ITEM_DISPLAY_TYPE.NAME_QTY_UNIT);
			
			if(null == txtItemQuantity)
			{
				return;
			}
			
			UtilComponent.SetLabel(txtItemQuantity, string.Format("{0}GET", quantity));
		}
	}
	
	/// <summary>
	/// Only stores the flags and toggles the stamp, which must be assigned. The flags reach the
	/// animator only in Awake.
	/// </summary>
	public virtual void InitGetIconAnim(bool isActive, bool isFirst)
	{
		//アイコン取得アニメ初期化
		this.isActive = isActive;
		this.isFirst = isFirst;
		
		getStamp.gameObject.SetActive(isActive);
	}
}
