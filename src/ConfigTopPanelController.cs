/*
 * Runs the config top panel, which shows one option group at a time and offers a bulk graphic
 * download. Instantiation gives each group a callback that switches to it, then ChangeType shows
 * BASIC. Every switch resets the scroll, toggles group visibility, sets the scene audio volume and
 * replays the main BGM. currentType is shared with the disappear handler, which deactivates all
 * groups and reapplies the volume for the last group shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigTopPanelController : PanelController
{
	/// <summary>
	/// Values double as indexes into optionGroupComponents, so the serialized array order must
	/// match: BASIC at 0, RECEPTION at 1, NOTICE at 2.
	/// </summary>
	public enum OPTIN_GROUP_TYPE
	{
		BASIC,
		RECEPTION,
		NOTICE,
	}
	[SerializeField]
	private OptionGroupComponent[] optionGroupComponents;
	[SerializeField]
	private ButtonComponent[] btnChangeGroups;
	[SerializeField]
	private Scrollbar scrollBar;
	[SerializeField] private ButtonComponent btnGraphicDL;
	private OPTIN_GROUP_TYPE currentType;

	protected override void ViewActionPrep()
	{
		// ------------------------------------------------------------------------
		//	メインのBGMを流しているので、解除
		// ------------------------------------------------------------------------
		preDownLoad.AddAcb ("v_splash.acb", AppCriAtom.BIND_TYPE.TEMP, true);

		base.ViewActionPrep ();
		// ------------------------------------------------------------------------
	}


	protected override void ViewActionInstantiate()
	{
		InitPanel ();
		btnGraphicDL.BtnInit (GraphicDownloadConfirm);
		ViewInstantiated();
	}

	protected override void ViewActionWillDisappear()
	{
		for (int i = 0; i < optionGroupComponents.Length; i++)
		{
			optionGroupComponents [i].isActive = false;
		}

		AppMgrs.app.ChangeSceneAudioVolume (currentType.Equals(OPTIN_GROUP_TYPE.RECEPTION));

		base.ViewActionWillDisappear ();
	}

	private void InitPanel()
	{
		currentType = OPTIN_GROUP_TYPE.BASIC;
		//オプショングループを初期化
		for (int i = 0; i < optionGroupComponents.Length; i++)
		{
			// This per-iteration copy is needed because the lambda would otherwise capture the
			// shared loop variable i, and every group would switch to the last index.
			var optionGroup = (OPTIN_GROUP_TYPE)i;
			//一応一回非表示にしてから初期化
			optionGroupComponents [i].Init (i.Equals ((int)currentType),
				() =>
				{
					ChangeType(optionGroup);
				});
			optionGroupComponents[i].isActive = true;
		}
		ChangeType (currentType);
	}

	private void ChangeType(OPTIN_GROUP_TYPE type)
	{
		//表示しているスクロールを一番上に移動させる
		scrollBar.value = 1;

		currentType = type;

		for (int i = 0; i < optionGroupComponents.Length; i++)
		{
			// Example: switching to RECEPTION shows only element 1 and passes true to
			// ChangeSceneAudioVolume.
			bool isActive = i == (int)currentType;

			optionGroupComponents [i].SetActive (isActive);
		}
		AppMgrs.app.ChangeSceneAudioVolume (currentType.Equals(OPTIN_GROUP_TYPE.RECEPTION));
		AppMgrs.audio.PlayBgm(Cache.kvsOption.mainBgmCueName);
	}

	private void GraphicDownloadConfirm()
	{
		if (isProcess) {
			return;
		}

		AppMgrs.modal.ShowTwoBtnModal ("グラフィック一括DL", "グラフィック一括DLします。\nよろしいですか？\n\n※WIFI環境をおすすめします。", GraphicDownload);
	}

	void GraphicDownload()
	{
		// The counter is decremented in both callbacks passed below, so isProcess clears whichever
		// one ends the download.
		ProcessIncrement();

		ResourceDownLoad resourceDL = new ResourceDownLoad (
						(AccessKeeper ak) => 
				{
					ProcessDecrement();
				}, 
						(Access _access) => 
				{
					ProcessDecrement();
				});

		resourceDL.AddFileList (Cache.resource.fileAllList, false);

		AppMgrs.access.AccessKeeperSet (resourceDL, DEFINE_APP.ACCESS.LOADER_TYPE.CHARA, false);
	}
}
