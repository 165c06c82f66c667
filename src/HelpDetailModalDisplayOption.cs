/// <summary>
/// Carries the help entry ID that the help detail modal reads to pick its master record.
/// </summary>
public class HelpDetailModalDisplayOption : ModalDisplayOption
{
    public HelpDetailModalDisplayOption(string prefabPath, int id) : base(prefabPath)
    {
        this.detailId = id;
    }

    /// <summary>
    /// 詳細ID
    /// </summary>
    public int detailId { get; private set; }
}
