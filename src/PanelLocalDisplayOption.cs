/*
 * Base for local panels that show no titles, header, footer, background or voice, keep the current
 * BGM and have tutorials turned off. PanelController preloads only the preset ACB file for these
 * panels, and InitPreLoad is overridden empty, so the base preload setup is skipped.
 */
using System;
using UnityEngine;

using static DEFINE_APP;

/// <summary>
/// ‰∏ÄË¶ßË°®Á§∫„ÅÆ„Éû„ÇπÁî®„Éë„É©„É°„Éº„Çø
/// </summary>
public abstract class PanelLocalDisplayOption : PanelDisplayOption
{
    public PanelLocalDisplayOption() : base() { }

    public PanelLocalDisplayOption(AppData param) : base(param) { }

    // -------------------------------- //
    #region Override

    public override string panelTitle { get { return string.Empty; } }
    public override string panelSubTitle { get { return string.Empty; } }
    /// <summary>
    /// Returns the name of BGM_ID.KEEP, which AppMgrs.audio.PlayBgm receives on every appear.
    /// </summary>
    public override string bgmName { get { return BGM_ID.KEEP.ToString(); } }
    public override String voiceName { get { return null; } }
    /// <summary>
    /// A NONE header makes isBack false, so OnBack does nothing for these panels.
    /// </summary>
    public override PanelDisplayOption.headerTypeEnum headerType { get { return PanelDisplayOption.headerTypeEnum.NONE; } }
    public override bool isFooter { get { return false; } }
    public override BG_TYPE bgType { get { return BG_TYPE.NONE; } }
    public override bool isCheckTutorial { get { return false; } }
    public override bool isAutoSubTutorial { get { return false; } }

    /// <summary>
    /// Èñã„ÅÑ„Åü„Å®„Åç„ÅÆÊ≠ªÂ∫ïÂØæÁ≠ñ
    /// </summary>
    protected override void InitPreLoad()
    {
    }

    #endregion
}
