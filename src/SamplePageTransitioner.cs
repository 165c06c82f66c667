using UnityEngine;

public class SamplePageTransitioner: PageController {
	public Transform pageTransitioner;

	public SamplePageTransitioner()
	{
		
	}

	public void Init(){
		AppDebug.LogError ("SamplePageTransitioner Init","Develop");
	}

	/// <summary>
	/// View Action Will Appear
	/// </summary>
	protected override void ViewActionWillAppear()
	{
		
		// The transition element is shown before the base appear logic runs, so it is already
		// active when that logic starts.
		UtilComponent.SetActive(pageTransitioner, true);
		
		base.ViewActionWillAppear();
	}
	/// <summary>
	/// View Action Will Disappear
	/// </summary>
	protected override void ViewActionWillDisappear()
	{
		
		// Hidden before the base disappear logic runs.
		UtilComponent.SetActive(pageTransitioner, false);
		base.ViewActionWillDisappear();
	}
}
