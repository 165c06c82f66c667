/*
 * One sheet tab button: Init stores the sheet number, labels the button with "シート" and the number,
 * and passes that number to the tap callback. SetSheetBtnImg swaps the active and inactive images
 * and the text colour.
 */
using System;
using UnityEngine;

public class CocktailRoadSheetButton : PrefabBehaviour
{

	[SerializeField]
	private UnityEngine.UI.Text textLabel;

	[SerializeField]
	private ButtonComponent btnComp;

	[SerializeField]
	private UnityEngine.GameObject imgActive;

	[SerializeField]
	private UnityEngine.GameObject imgNonActive;

	public int sheetNum
	{
		get;
		private set;
	}

	private bool isActive;

	public void Init(int sheetNum, Action<int> callbackOnTapBtn, bool isActive)
	{
		this.sheetNum = sheetNum;
		textLabel.text = string.Format("{0}{1}", "シート", sheetNum);
		btnComp.BtnInit(delegate
		{
			// The lambda reads sheetNum when tapped, not when Init ran.
			callbackOnTapBtn(this.sheetNum);
		}, ButtonComponent.Trigger.OnClick);
		this.isActive = isActive;
		SetSheetBtnImg(this.isActive);
	}

	public void SetSheetBtnImg(bool isActive)
	{
		this.isActive = isActive;
		imgActive.SetActive(this.isActive);
		imgNonActive.SetActive(!this.isActive);
		// Active uses textBlack and inactive uses white.
		textLabel.color = ((!isActive) ? DEFINE_APP.COLOR.white : DEFINE_APP.COLOR.textBlack);
	}
}
