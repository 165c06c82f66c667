/// <summary>
/// Download progress read by the loading views (AccessKeeper, LoadingController).
/// </summary>
public interface IAccessProgress
{
	int totalCount { get; }
	int finishCount { get; }
	float progressTotal { get; }
	float progressCurrent { get; }
}
