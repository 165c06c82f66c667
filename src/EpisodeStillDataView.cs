/// <summary>
/// An episode still in the still list; the still modal's option keeps the one selected.
/// </summary>
public class EpisodeStillDataView : BaseDataView
{
}
