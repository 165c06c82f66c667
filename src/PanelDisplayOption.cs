/*
 * Abstract base for panel settings. Subclasses supply panelId, and most other values default to
 * the panel's master row, which is looked up lazily by that ID. It also maps the ID to a prefab
 * path and loads the PanelController under one of the page controller's two camera transforms.
 */
using System.Collections.Generic;
using UnityEngine;

using static DEFINE_APP;

/// <summary>
/// ‰∏ÄË¶ßË°®Á§∫„ÅÆ„Éû„ÇπÁî®„Éë„É©„É°„Éº„Çø
/// </summary>
public abstract class PanelDisplayOption : DisplayOption
{
    /// <summary>
    /// Cache for the master row behind the mst property.
    /// </summary>
    private MstFrontPanelData _mst;

    public PanelDisplayOption() { }

    public PanelDisplayOption(AppData param) { }

    // --------------------------------- //
    #region „É°„É≥„Éê‰ΩøÁî®„ÅÆË°®Á§∫ÊôÇÊÉÖÂ†±

    /// <summary>
    /// ‰∏ÄË¶ßID
    /// </summary>
    public abstract PANEL_ID panelId { get; }

    // --------------------------------- //
    #region Ë°®Á§∫‰∏ÄË¶ß„ÅÆ„É°„É≥„ÉêÂ§âÊï∞

    #endregion

    #endregion

    #region ÔºØverride

    /// <summary>
    /// ÁîªÈù¢ÂÜÖ„ÅÆ„Éû„Çπ„Çø„Éá„Éº„ÇøÂà§ÂÆöÁî®
    /// </summary>
    protected MstFrontPanelData mst
    {
        get
        {
            // Resolved on first use and then cached. If the master table is not loaded or has no
            // row keyed by panelId's name, a default MstFrontPanelData built from the ID is used.
            // That fallback is cached too, so a table loaded later does not replace it.
            if (_mst == null)
            {
                if (Cache.mst.Exists("m_front_panel") && 
                    Cache.mst.frontPanel.ContainsKey(panelId.ToString()))
                {
                    _mst = Cache.mst.frontPanel[panelId.ToString()];
                }
                else 
                {
                    _mst = new MstFrontPanelData(panelId);
                }
            }
            return _mst;
        }
    }

    /// <summary>
    /// ÁîªÈù¢„Çø„Ç§„Éà„É´
    /// </summary>
    public virtual string panelTitle { get { return mst.panelTitle; } }
    /// <summary>
    /// ÁîªÈù¢„Çµ„Éñ„Çø„Ç§„Éà„É´
    /// </summary>
    public virtual string panelSubTitle { get{ return mst.panelSubTitle; } }
    /// <summary>
    /// „Åì„ÅÆ‰∏ÄË¶ßË°®Á§∫ÊôÇ„ÅÆBGM
    /// </summary>
    public virtual string bgmName { get { return mst.bgmName; } }
    /// <summary>
    /// „Åì„ÅÆ‰∏ÄË¶ßË°®Á§∫ÊôÇ„ÅÆVoice
    /// </summary>
    public virtual string voiceName { get { return mst.voiceCueName; } }

    public override ACCESS.LOADER_TYPE baseLoaderType { get { return mst.baseLoaderType; } }

    /// <summary>
    /// Êàª„Çã„Éú„Çø„É≥Ë°®Á§∫„Çø„Ç§„Éó
    /// </summary>
    public virtual headerTypeEnum headerType { get { return mst.headerType; } }
    /// <summary>
    /// True only for SIMPLE headers, so any other header type stops PanelController.OnBack from
    /// stepping back.
    /// </summary>
    public virtual bool isBack { get { return headerType == headerTypeEnum.SIMPLE; } }
    public virtual bool isFooter { get { return mst.isFooter; } }
    public virtual BG_TYPE bgType { get { return mst.bgType; } }
    /// <summary>
    /// Tutorial checks, sub-tutorials and the 2D camera parent are all on by default; subclasses
    /// switch them off by overriding.
    /// </summary>
    public virtual bool isCheckTutorial { get { return true; } }
    public virtual bool isAutoSubTutorial { get { return true; } }
    public virtual bool isCreate2DCamera { get { return true; } }

    /// <summary>
    /// ÊàªÔºàHeader„Å®FooteÔºâ
    /// </summary>
    public enum headerTypeEnum
    {
        /// <summary>ÈùûË°®Á§∫Animation</summary>
        NONE,
        /// <summary>ÈÄöÂ∏∏visible„Å™„Åó</summary>
        DEFAULT,
        /// <summary>black,visible,Êàª„Çã„ÅÆ„Åø</summary>
        SIMPLE,
        MINIGAME
    }

    #endregion

    // --------------------------------- //
    #region ÁîªÈù¢Âà∂Âæ°ÊÉÖÂ†±

    /// <summary>
    /// ‰ΩøÁî®Cue„É™„Çπ„Éà
    /// </summary>
    public virtual List<string> acbFileList { get { return new List<string>(); } }

    /// <summary>
    /// „Éó„É¨„Éï„Ç°„ÉñÂêç
    /// </summary>
    public override string prefabPath { get { return DEFINE_PREFAB.PANELS[this.panelId]; } }

    /// <summary>
    /// AssetBundle„Éë„ÇπÈÖçÂàó
    /// </summary>
    public override List<string> needAssetBundlePath
    {
        // A new empty list on every read, so no asset bundles are needed by default.
        get { return new List<string>(); }
    }

    // PanelController„ÇíÁîüÊàê„Åô„Çã
    public virtual PanelController LoadPanelController(PageController pageCtrl)
    {
        // isCreate2DCamera picks the page's 2D camera transform as the parent, otherwise the free
        // camera transform; pageCtrl must not be null.
        Transform origin = isCreate2DCamera ? pageCtrl.main2DCamera : pageCtrl.mainFreeCamera;
        return PrefabBehaviour.Load<PanelController>(this, origin, false, null);
    }

    protected override void InitPreLoad()
    {
        // Adds nothing to the base preload setup.
        base.InitPreLoad();
    }

    #endregion
}
