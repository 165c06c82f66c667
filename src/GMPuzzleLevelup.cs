/// <summary>
/// Level-up effect: shown for 1000 ms, then fires the callback once and destroys itself.
/// </summary>
public class GMPuzzleLevelup : GMPuzzleBanner
{
	public delegate void OnFinish();

	public GMPuzzleLevelup()
	{
		timeShow = 1000;
	}

	public void SetListener(OnFinish callback)
	{
		Listen(callback == null ? null : new System.Action(callback));
	}
}
