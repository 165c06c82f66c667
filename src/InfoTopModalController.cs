/*
 * Builds the notice list modal with two tabs: regular notices and update notices. Prep completes
 * at once, and the real setup runs once on instantiation. That setup wires both tab buttons,
 * starts on the info tab, creates one category row per entry in each list, and shows a "none"
 * message under any empty list. Tapping a row opens the detail modal for that notice's ID.
 * Switching tabs only toggles which list object is active, so both lists stay built.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class InfoTopModalController : ModalController
{
//-----------------------------------------

	[SerializeField]
	Transform infoParent;
	
	[SerializeField]
	Transform updateParent;
	
	[SerializeField]
	BannerDataListView bannerDataListView;
	
	
	[SerializeField]
	ButtonComponent infoBtn;
	
	[SerializeField]
	ButtonComponent updateBtn;
	
	[SerializeField]
	GameObject InfoListView;
	
	[SerializeField]
	GameObject UpdateListView;
	
	//ボタン通知
	[SerializeField]
	SpriteAtlasUV UpdateBtnSpriteAtlasUV;
	
	[SerializeField]
	SpriteAtlasUV InfoBtnSpriteAtlasUV;
	
	[SerializeField]
	Text InfoBtnTxt;
	
	[SerializeField]
	Text UpdateBtnTxt;
	
	//データなし時の表示
	[SerializeField]
	Text txtInfoNoList;
	
	[SerializeField]
	Text txtUpdateNoList;
	
	
	const string MESSAGE_NO_INFO = "お知らせはありません";
	
	const string MESSAGE_NO_UPDATE = "更新情報はありません";
	
	const int InfoNumBer = 4;
	//------------------------
	private List<MstInfoData> infoList = new List<MstInfoData>();
	
	protected override void ViewActionPrep()
	{
		ViewPreped();
	}
	
	/// <summary>
	/// Builds the tabs and both lists before handing on to the base class step.
	/// </summary>
	protected override void ViewActionInstantiate()
	{
		InitializeModal();
		
		base.ViewActionInstantiate();
	}

	protected override void ViewActionWillDisappear()
	{
		//前回のリストをクリアする
		infoList.Clear();
		base.ViewActionWillDisappear();
	}
	
	//-----------------------------------------------
	
	private void InitializeModal()
	{
		infoBtn.BtnInit(
			new BtnOption("",DEFINE_APP.SE_ID.TAB_SELECT,CallFromInfoButton));

		updateBtn.BtnInit(
			new BtnOption("",DEFINE_APP.SE_ID.TAB_SELECT,CallFromUpdateButton));
		
		//初期はお知らせから
		SetTab(Tab.INFO);		
		
        // Rows are created in array order, so the cached order is the display order.
        CreateCategoryDataView(Cache.mst.infoNormal, infoParent);
		
		//データなかったときの対応
		bool infoHasCategory = Cache.mst.infoNormal.Length > 0;
		
		// With entries present, the label is set to an empty string rather than left alone, so a
		// label that already shows a message is cleared.
		SetMessage(infoHasCategory, MESSAGE_NO_INFO, txtInfoNoList);
		
		CreateCategoryDataView(Cache.mst.infoBug, updateParent);
		
		//データなかったときの対応
		bool bugHasCategory = Cache.mst.infoBug.Length > 0;
		
		SetMessage(bugHasCategory, MESSAGE_NO_UPDATE, txtUpdateNoList);
	}

	private void CallFromUpdateButton()
	{
		SetTab(Tab.UPDATE);
	}

	private void CallFromInfoButton()
	{
		SetTab(Tab.INFO);
	}
	
	/// <summary>
	/// The chosen tab's list is shown. Its button gets dark text (35,35,35) on the yellow sprite,
	/// and the other button gets white text on the blue sprite. Tab has only these two values, so
	/// one branch always runs.
	/// </summary>
	private void SetTab(Tab btn)
	{
		if(btn == Tab.INFO)
		{
			UtilComponent.SetActive(InfoListView, true);
			UtilComponent.SetActive(UpdateListView, false);
			
			UpdateBtnTxt.color = Util.ConvertColor(255,255,255,255f);
			UpdateBtnSpriteAtlasUV.spriteName = "button_choice_blue";
			InfoBtnTxt.color = Util.ConvertColor(35,35,35,255f);
			InfoBtnSpriteAtlasUV.spriteName = "button_choice_yellow";
		}
		else if(btn == Tab.UPDATE)
		{
			UtilComponent.SetActive(InfoListView, false);
			UtilComponent.SetActive(UpdateListView, true);
			
			UpdateBtnTxt.color = Util.ConvertColor(35,35,35,255f);
			UpdateBtnSpriteAtlasUV.spriteName = "button_choice_yellow";
			InfoBtnTxt.color = Util.ConvertColor(255,255,255,255f);
			InfoBtnSpriteAtlasUV.spriteName = "button_choice_blue";
		}
	}
	
	/// <summary>
	/// The label is always overwritten: with the message when hasItem is false, otherwise with an
	/// empty string.
	/// </summary>
	private void SetMessage(bool hasItem, string str, Text text)
	{
		string txt = string.Empty;
		
		if (!hasItem)
		{
			txt = str;
		}
		
		UtilComponent.SetLabel(text, txt);
	}
	
	/// <summary>
	/// Loads one row prefab per entry under the given parent and passes each row CallFromButton as
	/// its tap handler. An empty array creates nothing.
	/// </summary>
	private void CreateCategoryDataView(MstInfoData[] info, Transform parent)
	{
		for (int i = 0; i < info.Length; i++)
        {
            InfoCategoryDataView infoCategoryDataView = PrefabBehaviour.Load<InfoCategoryDataView>(
                "Prefabs/Parts/Info/InfoCategoryDataView", parent
            );

            infoCategoryDataView.Init(
				info[i],
				CallFromButton
				);
            infoCategoryDataView.Show();
        }
	}
	
    /// <summary>
    /// Opens the detail modal for the tapped ID. Its display option looks the notice up in the
    /// cache at construction.
    /// </summary>
    private void CallFromButton(long infoID)
    {
        AppMgrs.scene.ShowModal(new InfoDetailModalDisplayOption("Prefabs/Modal/Info/InfoDetailModal", infoID));
    }
	
	private enum Tab
	{
		UPDATE,
		INFO,
	}
	
}

/// <summary>
/// Display option for the list modal; it carries only the prefab path.
/// </summary>
public class InfoTopModalDisplayOption : ModalDisplayOption
{
	public InfoTopModalDisplayOption (string prefabPath) 
	:base(prefabPath)
	{}
}
