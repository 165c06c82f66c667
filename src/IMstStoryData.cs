/// <summary>
/// An episode master row of any kind (main, character, event).
/// </summary>
public interface IMstStoryData
{
	DEFINE_APP.EPISODE.TYPE episodeType { get; }
	int episodeId { get; }
	string synopsisTitle { get; }
	string storyName { get; }
	string[] audioFileNames { get; }
	string chapterImageName { get; }
}
