/*
 * Footer button that shows its name label only when the manual screen width is over 1000; the
 * check runs at Start and on each SetFooterButton call.
 */
using UnityEngine;

public class FooterButtonComponent : ButtonAnimationComponent
{
	[Header("--Footer--")]
	public GameObject objButtonName;
	public SpriteAtlasUV spIcon;

	public override void Start ()
	{
		base.Start();
		SetFooterButton();
	}
	public void SetFooterButton(){
		bool isWide = AppMgrs.screen.manualSize.x > 1000;
		UtilComponent.SetActive(objButtonName, isWide);
	}
}
