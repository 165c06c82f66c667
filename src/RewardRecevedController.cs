/*
 * Shows the rewards received: one reward in the detail view, or several as rows in the scroll
 * view. ViewActionPrep caches the display option, so it must run before ViewActionInstantiate
 * reads the item array. Cancel runs the option's callback, and Done opens the present box modal.
 * Done is disabled while the user is in the tutorial.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RewardRecevedController : ModalController
{
	[Header("単体")]
	[SerializeField]
	private ItemInfoView itemInfoView;

	[Header("複数")]
	[SerializeField]
	private Transform scrollViewContentParent;

	private RewardModalDisplayOption displayOption;

	protected override void ViewActionPrep()
	{
		this.displayOption = base.GetOption<RewardModalDisplayOption> ();
		// Replaces any button actions the caller set on the option.
		this.displayOption.action = new Dictionary<BTN_TYPE, ModalBtnOption> {
			{
				BTN_TYPE.CANCEL, 
				new ModalBtnOption (string.Empty, DEFINE_APP.SE_ID.CANCEL, this.displayOption.callback, true)
			}, 
			{ 
				BTN_TYPE.DONE, 
				new ModalBtnOption (string.Empty, DEFINE_APP.SE_ID.DONE, delegate(ModalDisplayOption modalDispOption) {
					this.ChangeSceneToPresentBox (modalDispOption);
				}, true)
			}
		};
		this.SetEnableButton (BTN_TYPE.DONE, !Cache.user.param.isTutorial);
		base.ViewPreped ();
	}

	private void ChangeSceneToPresentBox(ModalDisplayOption modalDispOption)
	{
		ModalDisplayOption modalDisplayOption = new ModalDisplayOption ("Prefabs/Modal/PresentBox/PresentModal");
		modalDisplayOption.option ["title"] = "プレゼントボックス";
		// The present box's cancel reuses the same callback, so closing it ends the flow the same
		// way as cancelling here.
		modalDisplayOption.action [BTN_TYPE.CANCEL] = new ModalBtnOption (string.Empty, DEFINE_APP.SE_ID.CANCEL, this.displayOption.callback, true);
		AppMgrs.scene.ShowModal (modalDisplayOption);
	}

	protected override void ViewActionInstantiate()
	{
		// Exactly one item uses the single detail view. Zero or several items use the list, and an
		// empty array creates no rows.
		if (this.displayOption.itemDataArr.Length.Equals (1)) {
			this.CreateRewardOne (this.displayOption.itemDataArr [0]);
		} else {
			this.CreateRewardList (this.displayOption.itemDataArr);
		}
		base.ViewActionInstantiate ();
	}

	/// <summary>
	/// 複数の報酬を獲得した時の生成
	/// </summary>
	/// <param name="list">List.</param>
	private void CreateRewardList(PresentData[] list)
	{
		for (int i = 0; i < list.Length; i++) {
			// Creates one row under the scroll content for each reward, in array order.
			PresentDataView view = PrefabBehaviour.Load<PresentDataView> ("Prefabs/Parts/Mission/MissionReceivedDataView", this.scrollViewContentParent, true);
			view.Init (list [i], null, false, false, true);
			view.Show ();
		}
	}

	/// <summary>
	/// 単体報酬を生成
	/// (1度のミッションクリアでアイテムを１つのみ獲得できる)
	/// </summary>
	/// <param name="data">Data.</param>
	private void CreateRewardOne(PresentData data)
	{
		this.itemInfoView.Init (data.itemInfo);
	}
}
