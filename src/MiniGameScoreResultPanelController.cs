using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ミニゲームのスコア結果パネル. Shows the score its option carries; the button goes back to Home.
/// </summary>
public class MiniGameScoreResultPanelController : PanelController
{
	[SerializeField] Text txtScore;
	[SerializeField] ButtonComponent btnHome;

	protected override void ViewActionPrep()
	{
		btnHome.BtnInit(OnClickHome);
		base.ViewActionPrep();
	}

	protected override void ViewActionInstantiate()
	{
		UtilComponent.SetLabel(txtScore, GetOption<MiniGameScoreResultPanelDisplayOption>().score);
		base.ViewActionInstantiate();
	}

	void OnClickHome()
	{
		AppMgrs.scene.Next(new HomePageDisplayOption());
	}
}
