/*
 * One selectable profile plate entry. Init records the id, marks it selected when it matches
 * selectingPlateId, wires the button and draws the plate with its name from the master cache. A
 * click marks it selected, notifies onSelected and redraws.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProfilePlateDataView : BaseDataView
{
	[SerializeField]
	private UserPlateDataView plateDataView;

	[SerializeField]
	private Image imgSelected;

	[SerializeField]
	private Image imgSetted;

	[SerializeField]
	private ButtonComponent btnSelect;

	public int plateId
	{
		get;
		private set;
	}

	public bool isSelecting
	{
		get;
		private set;
	}

	public Action<ProfilePlateDataView> onSelected
	{
		get;
		private set;
	}

	public void Init(int plateId, int selectingPlateId, Action<ProfilePlateDataView> onSelected = null)
	{
		this.plateId = plateId;
		isSelecting = (this.plateId == selectingPlateId);
		this.onSelected = onSelected;
		btnSelect.BtnInit((Action)OnSelected, ButtonComponent.Trigger.OnClick);
		Display();
	}

	private void Display()
	{
		UtilComponent.SetActive(imgSelected, isSelecting);
		UtilComponent.SetActive(imgSetted, isSelecting);
		plateDataView.Init(plateId, Cache.mst.plate[plateId].plateName);
	}

	private void OnSelected()
	{
		isSelecting = true;
		if (onSelected != null)
		{
			// The callback runs before this plate redraws, so a handler can clear the other plates
			// first.
			onSelected(this);
		}
		Display();
	}

	public void Unselected()
	{
		// isSelecting is left unchanged, so the next Display shows the marks again.
		UtilComponent.SetActive(imgSelected, false);
		UtilComponent.SetActive(imgSetted, false);
	}
}
