/*
 * Debug panel with one test button that logs an error message, plus an image queued for
 * pre-download.
 */
using UnityEngine;
using UnityEngine.UI;
using static DEFINE_APP;
using System;

public class DebugPanelController : PanelController
{
	public ButtonComponent btnHoge ;

	private static Action ta ;

	public override void Awake()
	{
		base.Awake();

		this.btnHoge.BtnInit( () =>
		{
			Debug.LogError( "hoge button!" );
		});
	}

    protected override void ViewActionPrep ()
    {
        // The image is queued before base.ViewActionPrep runs.
        panelDispOpt.preDownload.AddImage("gudetama-g.png");
        base.ViewActionPrep();
    }
}
