/// <summary>
/// リセプションのミニゲームメインパネルの表示オプション
/// </summary>
public class ReceptionGameMainPanelDisplayOption : PanelDisplayOption
{
    /// <summary>
    /// A comeback context carries only minigameId, which the page option's AppData constructor
    /// sets, so the id is read from it. Otherwise the id comes from the selected customer.
    /// </summary>
    public ReceptionGameMainPanelDisplayOption(ReceptionContext context, bool isComeback = false)
    {
        this.context = context;
        this.isComeback = isComeback;

        if (isComeback)
        {
            this.minigameId = this.context.minigameId;
        }
        else
        {
            this.minigameId = (DEFINE_APP.PANEL_ID)this.context.selectedCustomer.minigameId;
        }
    }

    /// <summary>
    /// IDはミニゲームに準拠
    /// </summary>
    public override DEFINE_APP.PANEL_ID panelId
    {
        get
        {
            // panelId and prefabPath both follow minigameId, so each mini-game opens its own panel
            // id and prefab.
            return this.minigameId;
        }
    }

    /// <summary>
    /// PrefabはミニゲームのPrefabに準拠
    /// </summary>
    public override string prefabPath
    {
        get
        {
            // DEFINE_PREFAB.MINIGAME.PANELS is looked up by minigameId, the value the constructor
            // chose.
            return DEFINE_PREFAB.MINIGAME.PANELS[this.minigameId];
        }
    }

    /// <summary>
    /// BG経由でPanel領域を確保しない
    /// </summary>
    public override DEFINE_APP.BG_TYPE bgType
    {
        get
        {
            return DEFINE_APP.BG_TYPE.NONE;
        }
    }

    /// <summary>
    /// headerはなし
    /// </summary>
    public override PanelDisplayOption.headerTypeEnum headerType
    {
        get
        {
            return PanelDisplayOption.headerTypeEnum.NONE;
        }
    }

    /// <summary>
    /// footerはなし
    /// </summary>
    public override bool isFooter
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// ミニゲームでは2Dカメラは必要ない
    /// </summary>
    public override bool isCreate2DCamera
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Set only in the constructor, from the context or from the selected customer depending on
    /// isComeback.
    /// </summary>
    public DEFINE_APP.PANEL_ID minigameId { get; private set; }
    /// <summary>
    /// リセプションの文脈
    /// </summary>
    public ReceptionContext context { get; private set; }

    public bool isComeback { get; private set; }
}
