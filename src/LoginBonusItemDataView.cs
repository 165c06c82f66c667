/*
 * One slot of the login bonus grid. It is either an item slot showing the item icon, day number,
 * count and an optional received stamp, or a vacant slot with a different base sprite and an empty
 * count. StartGetIconAnim reveals the stamp and plays its animation for the day being received
 * now.
 */
using UnityEngine;
using UnityEngine.UI;
using static DEFINE_APP;

public class LoginBonusItemDataView : BaseDataView
{
	[SerializeField]
	private ItemInfoView itemInfoView;

	[SerializeField]
	private Image numberSprite;

	[SerializeField]
	private Text numberLabel;

	[SerializeField]
	private Animation stampAnimation;
	
	[SerializeField]
	private GameObject objStamp;
	
	[SerializeField]
	private SpriteAtlasUV sprBase;
	
	[SerializeField]
	private Text txtItemCount;
	
	public MstLoginBonusItemData mstloginBonusItemData { get; private set; }

	public void InitLoginData(MstLoginBonusItemData itemData, bool isStampAcitve = false)
	{
		// The stored data is what the modal later reads to fill the popup for this slot.
		mstloginBonusItemData = itemData;
		
		itemInfoView.Init(itemData.itemInfo, false);
		SetNumber(itemData.no);
		SetBase(true);
		UtilComponent.SetActive(objStamp, isStampAcitve);
		
		UtilComponent.SetLabel(txtItemCount, ITEM.GetDisplayCount(mstloginBonusItemData.itemInfo, DEFINE_APP.ITEM_DISPLAY_TYPE.TIMES_QTY));
	}
	
	/// <summary>
	/// Leaves the item view, number and stamp untouched, so they keep their prefab state.
	/// </summary>
	public void InitVacantData()
	{
		SetBase(false);
		UtilComponent.SetLabel(txtItemCount, string.Empty);
	}
	
	private void SetBase(bool isItem)
	{
		if(isItem)
		{
			UtilComponent.SetSpriteAtlasUV(sprBase, "item_thumb_black");
		}
		else
		{
			UtilComponent.SetSpriteAtlasUV(sprBase, "item_thumb_black_vacant");
		}
	}

	private void SetNumber(int index)
	{
		// Both number targets are optional, and each is set only when assigned.
		if(numberSprite)
		{
			numberSprite.name = index.ToString();
		}
		if(numberLabel)
		{
			numberLabel.text = index.ToString();
		}
	}

	//アイテムアイコン取得時
	public void StartGetIconAnim()
	{
		UtilComponent.SetActive(objStamp, true);
		stampAnimation.Play();
	}
}
