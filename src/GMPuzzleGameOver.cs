/// <summary>
/// Game-over (and game-clear) banner: shown for 2000 ms, then fires the callback once and
/// destroys itself.
/// </summary>
public class GMPuzzleGameOver : GMPuzzleBanner
{
	public delegate void OnFinishGameOver();

	public GMPuzzleGameOver()
	{
		timeShow = 2000;
	}

	public void SetListener(OnFinishGameOver callback)
	{
		Listen(callback == null ? null : new System.Action(callback));
	}
}
