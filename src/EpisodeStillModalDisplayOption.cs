/// <summary>
/// Carries the selected still's data view into the still modal.
/// </summary>
public class EpisodeStillModalDisplayOption : ModalDisplayOption
{
	public EpisodeStillModalDisplayOption(string prefabPath, EpisodeStillDataView dataView) : base(prefabPath)
	{
		selectedStillDataView = dataView;
	}

	public EpisodeStillDataView selectedStillDataView {	get; private set; }
}
