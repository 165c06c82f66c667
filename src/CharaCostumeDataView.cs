/*
 * Costume entry in a list: it shows the costume's name and room avatar thumbnail from master data.
 * For user costumes it reports its own list index when tapped, so the owner can switch the
 * selected/unselected look through SetSelected and SetUnSelected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharaCostumeDataView : PrefabBehaviour
{
	public UserCharaCostumeData costumeData { get; private set; }

	public MstCharaCostumeData mstCostumeData { get; private set; }

	[SerializeField]
	private ButtonComponent selectButton;

	[SerializeField]
	private GameImageView gameImageView;

	[SerializeField]
	private Text txtCostumeName;

	[SerializeField]
	private GameObject objButtonSelected;

	[SerializeField]
	private GameObject objButtonUnSelected;

	private int index;

	private Action<int> callbackOnSelect;

	public override void Awake()
	{
		base.Awake();
		if (selectButton != null)
		{
			// The button is wired once here. Taps go through OnSelectButton, which reads the
			// callback stored by the latest Init.
			selectButton.BtnInit(delegate
			{
				OnSelectButton();
			});
		}
	}

	public void Init(int index, UserCharaCostumeData costume, Action<int> callbackOnSelect)
	{
		this.index = index;
		costumeData = costume;
		// costume must not be null, because its master record is read straight from it.
		mstCostumeData = costumeData.mstCharaCostumeData;
		this.callbackOnSelect = callbackOnSelect;
		SetMasterData();
	}

	/// <summary>
	/// This master-only overload leaves index and the callback as they were, so a view set up only
	/// this way does nothing when tapped.
	/// </summary>
	public void Init(MstCharaCostumeData mstCostume)
	{
		mstCostumeData = mstCostume;
		SetMasterData();
	}

	private void SetMasterData()
	{
		UtilComponent.SetLabel(txtCostumeName, mstCostumeData.costumeName);
		if (gameImageView != null)
		{
			// The thumbnail is looked up by chara id and costume number together.
			gameImageView.LoadImage(DEFINE_APP.FILE.IMAGE_TYPE.ROOM_AVATAR_THUMBNAIL, mstCostumeData.charaId, mstCostumeData.costumeNo);
		}
	}

	private void OnSelectButton()
	{
		if (callbackOnSelect != null)
		{
			callbackOnSelect(index);
		}
	}

	public void SetSelected()
	{
		UtilComponent.SetActive(objButtonUnSelected, isActive: false);
		UtilComponent.SetActive(objButtonSelected, isActive: true);
	}

	public void SetUnSelected()
	{
		UtilComponent.SetActive(objButtonSelected, isActive: false);
		UtilComponent.SetActive(objButtonUnSelected, isActive: true);
	}
}
