/// <summary>
/// Holds the presents the history modal lists; set once by the constructor.
/// </summary>
public class PresentHistoryModalDisplayOption : ModalDisplayOption
{
    public PresentData[] presentDataArray { get; private set; }
    public PresentHistoryModalDisplayOption(string prefabPath, PresentData[] infos) : base(prefabPath)
    {
        presentDataArray = infos;
    }
}
