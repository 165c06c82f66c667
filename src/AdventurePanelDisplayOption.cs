/*
 * Builds the options for the story adventure panel, including where to return once the episode
 * ends. The AppData constructor reads the episode id and kind and loads the matching master
 * record. It then sets a fixed return path: the story page, the story top and the episode list for
 * that kind. The other two constructors take a story record directly and instead take a snapshot
 * of the page and panels now shown, through InitState.
 */
using static DEFINE_APP;

public class AdventurePanelDisplayOption : PanelDisplayOption
{
    public override PANEL_ID panelId
    {
        get { return PANEL_ID.STORY_TOP; }
    }

    public override ACCESS.LOADER_TYPE baseLoaderType
    {
        get { return ACCESS.LOADER_TYPE.MANGA; }
    }

    public int episodeId {
        get;
        private set;
    }

    public IMstStoryData storyData {
        get;
        private set;
    }

    public EPISODE.TYPE episodeType {
        get;
        private set;
    }

    public EPISODE.STATE episodeState {
        get;
        private set;
    }

    public PageDisplayOption backPageOpt {
        get;
        private set;
    }

    public PanelDisplayOption[] backPanelOpts {
        get;
        private set;
    }

    public bool isEnableSkipEnd {
        get;
        private set;
    }
    
    public bool isSkipOpeningAnim {
        get;
        private set;
    }

    public int partId {
        get;
        private set;
    }

    public int chapterId {
        get;
        private set;
    }

    public EPISODE.CHARA_EPISODE_TYPE charaEpisodeType {
        get;
        private set;
    }

    public int charaId {
        get {
            // Looked up in the character episode table on each read, keyed by episodeId, so
            // episodeId must name a row in that table.
            return Cache.mst.storyCharaEpisode[this.episodeId].charaId;
        }
    }

    public int eventId {
        get;
        private set;
    }

    public bool isDebug
    {
        get;
        private set;
    }

    #region constructors
    public AdventurePanelDisplayOption() {
    }

    // ストーリートップから（コンテンツ起点）
    public AdventurePanelDisplayOption(AppData param) : base(param) {
        // The episode kind is read from the episode_state key; a value matching none of the three
        // cases below leaves storyData and backPanelOpts unset.
        var epState = (EPISODE.TYPE)(int)param["episode_state"];
        // enable_skip_end_flgは0の時スキップ可能。
        var skipEnd = param.IsInt("enable_skip_end_flg") ? (int)param["enable_skip_end_flg"] : 1;
        var episodeId = (int)param["episode_id"];
        this.backPageOpt = new StoryPageDisplayOption();

        switch (epState) {
        
        // InitStoryData sets partId and chapterId before the back panels read them.
        case EPISODE.TYPE.MAIN:
            this.InitStoryData(Cache.mst.storyMainEpisode[episodeId], skipEnd.Equals(1));
            this.backPanelOpts = new PanelDisplayOption[]{
                new StoryTopPanelDisplayOption(EPISODE.TYPE.MAIN),
                new StoryMainEpisodeListPanelDisplayOption(this.partId, this.chapterId)
            };
            break;
        
        // Each case reads its own episode table, so charaId, charaEpisodeType and eventId are set
        // before the back panels are built.
        case EPISODE.TYPE.CHARACTER:
            this.InitStoryData(Cache.mst.storyCharaEpisode[episodeId], skipEnd.Equals(1));
            this.backPanelOpts = new PanelDisplayOption[]{
                new StoryTopPanelDisplayOption(EPISODE.TYPE.MAIN),
                new StoryCharaEpisodeListPanelDisplayOption(this.charaId, this.charaEpisodeType)
            };
            break;
        
        case EPISODE.TYPE.EVENT:
            this.InitStoryData(Cache.mst.storyEventEpisode[episodeId], skipEnd.Equals(1));
            this.backPanelOpts = new PanelDisplayOption[]{
                new StoryTopPanelDisplayOption(EPISODE.TYPE.MAIN),
                new StoryEventEpisodeListPanelDispayOption(this.eventId)
            };
            break;
        }
    }

    // ストーリートップから（コンテンツ起点）
    public AdventurePanelDisplayOption(IMstStoryData storyData, bool isDebug = false) {
        // Uses the default isEnableSkipEnd of true, then takes the page and panels shown right now
        // as the return target, so leaving the episode restores them.
        this.InitStoryData(storyData);
        this.InitState();
    }

    // 再生前から稼働時にpanelから起動（コンテンツ中）
    public AdventurePanelDisplayOption(IMstStoryData storyData, EPISODE.STATE episodeState) {
        this.InitStoryData(storyData);
        this.InitState();
    }
    #endregion
    
    void InitStoryData(IMstStoryData storyData, bool isEnableSkipEnd = true) {
        this.storyData = storyData;
        this.episodeId = this.storyData.episodeId;
        this.episodeType = this.storyData.episodeType;
        this.isEnableSkipEnd = isEnableSkipEnd;
        this.isSkipOpeningAnim = false;

        // Each cast with as yields null when storyData is not the class that matches its
        // episodeType, and the member read right after it would then throw.
        switch (this.episodeType) {

        case EPISODE.TYPE.MAIN:
            this.chapterId = (this.storyData as MstStoryMainEpisodeData).chapterId;
            // A story number of zero or below marks an episode whose opening animation is skipped.
            this.isSkipOpeningAnim = (this.storyData as MstStoryMainEpisodeData).storyNo <= 0;
            // chapterId must be set first, since partId is looked up from the chapter table by it.
            this.partId = Cache.mst.storyMainChapter[this.chapterId].partId;
            break;

        case EPISODE.TYPE.CHARACTER:
            this.charaEpisodeType = (this.storyData as MstStoryCharaEpisodeData).charaEpisodeType;
            break;

        case EPISODE.TYPE.EVENT:
            this.eventId = (this.storyData as MstStoryEventEpisodeData).eventId;
            break;
        }
    }

    // 現状の状態をそのまま保持（コンテンツ中からPanel）
    void InitState() {
        this.backPageOpt = AppMgrs.page.currentPageInfo.pageCtrl.pageDispOpt;
        // The array is sized to the current panel list and filled in list order, so the first
        // shown panel ends up at index 0.
        this.backPanelOpts = new PanelDisplayOption[AppMgrs.page.currentPageInfo.panelCtrlList.Count];

        int cnt = 0;
        foreach (var ctrl in AppMgrs.page.currentPageInfo.panelCtrlList) {
            this.backPanelOpts[cnt] = ctrl.panelDispOpt;
            cnt++;
        }
    }
}
