/// <summary>
/// Source of the course choices and tap times of a ZigZag run: GMZigZagRandomInfo draws them live,
/// GMZigZagReplayInfo plays back a recorded run.
/// </summary>
public interface GMZigZagGameInfo
{
	void SetProperty(GMZigZagBlockItem blockItem, GMZigZagReplayInfo replayInfo);
	float GetTappedTimer();
	void RemoveTappedTimer();
}
