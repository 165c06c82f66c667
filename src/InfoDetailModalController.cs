/*
 * Shows one notice in a modal. Prep reads the notice from the display option and, when it links
 * elsewhere, replaces the DONE button with one that performs that transition. It then downloads
 * the banner and four images. Only after the download finishes does it build the content view and
 * call the base prep, so the modal never appears before its images are ready.
 */
using UnityEngine;

public class InfoDetailModalController : ModalController
{
	//基本レイアウト
	[SerializeField]
	GameObject parent;
	
	[SerializeField]
	RectTransform rectTransformContent;
	
	[SerializeField]
	GameObject wrapBtnOne;

	[SerializeField]
	GameObject wrapBtnTwo;
	
	[SerializeField]
	ButtonComponent closeBtn;
	
	
	//サイズ系
	[SerializeField, Header("描画範囲かつ背景サイズ")]
	RectTransform mask;
	
	[SerializeField, Header("画像サイズ")]
	float imageSize;
	
//===================================
//	固有データ
	MstInfoData infoData;
	
	protected override void ViewActionPrep()
	{
		infoData = GetOption<InfoDetailModalDisplayOption>().mstInfoData;
		
		if (infoData.isTransition)
		{
			//遷移ボタンならオプションを設定する
			string label = infoData.mstTransitionData.transitionName;
			// The button text is the transition's name, and tapping it calls
			// AppMgrs.app.Transition with that transition's data.
			modalDispOpt.action[BTN_TYPE.DONE] = new ModalBtnOption(
				label,
				DEFINE_APP.SE_ID.DONE,
				(optDispOpt) => {
					AppMgrs.app.Transition(infoData.mstTransitionData, true);
				},
				true
			);
		}
		
		// Exactly one wrapper is active: the one-button layout for plain notices, the two-button
		// layout for linked ones.
		UtilComponent.SetActive(wrapBtnOne, !infoData.isTransition);
		UtilComponent.SetActive(wrapBtnTwo, infoData.isTransition);
		
		// The completion callback is the only place InitializeModal and base.ViewActionPrep run,
		// so the modal's prep completes only when the access keeper finishes this download.
		ResourceDownLoad dlInfoImages = new ResourceDownLoad(
			(ak)=>{
				InitializeModal();
				base.ViewActionPrep();
			}
		);
		
		dlInfoImages.AddImage(infoData.banner);
		dlInfoImages.AddImage(infoData.image_path1);
		dlInfoImages.AddImage(infoData.image_path2);
		dlInfoImages.AddImage(infoData.image_path3);
		dlInfoImages.AddImage(infoData.image_path4);
		
		AppMgrs.access.AccessKeeperSet(dlInfoImages);
	}
	
	private void InitializeModal()
	{
		// Widens the content to the mask's width and keeps its current height.
		rectTransformContent.sizeDelta = new Vector2( mask.sizeDelta.x, rectTransformContent.sizeDelta.y);
		
		UtilComponent.SetLabel(txtTitle, "お知らせ");

		InfoDetailDataView infoDetailDataView = PrefabBehaviour.Load<InfoDetailDataView>("Prefabs/Parts/Info/InfoDetailDataView", parent.transform, true);
		infoDetailDataView.Init(infoData, imageSize);
		infoDetailDataView.Show();
		// Clears the badge flag on the data object held by the display option, once the view is
		// built.
		infoData.isBadge = false;
	}
}
