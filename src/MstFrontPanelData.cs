/*
 * Holds one front panel's display settings: its id, its name, title and subtitle, background
 * music, voice cue, loader type, background type, header pattern and footer visibility. There are
 * two ways to build it. One reads a master row through SetData. The other builds defaults from a
 * PANEL_ID alone, with empty titles, the default BGM, no voice cue, a simple header and a footer.
 * Both constructors assign every property, so no property keeps its type default by accident.
 */
using UnityEngine;
using static DEFINE_APP;

/// <summary>
/// フロントパネルマスターやタイプ
/// </summary>
public class MstFrontPanelData : MstBaseData
{
    public MstFrontPanelData(AppData data)
    {
        SetData(data);
    }

    /// <summary>
    /// パネルIDからパネルデータの作成
    /// </summary>
    /// <param name="panelId">Panel identifier.</param>
    public MstFrontPanelData(DEFINE_APP.PANEL_ID panelId)
    {
        this.panelId = panelId;
        // The name is the enum member's own name as text, so it changes if the member is renamed.
        this.panelName = panelId.ToString();
        this.panelTitle = string.Empty;
        this.panelSubTitle = string.Empty;
        this.bgmName = DEFINE_APP.BGM_ID.DEFAULT.ToString();
        // A default panel has no voice cue, so readers of voiceCueName get null here.
        this.voiceCueName = null;
        this.baseLoaderType = DEFINE_APP.ACCESS.LOADER_TYPE.Normal;
        this.bgType = DEFINE_APP.BG_TYPE.DEFAULT;
        this.headerType = PanelDisplayOption.headerTypeEnum.SIMPLE;
        this.isFooter = true;
    }

    /// <summary>
    /// パネルId
    /// </summary>
    public DEFINE_APP.PANEL_ID panelId { get; private set; }
    /// <summary>
    /// パネルの名称（大文字スネークケース）
    /// </summary>
    public string panelName { get; private set; }
    /// <summary>
    /// パネルのタイトル
    /// </summary>
    public string panelTitle { get; private set; }
    public string panelSubTitle { get; private set; }
    /// <summary>
    /// BGMの名前
    /// </summary>
    public string bgmName { get; private set; }
    /// <summary>
    /// ボイスキューの名称
    /// </summary>
    public string voiceCueName { get; private set; }
    public DEFINE_APP.ACCESS.LOADER_TYPE baseLoaderType { get; private set; }
    public DEFINE_APP.BG_TYPE bgType { get; private set; }
    /// <summary>
    /// ヘッダーの表示パターン
    /// </summary>
    public PanelDisplayOption.headerTypeEnum headerType { get; private set; }
    /// <summary>
    /// フッターを表示するかどうか
    /// </summary>
    public bool isFooter { get; private set; }

    public override void SetData(AppData param)
    {
        // The column is read as an int and cast to the enum without checking that the value is
        // defined.
        this.panelId = (DEFINE_APP.PANEL_ID)(int)param["front_panel_id"];
        this.panelName = (string)param["front_panel_name"];
        this.panelTitle = (string)param["front_panel_title"];
        this.panelSubTitle  =   (string)   param["front_panel_sub_title"];
        this.bgmName = (string)param["bgm_name"];
        // The voice_cue_name column is preferred, and voice_name is read only when that key is
        // absent from the row.
        this.voiceCueName = param.ContainsKey("voice_cue_name") ? (string)param["voice_cue_name"] : (string)param["voice_name"];
        this.baseLoaderType = (DEFINE_APP.ACCESS.LOADER_TYPE)(int)param["base_loader_type"];
        this.bgType = (DEFINE_APP.BG_TYPE)(int)param["bg_type"];
        this.headerType = (PanelDisplayOption.headerTypeEnum)(int)param["header_type"];
        // Only exactly 1 shows the footer; 0, 2 or any other value hides it.
        this.isFooter = (int)param["footer_flg"] == 1;
    }
}
