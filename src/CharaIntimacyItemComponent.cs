/*
 * Selectable consumable item for raising intimacy: it shows the item's name, its sprite and how
 * many the user owns. On tap it passes itself to the owner, who can then mark it with SetSelected
 * and read itemId and haveCount from it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharaIntimacyItemComponent : PrefabBehaviour
{
	public MstItemConsumeData mstItemConsumeData { get; private set; }

	public int itemId { get; private set; }

	public int haveCount { get; private set; }

	[SerializeField]
	private Text txtIntimacyItemName;

	[SerializeField]
	private SpriteAtlasUV sprIntimacyItem;

	[SerializeField]
	private Text txtIntimacyItemHaveCount;

	[SerializeField]
	private ButtonComponent itemSelectBtnComponent;

	[SerializeField]
	private GameObject isSelectEffectObj;

	private Action<CharaIntimacyItemComponent> callbackOnItemSelected;

	private readonly string TEXT_ITEM_NUM = "×{0}";

	public void Init(MstItemConsumeData mstItemConsumeData, Action<CharaIntimacyItemComponent> callbackOnItemSelected)
	{
		this.mstItemConsumeData = mstItemConsumeData;
		this.callbackOnItemSelected = callbackOnItemSelected;
		itemId = this.mstItemConsumeData.itemId;
		// The count defaults to 0 and is replaced only when the user's item cache has an entry for
		// this id.
		haveCount = 0;
		if (Cache.user.userItemDic.ContainsKey(itemId))
		{
			haveCount = Cache.user.userItemDic[itemId].itemQty;
		}
		UtilComponent.SetLabel(txtIntimacyItemName, this.mstItemConsumeData.itemName);
		// With 3 owned, the label reads "×3".
		UtilComponent.SetLabel(txtIntimacyItemHaveCount, string.Format(TEXT_ITEM_NUM, haveCount));
		UtilComponent.SetSpriteAtlasUV(sprIntimacyItem, DEFINE_APP.FILE.GetItemAtlasSpriteName(6, itemId));
		// The button plays the DONE sound effect and has an empty label. Calling Init again wires
		// it again with the new callback.
		itemSelectBtnComponent.BtnInit(new BtnOption(string.Empty, DEFINE_APP.SE_ID.DONE, delegate
		{
			CallFromItemSelectedBtn();
		}));
	}

	public void SetSelected(bool isSelected)
	{
		if (isSelected)
		{
			isSelectEffectObj.SetActive(value: true);
		}
		else
		{
			isSelectEffectObj.SetActive(value: false);
		}
	}

	/// <summary>
	/// Public so the tap can also be triggered from outside. It does nothing when no callback was
	/// given.
	/// </summary>
	public void CallFromItemSelectedBtn()
	{
		if (callbackOnItemSelected != null)
		{
			callbackOnItemSelected(this);
		}
	}
}
