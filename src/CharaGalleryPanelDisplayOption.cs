/// <summary>
/// Options that open the character gallery panel for one user character; the AppData constructor
/// hands its data to the base and sets no character.
/// </summary>
public class CharaGalleryPanelDisplayOption : PanelDisplayOption
{
    public CharaGalleryPanelDisplayOption(UserCharaData userCharaData)
    {
        this.userCharaData = userCharaData;
    }
    public CharaGalleryPanelDisplayOption(AppData param) : base(param) { }

    public override DEFINE_APP.PANEL_ID panelId { get { return DEFINE_APP.PANEL_ID.CHARA_GALLERY; } }
    public UserCharaData userCharaData { get; private set; }
}
