/// <summary>
/// Maps enum ids and named constants to slash-separated asset paths with no file extension, each
/// assembled at compile time by concatenating folder roots that end in a slash. Most entries are
/// const strings grouped into nested classes by feature, so a caller reads a path such as
/// DEFINE_PREFAB.MODAL.SHOP.PURCHASE_MODAL without building it. The id-keyed tables (PAGES, PANELS,
/// the avatar reaction and room tables, MINIGAME.PANELS) are static readonly dictionaries that are
/// filled once, when their class's static fields are first used. The only method,
/// GetFurniturePrefabPath, appends an animation type to a room table entry. Nested classes that
/// declare their own ROOT constants hide the outer roots of the same name inside their bodies.
/// </summary>
public class DEFINE_PREFAB
{
    /// <summary>
    /// Root of the outer tree. The four sub-roots below are written as full literals of their own,
    /// not built from ROOT, so editing ROOT alone moves none of the paths in this class.
    /// </summary>
    private const string ROOT = "Prefabs/";
    /// <summary>
    /// Every outer page and panel path starts here. Because the root ends in a slash, a leaf is
    /// joined by plain concatenation: ROOT_PAGES + "Home/" + "HomeTopPanel" gives
    /// "Prefabs/Pages/Home/HomeTopPanel". Without the trailing slash, the folder and file names
    /// would run together in every path built on it.
    /// </summary>
    private const string ROOT_PAGES = "Prefabs/Pages/";
    /// <summary>
    /// Private to DEFINE_PREFAB, yet readable from PARTS and all of its nested classes, because C#
    /// lets a nested type use its enclosing type's private members. PARTS.AVATAR and PARTS.ROOM
    /// build further private roots on it.
    /// </summary>
    private const string ROOT_PARTS = "Prefabs/Parts/";
    /// <summary>
    /// Feeds LOADER_BASE, which resolves to "Prefabs/Loader/LoadingView".
    /// </summary>
    private const string ROOT_LOADER = "Prefabs/Loader/";
    /// <summary>
    /// Base for the MODAL group: each MODAL subclass appends its feature folder, so ROOT_MODAL +
    /// "Shop/" becomes "Prefabs/Modal/Shop/". MINIGAME declares its own ROOT_MODAL, which hides
    /// this one inside MINIGAME and its nested classes.
    /// </summary>
    private const string ROOT_MODAL = "Prefabs/Modal/";

    /// <summary>
    /// Resolves to "Prefabs/Pages/Common/CommonPage". It is not among the PAGES values, so code
    /// that resolves pages through that table has to read this constant separately.
    /// </summary>
    public const string PAGE_COMMON = ROOT_PAGES + "Common/" + "CommonPage";

    /// <summary>
    /// Page id to path table, filled by the collection initializer when DEFINE_PREFAB's static
    /// fields are first used. It holds one key, GACHA, mapped to "Prefabs/Pages/Gacha/GachaPage".
    /// Reading any other id through the indexer throws KeyNotFoundException, while TryGetValue
    /// returns false. The initializer calls Add, so a repeated key would throw during type
    /// initialization, and every later access to these static fields would then fail with
    /// TypeInitializationException. Const fields are unaffected because their values are compiled
    /// into the callers.
    /// </summary>
    public static readonly System.Collections.Generic.IDictionary<DEFINE_APP.PAGE_ID, string> PAGES = new System.Collections.Generic.Dictionary<DEFINE_APP.PAGE_ID, string>()
    {
        { DEFINE_APP.PAGE_ID.GACHA,                                 ROOT_PAGES + "Gacha/GachaPage"}
    };

    /// <summary>
    /// Panel id to path table, built the same way as PAGES. Keys must be unique but values need not
    /// be: ROOM and ROOM_VISIT both resolve to "Prefabs/Pages/Room/RoomPanel", so the two ids open
    /// the same prefab. Most values are ROOT_PAGES + feature folder + file name, but DEBUG and
    /// DEBUG_TEMPLATE sit directly under "Prefabs/Pages/". File names do not always echo the key
    /// (EPISODE_TOP gives "Prefabs/Pages/Episode/StoryTopPanel"), so look paths up by key instead
    /// of rebuilding them. The field is readonly, the dictionary is not: code can add or replace
    /// entries at run time, and every reader sees the change.
    /// </summary>
    public static readonly System.Collections.Generic.IDictionary<DEFINE_APP.PANEL_ID, string> PANELS = new System.Collections.Generic.Dictionary<DEFINE_APP.PANEL_ID, string>()
    {
        { DEFINE_APP.PANEL_ID.SPLASH_TOP,                           ROOT_PAGES + "Common/" + "SplashTopPanel"},
        { DEFINE_APP.PANEL_ID.TITLE_TOP,                            ROOT_PAGES + "Common/" + "TitleTopPanel"},
        { DEFINE_APP.PANEL_ID.MAINTENANCE_TOP,                      ROOT_PAGES + "Common/" + "MaintenanceTopPanel"},
        { DEFINE_APP.PANEL_ID.MOVIE_PLAY_TOP,                       ROOT_PAGES + "Common/" + "MoviePlayTopPanel"},
        { DEFINE_APP.PANEL_ID.PREPARE_TOP,                          ROOT_PAGES + "Common/" + "PrepareTopPanel"},

        { DEFINE_APP.PANEL_ID.HOME_TOP,                             ROOT_PAGES + "Home/" + "HomeTopPanel"},

        { DEFINE_APP.PANEL_ID.CARD_TOP,                             ROOT_PAGES + "Card/" + "CardTopPanel"},
        { DEFINE_APP.PANEL_ID.CHARA_LIST,                           ROOT_PAGES + "Card/" + "CharaListPanel"},
        { DEFINE_APP.PANEL_ID.CHARA_DETAIL,                         ROOT_PAGES + "Card/" + "CharaDetailPanel"},
        { DEFINE_APP.PANEL_ID.CHARA_VOICE,                          ROOT_PAGES + "Card/" + "CharaVoicePanel"},
        { DEFINE_APP.PANEL_ID.CHARA_MOTION,                         ROOT_PAGES + "Card/" + "CharaMotionPanel"},
        { DEFINE_APP.PANEL_ID.CHARA_GALLERY,                        ROOT_PAGES + "Card/" + "CharaGalleryPanel"},
        { DEFINE_APP.PANEL_ID.CHARA_COSTUME,                        ROOT_PAGES + "Card/" + "CharaCostumePanel"},
        { DEFINE_APP.PANEL_ID.DECK_LIST,                            ROOT_PAGES + "Card/" + "DeckListPanel"},
        { DEFINE_APP.PANEL_ID.CARD_LIST,                            ROOT_PAGES + "Card/" + "CardListPanel"},
        { DEFINE_APP.PANEL_ID.CARD_DETAIL,                          ROOT_PAGES + "Card/" + "CardDetailPanel"},
        { DEFINE_APP.PANEL_ID.CARD_GALLERY,                         ROOT_PAGES + "Card/" + "CardGalleryPanel"},
        { DEFINE_APP.PANEL_ID.CARD_GALLERY_DETAIL,                  ROOT_PAGES + "Card/" + "CardGalleryDetailPanel"},
        { DEFINE_APP.PANEL_ID.CHARA_TRUST_DETAIL,                   ROOT_PAGES + "Card/" + "CharaTrustDetailPanel"},
        { DEFINE_APP.PANEL_ID.CHARA_PROFILE,                        ROOT_PAGES + "Card/" + "CharaProfilePanel"},
        { DEFINE_APP.PANEL_ID.CHARA_SHIFT_TOP,                      ROOT_PAGES + "Card/" + "CharaShiftTopPanel"},

        { DEFINE_APP.PANEL_ID.EPISODE_TOP,                          ROOT_PAGES + "Episode/" + "StoryTopPanel"},
        { DEFINE_APP.PANEL_ID.EPISODE_CHARACTER_LIST,               ROOT_PAGES + "Episode/" + "StoryCharaEpisodeListPanel"},
        { DEFINE_APP.PANEL_ID.EPISODE_EVENT_LIST,                   ROOT_PAGES + "Episode/" + "StoryEventEpisodeListPanel"},
        { DEFINE_APP.PANEL_ID.EPISODE_STILL,                        ROOT_PAGES + "Episode/" + "EpisodeStillPanel"},
        { DEFINE_APP.PANEL_ID.EPISODE_LIST,                         ROOT_PAGES + "Episode/" + "StoryMainEpisodeListPanel"},
        { DEFINE_APP.PANEL_ID.EPISODE_EVENT,                        ROOT_PAGES + "Episode/" + "EpisodeEventPanel"},
        { DEFINE_APP.PANEL_ID.EPISODE_CHARACTER,                    ROOT_PAGES + "Episode/" + "EpisodeCharacterPanel"},
        { DEFINE_APP.PANEL_ID.EPISODE_CHAPTER,                      ROOT_PAGES + "Episode/" + "EpisodeChapterPanel"},

        { DEFINE_APP.PANEL_ID.ROOM,                                 ROOT_PAGES + "Room/" + "RoomPanel"},
        { DEFINE_APP.PANEL_ID.ROOM_VISIT,                           ROOT_PAGES + "Room/" + "RoomPanel"},

        { DEFINE_APP.PANEL_ID.GACHA_TOP,                            ROOT_PAGES + "Gacha/" + "GachaTopPanel"},
        { DEFINE_APP.PANEL_ID.GACHA_ANIMATION,                      ROOT_PAGES + "Gacha/" + "GachaAnimationPanel"},

        { DEFINE_APP.PANEL_ID.SHOP_TOP,                             ROOT_PAGES + "Shop/" + "ShopTopPanel" },

        { DEFINE_APP.PANEL_ID.MENU_PROFILE_TOP,                     ROOT_PAGES + "Profile/" + "ProfileTopPanel" },
        { DEFINE_APP.PANEL_ID.MENU_PROFILE_OTHERS_TOP,              ROOT_PAGES + "Profile/" + "OthersProfileTopPanel" },
        { DEFINE_APP.PANEL_ID.MENU_ITEM_TOP,                        ROOT_PAGES + "Item/" + "ItemTopPanel" },
        { DEFINE_APP.PANEL_ID.MENU_FOLLOW_TOP,                      ROOT_PAGES + "Follow/" + "FollowTopPanel" },
        { DEFINE_APP.PANEL_ID.MENU_HELP_TOP,                        ROOT_PAGES + "Help/" + "HelpTopPanel" },
        { DEFINE_APP.PANEL_ID.MENU_HELP_SUB,                        ROOT_PAGES + "Help/" + "HelpSubPanel" },
        { DEFINE_APP.PANEL_ID.MENU_SUPPORT_TOP,                     ROOT_PAGES + "Support/" + "SupportTopPanel"},
        { DEFINE_APP.PANEL_ID.MENU_TAKEOVER_TOP,                    ROOT_PAGES + "TakeOver/" + "TakeOverTopPanel" },
        { DEFINE_APP.PANEL_ID.MENU_TAKEOVER_CREATE_ID,              ROOT_PAGES + "TakeOver/" + "TakeOverCreateIDPanel" },
        { DEFINE_APP.PANEL_ID.MENU_TAKEOVER_ID_CONFIRM,             ROOT_PAGES + "TakeOver/" + "TakeOverIDConfirmPanel" },
        { DEFINE_APP.PANEL_ID.MENU_TAKEOVER_CHANGE_ACCOUNT,         ROOT_PAGES + "TakeOver/" + "TakeOverChangeAccountPanel" },
        { DEFINE_APP.PANEL_ID.MENU_TAKEOVER_RESET_PASSWORD,         ROOT_PAGES + "TakeOver/" + "TakeOverResetPasswordPanel" },
        { DEFINE_APP.PANEL_ID.MENU_TWITTER_LINK_TOP,                ROOT_PAGES + "TwitterLink/" + "TwitterLinkTopPanel" },

        { DEFINE_APP.PANEL_ID.TRANSFER_TOP,                         ROOT_PAGES + "Transfer/" + "TransferTopPanel" },

        { DEFINE_APP.PANEL_ID.STORY_TOP,                            ROOT_PAGES + "Episode/" + "StoryPanel"},
        { DEFINE_APP.PANEL_ID.STORY_DEBUG_TOP,                      ROOT_PAGES + "Episode/" + "StoryDebugPanel"},

        //競技場
        { DEFINE_APP.PANEL_ID.COMPETITION_TOP,                      ROOT_PAGES + "Competition/" + "CompetitionTopPanel" },
        { DEFINE_APP.PANEL_ID.COMPETITION_DECK_EDIT,                ROOT_PAGES + "Competition/" + "CompetitionDeckEditPanel" },
        { DEFINE_APP.PANEL_ID.COMPETITION_DECK_CARD_SELECT,         ROOT_PAGES + "Competition/" + "CompetitionDeckCardSelectPanel" },
        { DEFINE_APP.PANEL_ID.COMPETITION_RECONFIRMATION,           ROOT_PAGES + "Competition/" + "CompetitionReconfirmationPanel" },
        { DEFINE_APP.PANEL_ID.COMPETITION_COCKTAIL_BATTLE,          ROOT_PAGES + "Competition/" + "CompetitionCocktailBattlePanel" },
        { DEFINE_APP.PANEL_ID.COMPETITION_RESULT,                   ROOT_PAGES + "Competition/" + "CompetitionResultPanel" },

        //カクテルロード
        { DEFINE_APP.PANEL_ID.CARD_COCKTAILROAD_TOP,                ROOT_PAGES + "CocktailRoad/" + "CocktailRoadTopPanelController" },

        { DEFINE_APP.PANEL_ID.OPTION_TOP,                           ROOT_PAGES + "Option/" + "OptionTopPanel" },

        // レセプション
        { DEFINE_APP.PANEL_ID.RECEPTION_COMMON_CUSTOMER_SELECT,     ROOT_PAGES + "Reception/" + "ReceptionCommonCustomerSelectPanel"},
        { DEFINE_APP.PANEL_ID.RECEPTION_SPECIAL_CUSTOMER,           ROOT_PAGES + "Reception/" + "ReceptionSpecialCustomerPanel"},

        { DEFINE_APP.PANEL_ID.RECEPTION_SUPPORT_SELECT,             ROOT_PAGES + "Reception/" + "ReceptionSupportSelectPanel"},
        { DEFINE_APP.PANEL_ID.RECEPTION_DECK_SELECT,                ROOT_PAGES + "Reception/" + "ReceptionDeckSelectPanel"},
        { DEFINE_APP.PANEL_ID.RECEPTION_TIMING_GAME,                ROOT_PAGES + "Reception/" + "ReceptionGameTopPanel"},
        { DEFINE_APP.PANEL_ID.RECEPTION_SCORE_RESULT,               ROOT_PAGES + "Reception/" + "ReceptionScoreResultPanel"},

        { DEFINE_APP.PANEL_ID.RECEPTION_RESULT_TOP,                 ROOT_PAGES + "Reception/" + "ReceptionResultTopPanel"},
        { DEFINE_APP.PANEL_ID.RECEPTION_RESULT_CHARA_TRUST,         ROOT_PAGES + "Reception/" + "ReceptionResultCharaTrustPanel"},

        { DEFINE_APP.PANEL_ID.MENU_TOP,                             ROOT_PAGES + "Menu/" + "MenuTopPanel" },
        { DEFINE_APP.PANEL_ID.MENU_CONFIG_TOP,                      ROOT_PAGES + "Config/" + "ConfigTopPanel" },

        //イベント
        { DEFINE_APP.PANEL_ID.EVENT_BASE,                           ROOT_PAGES + "Event/" + "EventBasePanel"},

        //デバッグ
        { DEFINE_APP.PANEL_ID.DEBUG,                                ROOT_PAGES + "DebugTopPanel"},
        { DEFINE_APP.PANEL_ID.DEBUG_TEMPLATE,                       ROOT_PAGES + "DebugTemplateTopPanel"},
        { DEFINE_APP.PANEL_ID.DEBUG_TWITTER_LINK,                   ROOT_PAGES + "Debug/" + "TwitterLinkDebugPanel" },
    };

    public static readonly System.Collections.Generic.IDictionary<DEFINE_APP.ACCESS.LOADER_TYPE, string> LOADER = new System.Collections.Generic.Dictionary<DEFINE_APP.ACCESS.LOADER_TYPE, string>()
    {
    };

    /// <summary>
    /// Resolves to "Prefabs/Loader/LoadingView". As with every const here, the value is copied into
    /// each caller at compile time, so another assembly that reads it keeps the old string until
    /// that assembly is rebuilt.
    /// </summary>
    public const string LOADER_BASE = ROOT_LOADER + "LoadingView";

    /// <summary>
    /// Groups paths for smaller parts, one nested class per feature folder under "Prefabs/Parts/",
    /// read as e.g. DEFINE_PREFAB.PARTS.CARD.RARITY_STAR. These classes hold only constants, static
    /// tables and one static method, with no instance members, so nothing here needs an instance.
    /// </summary>
    public class PARTS
    { 
        public class TAP
        {
            /// <summary>
            /// Resolves to "Prefabs/Parts/Tap/TapAnimation".
            /// </summary>
            public const string TAP_VIEW = ROOT_PARTS + "Tap/" + "TapAnimation";
        }

        /// <summary>
        /// Card and character parts under "Prefabs/Parts/Card/". Each value repeats the folder
        /// literal instead of sharing a private root, as AVATAR and ROOM do, so moving the folder
        /// means editing every line in this class.
        /// </summary>
        public class CARD
        {
            /// <summary>
            /// Resolves to "Prefabs/Parts/Card/CardListDataView"; the rest of the class follows the
            /// same root + folder + file pattern.
            /// </summary>
            public const string CARD_LIST_DATA_VIEW = ROOT_PARTS + "Card/" + "CardListDataView";
            public const string DECK_EDIT_CARD_DATA_VIEW = ROOT_PARTS + "Card/" + "DeckEditCardDataView";
            public const string DECK_CARD_DATA_VIEW = ROOT_PARTS + "Card/" + "DeckCardDataView";
            public const string DECK_EDIT_DATA_VIEW = ROOT_PARTS + "Card/" + "DeckEditDataView";
            public const string DECK_TAB_DATA_VIEW = ROOT_PARTS + "Card/" + "DeckTabDataView";
            public const string RARITY_STAR = ROOT_PARTS + "Card/" + "RarityStar";
            public const string GALLERY_CARD_BACK = ROOT_PARTS + "Card/" + "GalleryCardBack";
            public const string GALLERY_CARD_DATA_VIEW = ROOT_PARTS + "Card/" + "GalleryCardDataView";
            public const string CHARA_LIST_DATA_VIEW = ROOT_PARTS + "Card/" + "CharaListDataView";
            public const string CHARA_GALEERY_CARD_DATA_VIEW = ROOT_PARTS + "Card/" + "CharaGalleryCardDataView";
            public const string CHARA_GALEERY_CARD_BACK = ROOT_PARTS + "Card/" + "CharaGalleryCardBack";
            /// <summary>
            /// Unlike the DataView entries around them, this file name and the next end in
            /// Component, so the file suffix cannot be inferred from the constant name.
            /// </summary>
            public const string INTIMACY_ITEM = ROOT_PARTS + "Card/" + "IntimacyItemComponent";
            public const string CHARA_SHIFT = ROOT_PARTS + "Card/" + "CharaShiftComponent";
            public const string CHARA_COSTUME_DATA_VIEW = ROOT_PARTS + "Card/" + "CharaCostumeDataView";
        }

        /// <summary>
        /// Shared parts under "Prefabs/Parts/Common/". MODAL.COMMON is a different class that
        /// points into "Prefabs/Modal/Common/", so the inner name COMMON means different folders
        /// depending on which outer group qualifies it.
        /// </summary>
        public class COMMON
        {
            public const string CHARA_PANEL = ROOT_PARTS + "Common/" + "CharaPanelComponent";
            public const string GRANDPA_PANEL = ROOT_PARTS + "Common/" + "GrandpaPanelComponent";
            public const string TAB_SET_DATA_VIEW = ROOT_PARTS + "Common/" + "TabSetDataView";
            public const string TAB_DATA_VIEW = ROOT_PARTS + "Common/" + "TabDataView";
            /// <summary>
            /// The plain, costume and episode UnlockInfo views share a folder and a name prefix,
            /// but they are three separate files.
            /// </summary>
            public const string UNLOCK_INFO_DATA_VIEW = ROOT_PARTS + "Common/" + "UnlockInfoDataView";
            public const string UNLOCK_INFO_COSTUME_DATA_VIEW = ROOT_PARTS + "Common/" + "UnlockInfoCostumeDataView";
            public const string UNLOCK_INFO_EPISODE_DATA_VIEW = ROOT_PARTS + "Common/" + "UnlockInfoEpisodeDataView";
        }

        /// <summary>
        /// Folder "Prefabs/Parts/Competition/". DECK_DATA_VIEW here and RECEPTION.DECK_DATA_VIEW
        /// share a constant name but name different files, CompetitionDeckDataView and
        /// ReceptionDeckDataView, so always qualify it with the class.
        /// </summary>
        public class COMPETITION
        {
            public const string OPPONENT_DATA_VIEW = ROOT_PARTS + "Competition/" + "CompetitionOpponentDataView";
            public const string DECK_DATA_VIEW = ROOT_PARTS + "Competition/" + "CompetitionDeckDataView";
            public const string SKILL_CHECK_DATA_VIEW = ROOT_PARTS + "Competition/" + "CompetitionSkillCheckDataView";
        }

        /// <summary>
        /// CocktailRoad parts; most are ROOT_PARTS + "CocktailRoad/" + file name.
        /// </summary>
        public class COCKTAILROAD
        {
            public const string CARD_INFO_DATA_VIEW = ROOT_PARTS + "CocktailRoad/" + "CocktailRoadCardInfoDataView";
            public const string UI_DATA_VIEW = ROOT_PARTS + "CocktailRoad/" + "CocktailRoadUIDataView";
            public const string PANEL_DATA_VIEW = ROOT_PARTS + "CocktailRoad/" + "CocktailRoadPanelDataView";
            public const string ROAD_DATA_VIEW = ROOT_PARTS + "CocktailRoad/" + "CocktailRoadRoadDataView";
            public const string ITEM_DATA_VIEW = ROOT_PARTS + "CocktailRoad/" + "CocktailRoadItemDataView";
            /// <summary>
            /// One level deeper than its siblings: the leaf literal carries its own subfolder,
            /// giving "Prefabs/Parts/CocktailRoad/Particle/ParticlePanelRelease".
            /// </summary>
            public const string PARTICLE_PANEL_RELEASE = ROOT_PARTS + "CocktailRoad/" + "Particle/ParticlePanelRelease";
            public const string PANEL_RELEASE_RESULT_VIEW = ROOT_PARTS + "CocktailRoad/" + "CocktailRoadPanelReleaseResultView";
            public const string SHEET_COMPLETE = ROOT_PARTS + "CocktailRoad/" + "SheetComplete";
            /// <summary>
            /// The file is named just "Evolution"; the CARD_ prefix exists only in the constant
            /// name, so search by the constant and not by the file name.
            /// </summary>
            public const string CARD_EVOLUTION = ROOT_PARTS + "CocktailRoad/" + "Evolution";
        }

        public class SHOP
        {
            /// <summary>
            /// Resolves to "Prefabs/Parts/Shop/ShopPurchaseItemDataView"; the file ends in DataView
            /// although the constant ends in VIEW.
            /// </summary>
            public const string SHOP_PURCHASE_ITEM_VIEW = ROOT_PARTS + "Shop/" + "ShopPurchaseItemDataView";
        }

        /// <summary>
        /// Episode parts under "Prefabs/Parts/Episode/". ADV_MESSAGE_DATA_VIEW lives here, while
        /// the AdvActor parts are in PARTS.STORY's "Story/" folder.
        /// </summary>
        public class EPISODE
        {
            public const string EPISODE_CHAPTER_DATA_VIEW = ROOT_PARTS + "Episode/" + "EpisodeChapterDataView";
            public const string EPISODE_CHARA_DATA_VIEW = ROOT_PARTS + "Episode/" + "EpisodeCharaDataView";
            public const string EPISODE_EVENT_DATA_VIEW = ROOT_PARTS + "Episode/" + "EpisodeEventDataView";
            public const string EPISODE_STILL_DATA_VIEW = ROOT_PARTS + "Episode/" + "EpisodeStillDataView";
            public const string ADV_MESSAGE_DATA_VIEW = ROOT_PARTS + "Episode/" + "AdvMessageDataView";
        }

        /// <summary>
        /// Both files sit under "Prefabs/Parts/Story/", and their names start with AdvActor while
        /// the constants start with STORY_.
        /// </summary>
        public class STORY
        {
            public const string STORY_CHARA_DATA_VIEW   = ROOT_PARTS + "Story/" + "AdvActorCharaDataView";
            public const string STORY_CHARA_BALLOON     = ROOT_PARTS + "Story/" + "AdvActorCharaBalloon";
        }

        /// <summary>
        /// Each initializer here spans two lines, but the concatenation is still one compile-time
        /// constant. All five resolve under "Prefabs/Parts/StoryDebug/", e.g.
        /// "Prefabs/Parts/StoryDebug/DebugBGPanel".
        /// </summary>
        public class STORY_DEBUG
        {
            public const string STORY_DEBUG_PANEL_CHARA_ACTION            = 
                ROOT_PARTS + "StoryDebug/" + "DebugCharaActionPanel";
            public const string STORY_DEBUG_PANEL_CHARA                   = 
                ROOT_PARTS + "StoryDebug/" + "DebugCharaPanel";
            /// <summary>
            /// Names a list node file, "CharaInfoListNode", rather than a panel like its siblings.
            /// </summary>
            public const string STORY_DEBUG_CHARA_INFO_NODE               = 
                ROOT_PARTS + "StoryDebug/" + "CharaInfoListNode";
            public const string STORY_DEBUG_PANEL_BG               = 
                ROOT_PARTS + "StoryDebug/" + "DebugBGPanel";
            public const string STORY_DEBUG_PANEL_CHARA_FACE_AND_VOICE = 
                ROOT_PARTS + "StoryDebug/" + "DebugCharaFaceAndVoicePanel";
        }

        /// <summary>
        /// Training parts. All but MINIGAME_URL sit under "Prefabs/Parts/Training/".
        /// </summary>
        public class TRAINING
        {
            public const string MINIGAME_DATA_VIEW                          = ROOT_PARTS + "Training/" + "MiniGameDataView";
            public const string TRAINING_RANKING_DATA_VIEW                  = ROOT_PARTS + "Training/" + "TrainingRankingDataView";
            public const string TRAINING_SUPPORT_DATA_VIEW                  = ROOT_PARTS + "Training/" + "TrainingSupportDataView";
            public const string TRAINING_MINIGAME_DESCRIPTION_DATA_VIEW     = ROOT_PARTS + "Training/" + "TrainingMiniGameDescriptionDataView";
            /// <summary>
            /// Not built from ROOT_PARTS: the whole string is a literal that starts at "Images/",
            /// so it lies outside the Prefabs tree and changes only if this literal is edited.
            /// </summary>
            public const string MINIGAME_URL                                = "Images/Pages/Training/Top/MiniGames/training_minigame0";
            public const string TRAINING_GUERRILLA_SCHEDULE_DATA_VIEW       = ROOT_PARTS + "Training/" + "TrainingGuerrillaScheduleDataView";
        }

        public class LOGIN_BONUS
        {
            /// <summary>
            /// Resolves to "Prefabs/Parts/LoginBonus/LoginBonusItemDataView".
            /// </summary>
            public const string LOGIN_BONUS_ITEM_DATA_VIEW                  = ROOT_PARTS + "LoginBonus/" + "LoginBonusItemDataView";
        }

        /// <summary>
        /// A separate folder, "SubLoginBonus/", not a subfolder of "LoginBonus/", so the two item
        /// views are unrelated paths.
        /// </summary>
        public class SUB_LOGIN_BONUS
        {
            public const string SUB_LOGIN_BONUS_ITEM_DATA_VIEW              = ROOT_PARTS + "SubLoginBonus/" + "SubLoginBonusItemDataView";
        }

        /// <summary>
        /// Three mission parts in "Prefabs/Parts/Mission/". The received view and the notice view
        /// are files separate from the plain MissionDataView.
        /// </summary>
        public class MISSION
        {
            public const string MISSION_DATA_VIEW = ROOT_PARTS + "Mission/" + "MissionDataView";
            public const string MISSION_RECEIVED_DATA_VIEW = ROOT_PARTS + "Mission/" + "MissionReceivedDataView";
            public const string MISSION_NOTICE_VIEW = ROOT_PARTS + "Mission/" + "MissionNoticeDataView";
        }

        public class HELP
        {
            /// <summary>
            /// Resolves to "Prefabs/Parts/Help/HelpCategoryParent", a file separate from
            /// HelpCategoryDataView.
            /// </summary>
            public const string HELP_CATEGORY_PARENT = ROOT_PARTS + "Help/" + "HelpCategoryParent";
            public const string HELP_CATEGORY_DATA_VIEW = ROOT_PARTS + "Help/" + "HelpCategoryDataView";
            public const string HELP_DETAIL_DATA_VIEW = ROOT_PARTS + "Help/" + "HelpDetailDataView";

        }

        public class ITEM
        {
            /// <summary>
            /// The folder segment is written in capitals as "ITEM/", unlike the mixed-case folders
            /// elsewhere. A path that is matched by exact text needs the asset folder named exactly
            /// this way.
            /// </summary>
            public const string ITEM_MENU_DATA_VIEW = ROOT_PARTS + "ITEM/" + "ItemMenuDataView";
        }

        public class PRESENT_BOX
        {
            /// <summary>
            /// Resolves to "Prefabs/Parts/PresentBox/PresentDataView".
            /// </summary>
            public const string PRESNET_DATA_VIEW = ROOT_PARTS + "PresentBox/" + "PresentDataView";
        }

        /// <summary>
        /// Five info parts in "Prefabs/Parts/Info/". BANNER_DATA_VIEW and INFO_BANNER_DATA_VIEW are
        /// different files, BannerDataView and InfoBannerDataView.
        /// </summary>
        public class INFO
        {
            public const string BANNER_DATA_VIEW = ROOT_PARTS + "Info/" + "BannerDataView";
            public const string INFO_CATEGORY_DATA_VIEW = ROOT_PARTS + "Info/" + "InfoCategoryDataView";
            public const string INFO_BANNER_DATA_VIEW = ROOT_PARTS + "Info/" + "InfoBannerDataView";
            public const string INFO_DETAIL_DATA_VIEW = ROOT_PARTS + "Info/" + "InfoDetailDataView";
            public const string INFO_BANNER_TAB_DATA_VIEW = ROOT_PARTS + "Info/" + "InfoBannerTabDataView";
        }

        /// <summary>
        /// USER_SEARCH_DATA_VIEW sits here under "Follow/", while MODAL.MENU.USER_SEARCH_MODAL is
        /// under "Prefabs/Modal/Menu/".
        /// </summary>
        public class FOLLOW
        {
            public const string FOLLOW_DATA_VIEW = ROOT_PARTS + "Follow/" + "FollowDataView";
            public const string USER_SEARCH_DATA_VIEW = ROOT_PARTS + "Follow/" + "UserSearchDataView";
        }

        /// <summary>
        /// Gacha parts. GLASS and CUT_IN_ANIMATION add an "Animation/" segment, so GLASS resolves
        /// to "Prefabs/Parts/Gacha/Animation/GachaGlass".
        /// </summary>
        public class GACHA
        {
            public const string GACHA_BUTTON                     = ROOT_PARTS + "Gacha/" + "GachaButton";
            public const string GACHA_CONTENT                    = ROOT_PARTS + "Gacha/" + "GachaContent";
            public const string DETAIL_LIST_DATA_VIEW            = ROOT_PARTS + "Gacha/" + "GachaDetailListDataView";
            public const string GACHA_BONUS_LIST_DATA_VIEW       = ROOT_PARTS + "Gacha/" + "GachaBonusListDataView";
            public const string DROP_CARD_RARITY_PROBABILITY     = ROOT_PARTS + "Gacha/" + "DropCardRarityProbability";
            public const string DROP_CARD_DETAIL_CONTENT         = ROOT_PARTS + "Gacha/" + "DropCardDetailContent";
            public const string DROP_CARD_DETAIL_INFO_VIEW       = ROOT_PARTS + "Gacha/" + "DropCardDetailInfoView";
            public const string GLASS                            = ROOT_PARTS + "Gacha/" + "Animation/" + "GachaGlass";
            public const string CUT_IN_ANIMATION                 = ROOT_PARTS + "Gacha/" + "Animation/" + "GachaCutInAnimation";
        }

        /// <summary>
        /// Most entries sit directly in "Prefabs/Parts/Reception/". GAME_OPENING and
        /// GAME_CARD_DATA_VIEW add "Game/", the two cut-ins add "Skill/", and
        /// SPECIAL_CUSTOMER_APPEAR adds "SpecialCustomer/".
        /// </summary>
        public class RECEPTION
        {
            public const string COMMON_CUSTOMER_DATA_VIEW               = ROOT_PARTS + "Reception/" + "ReceptionCommonCustomerDataView";
            public const string CUSTOMER_DATA_VIEW                      = ROOT_PARTS + "Reception/" + "ReceptionCustomerDataView";
            public const string SUPPORT_DATA_VIEW                       = ROOT_PARTS + "Reception/" + "ReceptionSupportDataView";
            public const string DECK_DATA_VIEW                          = ROOT_PARTS + "Reception/" + "ReceptionDeckDataView";
            public const string GAME_OPENING                            = ROOT_PARTS + "Reception/" + "Game/" + "GameOpening";
            /// <summary>
            /// Resolves to "Prefabs/Parts/Reception/Skill/cutInLeaderSkill". This file name and the
            /// passive one start in lower case, so they must be written exactly that way wherever
            /// the text is compared.
            /// </summary>
            public const string CUTIN_LEADER_SKILL                      = ROOT_PARTS + "Reception/" + "Skill/" + "cutInLeaderSkill";
            public const string CUTIN_PASSIVE_SKILL                     = ROOT_PARTS + "Reception/" + "Skill/" + "cutInPassiveSkill";
            public const string GAME_CARD_DATA_VIEW                     = ROOT_PARTS + "Reception/" + "Game/" + "ReceptionCardDataView";
            public const string RECEPTION_RESULT_COMMON_CUSTOMER        = ROOT_PARTS + "Reception/" + "ReceptionResultCommonCustomer";
            public const string RECEPTION_RESULT_SUCCESS_SPECIAL_CUSTOMER= ROOT_PARTS + "Reception/" + "ReceptionResultSuccessSpecialCustomer";
            public const string RECEPTION_RESULT_CONTINUE_SPECIAL_CUSTOMER= ROOT_PARTS + "Reception/" + "ReceptionResultContinueSpecialCustomer";
            public const string RECEPTION_RESULT_ANIMATION_ITEM_VIEW    = ROOT_PARTS + "Reception/" + "ReceptionResultAnimationItemView";
            public const string RECEPTION_RESULT_CHARA_TRUST_ANIMATION_VIEW = ROOT_PARTS + "Reception/" + "ReceptionResultCharaTrustAnimationView";
            public const string SPECIAL_CUSTOMER_APPEAR                 = ROOT_PARTS + "Reception/" + "SpecialCustomer/" + "SpecialCustomerAnimation";
        }

        /// <summary>
        /// Support parts under "Prefabs/Parts/Support/". The button's file is named "SupportBtn".
        /// </summary>
        public class SUPPORT
        {
            public const string INQUIRY_INPUT_DATA_VIEW     = ROOT_PARTS + "Support/" + "InquiryInputDataView";
            public const string INQUIRY_CONFIRM_DATA_VIEW   = ROOT_PARTS + "Support/" + "InquiryConfirmDataView";
            public const string SUPPORT_BUTTON              = ROOT_PARTS + "Support/" + "SupportBtn";
        }

        public class PROFILE
        {
            /// <summary>
            /// Resolves to "Prefabs/Parts/Profile/ProfilePlateDataView".
            /// </summary>
            public const string PROFILE_PLATE_DATA_VIEW = ROOT_PARTS + "Profile/" + "ProfilePlateDataView";
        }

        public class EVENT
        {
            /// <summary>
            /// Resolves to "Prefabs/Parts/Event/RankingUserDataView"; the file name has no Event
            /// prefix, unlike the constant.
            /// </summary>
            public const string EVENT_RANKING_USER_DATA_VIEW = ROOT_PARTS + "Event/" + "RankingUserDataView";
        }

        /// <summary>
        /// These four debug parts have no feature folder: each is ROOT_PARTS plus a file name, e.g.
        /// "Prefabs/Parts/DebugTempButtonDataView".
        /// </summary>
        public class DEBUG
        {
            public const string DEBUG_MODAL_DATA_VIEW = ROOT_PARTS + "DebugTempModalDataView";
            public const string DEBUG_BUTTON_DATA_VIEW = ROOT_PARTS + "DebugTempButtonDataView";
            public const string DEBUG_SCROLL_DATA_VIEW = ROOT_PARTS + "DebugTempScrollDataView";
            public const string DEBUG_DROPDOWN_DATA_VIEW = ROOT_PARTS + "DebugTempDropDownDataView";
        }

        /// <summary>
        /// Avatar parts with two private roots of their own. Being private to AVATAR, those roots
        /// are not visible to PARTS.ROOM or to the MODAL.AVATAR class, which declares its own
        /// ROOT_AVATAR for "Prefabs/Modal/Avatar/".
        /// </summary>
        public class AVATAR
        {
            private const string ROOT_AVATAR = ROOT_PARTS + "Avatar/";
            /// <summary>
            /// Built from ROOT_PARTS directly, not from ROOT_AVATAR, so both roots need editing if
            /// the Avatar folder is renamed.
            /// </summary>
            private const string ROOT_AVATAR_REACTION = ROOT_PARTS + "Avatar/Reaction/";

            /// <summary>
            /// Resolves to "Prefabs/Parts/Avatar/AvatarModelRoot".
            /// </summary>
            public const string AVATAR_MODEL_ROOT = ROOT_AVATAR + "AvatarModelRoot";

            /// <summary>
            /// Reaction to path table, declared as a concrete Dictionary, unlike the IDictionary
            /// fields above. It is built when PARTS.AVATAR's statics are first used, separately
            /// from DEFINE_PREFAB's own tables. Values repeat: ROSE and FLOWER_ROSE both map to
            /// "Prefabs/Parts/Avatar/Reaction/AvatarReactionFlowerRose". Some files say more than
            /// their key does, e.g. GOKOU to AvatarReactionGokouHalo and SWEAT to
            /// AvatarReactionSweatLeft, so a path cannot be derived from the enum name. A reaction
            /// with no entry throws KeyNotFoundException through the indexer.
            /// </summary>
            public static readonly System.Collections.Generic.Dictionary<DEFINE_APP.AVATAR.REACTION, string> PREFAB_PATH_REACTION_HASH =
                new System.Collections.Generic.Dictionary<DEFINE_APP.AVATAR.REACTION, string>()
                {
                    { DEFINE_APP.AVATAR.REACTION.HEART_KISS, ROOT_AVATAR_REACTION + "AvatarReactionHeartKiss" },
                    { DEFINE_APP.AVATAR.REACTION.HEART_BIG, ROOT_AVATAR_REACTION + "AvatarReactionHeartBig" },
                    { DEFINE_APP.AVATAR.REACTION.NOTE_GOOD, ROOT_AVATAR_REACTION + "AvatarReactionNoteGood" },
                    { DEFINE_APP.AVATAR.REACTION.NOTE_BAD, ROOT_AVATAR_REACTION + "AvatarReactionNoteBad" },
                    { DEFINE_APP.AVATAR.REACTION.NOTE_CUTE, ROOT_AVATAR_REACTION + "AvatarReactionNoteCute" },
                    { DEFINE_APP.AVATAR.REACTION.NOTE_GOOD_SPECIAL, ROOT_AVATAR_REACTION + "AvatarReactionNoteGoodSpecial" },
                    { DEFINE_APP.AVATAR.REACTION.STAR, ROOT_AVATAR_REACTION + "AvatarReactionStar" },
                    { DEFINE_APP.AVATAR.REACTION.FLOWER, ROOT_AVATAR_REACTION + "AvatarReactionFlower" },
                    { DEFINE_APP.AVATAR.REACTION.ROSE, ROOT_AVATAR_REACTION + "AvatarReactionFlowerRose" },
                    { DEFINE_APP.AVATAR.REACTION.FLOWER_ROSE, ROOT_AVATAR_REACTION + "AvatarReactionFlowerRose" },
                    { DEFINE_APP.AVATAR.REACTION.ROSE_SPECIAL, ROOT_AVATAR_REACTION + "AvatarReactionFlowerRoseSpecial" },
                    { DEFINE_APP.AVATAR.REACTION.FLOWER_SALL, ROOT_AVATAR_REACTION + "AvatarReactionFlowerSmall" },
                    { DEFINE_APP.AVATAR.REACTION.SHINE, ROOT_AVATAR_REACTION + "AvatarReactionShine" },
                    { DEFINE_APP.AVATAR.REACTION.SHINE_CIRCLE, ROOT_AVATAR_REACTION + "AvatarReactionShineCircle" },
                    { DEFINE_APP.AVATAR.REACTION.SHINE_FAST, ROOT_AVATAR_REACTION + "AvatarReactionShineFast" },
                    { DEFINE_APP.AVATAR.REACTION.BOMB, ROOT_AVATAR_REACTION + "AvatarReactionBomb" },
                    { DEFINE_APP.AVATAR.REACTION.ICE, ROOT_AVATAR_REACTION + "AvatarReactionIce" },
                    { DEFINE_APP.AVATAR.REACTION.SLEEPY, ROOT_AVATAR_REACTION + "AvatarReactionSleepy" },
                    { DEFINE_APP.AVATAR.REACTION.SURPRISE, ROOT_AVATAR_REACTION + "AvatarReactionSurprise" },
                    { DEFINE_APP.AVATAR.REACTION.PACHI_PACHI, ROOT_AVATAR_REACTION + "AvatarReactionPachiPachi" },
                    { DEFINE_APP.AVATAR.REACTION.WAI_WAI, ROOT_AVATAR_REACTION + "AvatarReactionWaiWai" },
                    { DEFINE_APP.AVATAR.REACTION.CLEAN, ROOT_AVATAR_REACTION + "AvatarReactionClean" },
                    { DEFINE_APP.AVATAR.REACTION.GORIEKI, ROOT_AVATAR_REACTION + "AvatarReactionGorieki" },
                    { DEFINE_APP.AVATAR.REACTION.GOKOU, ROOT_AVATAR_REACTION + "AvatarReactionGokouHalo" },
                    { DEFINE_APP.AVATAR.REACTION.SWEAT, ROOT_AVATAR_REACTION + "AvatarReactionSweatLeft" },
                    { DEFINE_APP.AVATAR.REACTION.SAMPLE, ROOT_AVATAR_REACTION + "AvatarReactionSample" },
                };
        }

        /// <summary>
        /// Room parts. The eight private roots are each written from ROOT_PARTS rather than from
        /// ROOT_ROOM, so renaming the Room folder means editing all of them.
        /// </summary>
        public class ROOM
        {
            private const string ROOT_ROOM = ROOT_PARTS + "Room/";
            private const string ROOT_ROOM_SHOP = ROOT_PARTS + "Room/Shop/";
            private const string ROOT_ROOM_STORAGE = ROOT_PARTS + "Room/Storage/";
            private const string ROOT_ROOM_ORDER = ROOT_PARTS + "Room/Order/";
            private const string ROOT_ROOM_PRESET = ROOT_PARTS + "Room/Preset/";
            private const string ROOT_ROOM_SALES = ROOT_PARTS + "Room/Sales/";
            private const string ROOT_ROOM_RADIO = ROOT_PARTS + "Room/Radio/";
            private const string ROOT_ROOM_TUTORIAL = ROOT_PARTS + "Room/Tutorial/";

            /// <summary>
            /// Tutorial parts under "Prefabs/Parts/Room/Tutorial/", separate files from the
            /// non-tutorial PRESET_DATA_VIEW and JOB_OBJECT.
            /// </summary>
            public const string TUTORIAL_PRESET_DATA_VIEW = ROOT_ROOM_TUTORIAL + "RoomTutorialPresetDataView";
            public const string TUTORIAL_JOB_OBJECT = ROOT_ROOM_TUTORIAL + "RoomTutorialJobObject";

            /// <summary>
            /// The grid, plane, menu and coin-effect prefabs sit directly in "Prefabs/Parts/Room/".
            /// PLANE_LWALL and PLANE_RWALL are separate files, RoomPlaneLWall and RoomPlaneRWall.
            /// </summary>
            public const string GRID_FLOOR = ROOT_ROOM + "RoomGridFloor";
            public const string GRID_WALL = ROOT_ROOM + "RoomGridWall";
            public const string MENU = ROOT_ROOM + "RoomContentMenu";
            public const string MENU_BUTTON = ROOT_ROOM + "RoomContentMenuButton";
            public const string JOB_OBJECT = ROOT_ROOM + "RoomJobObject";
            /// <summary>
            /// Inside PARTS.ROOM the simple name AVATAR means this string,
            /// "Prefabs/Parts/Room/RoomContentAvatar". Code here that needs the sibling class must
            /// write PARTS.AVATAR.
            /// </summary>
            public const string AVATAR = ROOT_ROOM + "RoomContentAvatar";
            public const string PLANE_FLOOR = ROOT_ROOM + "RoomPlaneFloor";
            public const string PLANE_LWALL = ROOT_ROOM + "RoomPlaneLWall";
            public const string PLANE_RWALL = ROOT_ROOM + "RoomPlaneRWall";
            public const string GET_COIN_EFFECT = ROOT_ROOM + "GetCoinEffect";
            public const string GET_COIN_FLY_EFFECT = ROOT_ROOM + "GetCoinFlyEffect";

            /// <summary>
            /// Shop parts under "Prefabs/Parts/Room/Shop/".
            /// </summary>
            public const string SHOP_SELECT_DATA_VIEW = ROOT_ROOM_SHOP + "RoomShopSelectDataView";
            public const string SHOP_ITEM_DATA_VIEW = ROOT_ROOM_SHOP + "RoomShopItemDataView";

            /// <summary>
            /// Storage parts. The sale item and sale furniture views are two different files in
            /// "Prefabs/Parts/Room/Storage/".
            /// </summary>
            public const string STORAGE_ITEM_DATA_VIEW = ROOT_ROOM_STORAGE + "RoomStorageItemDataView";
            public const string STORAGE_SALE_ITEM_DATA_VIEW = ROOT_ROOM_STORAGE + "RoomStorageSaleItemDataView";
            public const string STORAGE_SALE_FURNITURE_DATA_VIEW = ROOT_ROOM_STORAGE + "RoomStorageSaleFurnitureDataView";

            /// <summary>
            /// Preset parts under "Prefabs/Parts/Room/Preset/".
            /// </summary>
            public const string PRESET_DATA_VIEW = ROOT_ROOM_PRESET + "RoomPresetDataView";
            public const string PRESET_LOADED_NOTE_UNIT = ROOT_ROOM_PRESET + "RoomPresetLoadedNoteUnit";

            /// <summary>
            /// Radio parts under "Prefabs/Parts/Room/Radio/".
            /// </summary>
            public const string RADIO_DATA_VIEW = ROOT_ROOM_RADIO + "RoomRadioDataView";
            public const string RADIO_CAHNGE_COLOR_UNIT = ROOT_ROOM_RADIO + "RoomRadioChangeColorUnit";
            public const string ROOM_RADIO_CHARA_DATA_VIEW = ROOT_ROOM_RADIO + "RoomRadioCharaDataView";

            /// <summary>
            /// The user profile view sits directly in the Room folder. SALES_MODAL_AVATAR is a part
            /// despite its name, under "Prefabs/Parts/Room/Sales/", and is distinct from
            /// MODAL.ROOM.SALES_MODAL.
            /// </summary>
            public const string USER_PROFILE_DATA_VIEW = ROOT_ROOM + "RoomUserProfileDataView";
            public const string SALES_MODAL_AVATAR = ROOT_ROOM_SALES + "RoomSalesModalAvatar";

            /// <summary>
            /// Base paths for the four furniture content types. These values are prefixes, not
            /// complete paths: GetFurniturePrefabPath appends an animation type to them. A content
            /// type with no entry here makes that method return an empty string.
            /// </summary>
            public static readonly System.Collections.Generic.Dictionary<DEFINE_APP.ROOM.CONTENT_TYPE, string> PREFAB_CONTENT_TYPE =
                new System.Collections.Generic.Dictionary<DEFINE_APP.ROOM.CONTENT_TYPE, string>()
                {
                    { DEFINE_APP.ROOM.CONTENT_TYPE.FURNITURE_FLOOR, ROOT_ROOM + "RoomFurnitureFloor" },
                    { DEFINE_APP.ROOM.CONTENT_TYPE.FURNITURE_WALL, ROOT_ROOM + "RoomFurnitureWall" },
                    { DEFINE_APP.ROOM.CONTENT_TYPE.FURNITURE_GROUP, ROOT_ROOM + "RoomFurnitureGroup" },
                    { DEFINE_APP.ROOM.CONTENT_TYPE.FURNITURE_BORDER, ROOT_ROOM + "RoomFurnitureBorder" },
                };

            /// <summary>
            /// Returns the furniture path for a content type, with animationType appended with no
            /// separator. Example: FURNITURE_WALL and "A" give
            /// "Prefabs/Parts/Room/RoomFurnitureWallA". If the type has no table entry, the result
            /// is string.Empty, not null and not an exception, so callers must check for an empty
            /// result before using it. A null or empty animationType adds nothing, because string
            /// concatenation treats null as empty, and yields the bare base path.
            /// </summary>
            public static string GetFurniturePrefabPath(DEFINE_APP.ROOM.CONTENT_TYPE contentType, string animationType)
            {
                // Starts empty so that a content type with no entry falls through to an empty
                // result.
                var path = string.Empty;

                // ContainsKey guards the indexer on the next line, which would throw
                // KeyNotFoundException for an absent key; as a result the key is looked up twice.
                if (PREFAB_CONTENT_TYPE.ContainsKey(contentType))
                {
                    // On an empty string, += has the same effect as assignment. animationType is
                    // not checked, so any text, including a slash, goes straight onto the file
                    // name.
                    path += PREFAB_CONTENT_TYPE[contentType] + animationType;
                }

                return path;
            }

            /// <summary>
            /// Despite the name, each value is a full path from ROOT_ROOM, not a bare name:
            /// LEVEL_UP gives "Prefabs/Parts/Room/RoomFurnitureLevelUpIndicator". Unlike
            /// PREFAB_CONTENT_TYPE, nothing in this class appends a suffix to these values.
            /// </summary>
            public static readonly System.Collections.Generic.Dictionary<DEFINE_APP.ROOM.INDICATOR, string> INDICATOR_NAME_HASH =
                new System.Collections.Generic.Dictionary<DEFINE_APP.ROOM.INDICATOR, string>()
                {
                    { DEFINE_APP.ROOM.INDICATOR.LEVEL_UP, ROOT_ROOM + "RoomFurnitureLevelUpIndicator" },
                    { DEFINE_APP.ROOM.INDICATOR.ITEM_DROP, ROOT_ROOM + "RoomFurnitureItemDropIndicator" },
                    { DEFINE_APP.ROOM.INDICATOR.NG_ICON, ROOT_ROOM + "RoomFurnitureNgIconIndicator" },
                    { DEFINE_APP.ROOM.INDICATOR.AVATAR_SERIF, ROOT_ROOM + "RoomAvatarSerifIndicator" },
                    { DEFINE_APP.ROOM.INDICATOR.BALLOON, ROOT_ROOM + "RoomBalloonIndicator" },
                    { DEFINE_APP.ROOM.INDICATOR.ITEM_COUNT_TEXT, ROOT_ROOM + "RoomItemCountTextIndicator" },
                    { DEFINE_APP.ROOM.INDICATOR.CONTENT_CURSOR, ROOT_ROOM + "RoomContentCursorIndicator" },
                };
        }
    }

    /// <summary>
    /// Modal dialog paths under "Prefabs/Modal/", one nested class per feature. Several class names
    /// repeat those under PARTS (COMMON, CARD, SHOP and others), so qualify each with MODAL or
    /// PARTS. MINIGAME has a third nested MODAL class with a different root.
    /// </summary>
    public class MODAL
    {
        public class COMMON
        {
            /// <summary>
            /// The private roots in the MODAL subclasses are visible only inside their own
            /// subclass, so two subclasses can declare roots with the same name without clashing.
            /// </summary>
            private const string ROOT_MODAL_COMMON = ROOT_MODAL + "Common/";
            /// <summary>
            /// MESSAGE_MODAL and ONE_BTN_MODAL hold the same path,
            /// "Prefabs/Modal/Common/OneBtnModal", and AGREE_MODAL and TWO_BTN_MODAL both hold
            /// "Prefabs/Modal/Common/TwoBtnModal". They are separate constants, so changing one
            /// leaves its twin pointing at the old file.
            /// </summary>
            public const string MESSAGE_MODAL = ROOT_MODAL_COMMON + "OneBtnModal";
            /// <summary>
            /// Resolves to "Prefabs/Modal/Common/MiniGamePauseModal". MINIGAME.MODAL.PAUSE names a
            /// file of the same name under "GMCommon/Prefabs/Modal/", which is a different path.
            /// </summary>
            public const string MINIGAME_PAUSE_MODAL = ROOT_MODAL_COMMON + "MiniGamePauseModal";
            public const string AGREE_MODAL = ROOT_MODAL_COMMON + "TwoBtnModal";
            public const string ONE_BTN_MODAL = ROOT_MODAL_COMMON + "OneBtnModal";
            public const string TWO_BTN_MODAL = ROOT_MODAL_COMMON + "TwoBtnModal";
            public const string DECK_SELECT_MODAL = ROOT_MODAL_COMMON + "DeckSelectModal";
            /// <summary>
            /// Separate check modals for minigame and reception-battle break data, both in
            /// "Prefabs/Modal/Common/".
            /// </summary>
            public const string MINIGAME_BREAK_DATA_CHECK_MODAL = ROOT_MODAL_COMMON + "MiniGameBreakDataCheckModal";
            public const string RECEPTION_BATTLE_BREAK_DATA_CHECK_MODAL = ROOT_MODAL_COMMON + "ReceptionBattleBreakDataCheckModal";
            public const string USER_RANK_UP_MODAL = ROOT_MODAL_COMMON + "UserRankUpModal";
            /// <summary>
            /// Resolves to "Prefabs/Modal/Common/UserCharaTrustRankUpModal"; the file name carries
            /// a User prefix that the constant does not.
            /// </summary>
            public const string CHARA_TRUST_RANK_UP_MODAL = ROOT_MODAL_COMMON + "UserCharaTrustRankUpModal";
            /// <summary>
            /// The one-reward and all-rewards results are two files, RewardReceivedOneModal and
            /// RewardReceivedAllModal.
            /// </summary>
            public const string REWARD_RECEVIED_ONE_MODAL = ROOT_MODAL_COMMON + "RewardReceivedOneModal";
            public const string REWARD_RECEVIED_ALL_MODAL = ROOT_MODAL_COMMON + "RewardReceivedAllModal";
            public const string UNLOCK_INFO_LOCK_MODAL = ROOT_MODAL_COMMON + "UnlockInfoLockModal";
            public const string CURATAIN_MODAL = ROOT_MODAL_COMMON + "CurtainModal";
        }

        /// <summary>
        /// INFO_TOP_MODAL and INFO_DETAIL_MODAL here point into "Prefabs/Modal/Home/". MODAL.INFO
        /// has constants with the same names pointing into "Prefabs/Modal/Info/", and the two pairs
        /// are different files.
        /// </summary>
        public class HOME
        {
            private const string ROOT_MODAL_HOME = ROOT_MODAL + "Home/";
            public const string INFO_TOP_MODAL = ROOT_MODAL_HOME + "InfoTopModal";
            public const string INFO_DETAIL_MODAL = ROOT_MODAL_HOME + "InfoDetailModal";
        }

        /// <summary>
        /// Episode modals under "Prefabs/Modal/Episode/". The detail and locked-detail modals are
        /// separate files.
        /// </summary>
        public class EPISODE
        {
            private const string ROOT_MODAL_EPISODE = ROOT_MODAL + "Episode/";
            public const string DETAIL_MODAL = ROOT_MODAL_EPISODE + "EpisodeDetailModal";
            public const string DETAIL_LOCK_MODAL = ROOT_MODAL_EPISODE + "EpisodeDetailLockModal";
            public const string OPEN_MODAL = ROOT_MODAL_EPISODE + "EpisodeOpenModal";
            public const string STILL_MODAL = ROOT_MODAL_EPISODE + "EpisodeStillModal";
        }

        public class STORY
        {
            /// <summary>
            /// Named the same as MODAL.EPISODE's private root but holds "Prefabs/Modal/Story/".
            /// Because each is private to its own class they never clash, and EPISODE_OPTION_MODAL
            /// resolves to "Prefabs/Modal/Story/StoryOptionModal".
            /// </summary>
            private const string ROOT_MODAL_EPISODE = ROOT_MODAL + "Story/";
            public const string EPISODE_OPTION_MODAL = ROOT_MODAL_EPISODE + "StoryOptionModal";
        }

        /// <summary>
        /// Shop modals under "Prefabs/Modal/Shop/", e.g. PURCHASE_MODAL resolves to
        /// "Prefabs/Modal/Shop/ShopPurchaseModal".
        /// </summary>
        public class SHOP
        {
            private const string ROOT_MODAL_SHOP = ROOT_MODAL + "Shop/";
            public const string CRYSTAL_PURCHASE_LIST = ROOT_MODAL_SHOP + "ShopCrystalPurchaseListModal";
            public const string PURCHASE_MODAL = ROOT_MODAL_SHOP + "ShopPurchaseModal";
            public const string SELECT_RECOVERY_TYPE_MODAL = ROOT_MODAL_SHOP + "SelectRecoveryTypeModal";
            public const string CONSUME_ITEM_COMMON_MODAL = ROOT_MODAL_SHOP + "ConsumeItemCommonModal";
            public const string COMPLETE_CONSUME_MODAL = ROOT_MODAL_SHOP + "CompleteConsumeModal";
        }

        /// <summary>
        /// Card modals under "Prefabs/Modal/Card/". The card and gallery sort-and-filter modals are
        /// separate files.
        /// </summary>
        public class CARD
        {
            private const string ROOT_MODAL_CARD = ROOT_MODAL + "Card/";
            public const string CARD_DETAIL_MODAL = ROOT_MODAL_CARD + "CardDetailModal";
            public const string CARD_LEVELUP_MODAL = ROOT_MODAL_CARD + "CardLevelUpModal";
            public const string CARD_LEVELUP_RESULT_MODAL = ROOT_MODAL_CARD + "CardLevelUpResultModal";
            public const string CARD_MAIN_SORT_AND_FILTER_MODAL = ROOT_MODAL_CARD + "CardMainSortAndFilterModal";
            public const string GALLERY_CARD_MAIN_SORT_AND_FILTER_MODAL = ROOT_MODAL_CARD + "GalleryCardMainSortAndFilterModal";
            /// <summary>
            /// Resolves to "Prefabs/Modal/Card/CharaPresentSelectModal"; the file name adds Select
            /// to what the constant says.
            /// </summary>
            public const string CHARA_PRESENT_MODAL = ROOT_MODAL_CARD + "CharaPresentSelectModal";
            public const string CHARA_PROFILE_MODAL = ROOT_MODAL_CARD + "CharaProfileModal";
            public const string DECK_CARD_CHANGE_CONFIRM_MODAL = ROOT_MODAL_CARD + "DeckCardChangeConfirmModal";
            public const string DECK_NAME_CHANGE_MODAL = ROOT_MODAL_CARD + "DeckNameChangeModal";
            public const string DECK_RECOMMEND_SET_MODAL = ROOT_MODAL_CARD + "DeckRecommendSetModal";
            public const string CHARA_COSTUME_SELECT_MODAL = ROOT_MODAL_CARD + "CharaCostumeSelectModal";
        }

        /// <summary>
        /// Without a private root, each entry repeats ROOT_MODAL + "Gacha/", so moving the folder
        /// means editing all three lines.
        /// </summary>
        public class GACHA
        {
            public const string GACHA_DETAIL =              ROOT_MODAL + "Gacha/" + "GachaDetailModal";
            public const string GACHA_BONUS =               ROOT_MODAL + "Gacha/" + "GachaBonusModal";
            public const string GACHA_PLAY_CHECK_MODAL =    ROOT_MODAL + "Gacha/" + "GachaPlayCheckModal";
        }

        /// <summary>
        /// SETTING_MODAL here resolves to "Prefabs/Modal/Competition/CompetitionSettingModal", a
        /// different file from TRAINING.SETTING_MODAL.
        /// </summary>
        public class COMPETITION
        {
            private const string ROOT_MODAL_COMPETITION = ROOT_MODAL + "Competition/";
            public const string SETTING_MODAL = ROOT_MODAL_COMPETITION + "CompetitionSettingModal";
            public const string SELECT_OPPONENT_MODAL = ROOT_MODAL_COMPETITION + "CompetitionSelectOpponentModal";
            public const string SKILL_CHECK_MODAL = ROOT_MODAL_COMPETITION + "CompetitionSkillCheckModal";
        }

        /// <summary>
        /// CocktailRoad modals under "Prefabs/Modal/CocktailRoad/", including a confirm modal of
        /// its own, OK_CANCEL_MODAL, instead of the common two-button one.
        /// </summary>
        public class COCKTAILROAD
        {
            private const string ROOT_MODAL_COCKTAILROAD = ROOT_MODAL + "CocktailRoad/";
            public const string PANELRELEASE_MODAL = ROOT_MODAL_COCKTAILROAD + "CocktailRoadPanelReleaseModal";
            public const string ITEM_CONFIRM_MODAL = ROOT_MODAL_COCKTAILROAD + "CocktailRoadItemConfirmModal";
            public const string OK_CANCEL_MODAL = ROOT_MODAL_COCKTAILROAD + "CocktailRoadOkCancelModal";
            public const string CRYSTAL_USE_MODAL = ROOT_MODAL_COCKTAILROAD + "CocktailRoadCrystalUseModal";
            public const string RELEASED_PANEL_DETAIL_MODAL = ROOT_MODAL_COCKTAILROAD + "CocktailRoadReleasedPanelDetailModal";
        }

        public class MENU
        {
            /// <summary>
            /// Despite its ROOT_ prefix this is a complete public modal path,
            /// "Prefabs/Modal/Menu/MenuModal", not a folder, so appending a file name to it would
            /// not produce a valid path.
            /// </summary>
            public const string ROOT_MODAL_MENU = ROOT_MODAL + "Menu/" + "MenuModal";
            public const string USER_SEARCH_MODAL = ROOT_MODAL + "Menu/" + "UserSearchModal";
        }

        public class Item
        {
            private const string ROOT_MODAL_ITEM = ROOT_MODAL + "Item/";
        }

        public class LOGIN_BONUS
        {
            /// <summary>
            /// Here the root is public and ends in a slash, so ROOT_LOGIN_BONUS is the folder
            /// "Prefabs/Modal/LoginBonus/" and not a prefab path.
            /// </summary>
            public const string ROOT_LOGIN_BONUS = ROOT_MODAL + "LoginBonus/";
            public const string LOGIN_BONUS_MODAL = ROOT_LOGIN_BONUS + "LoginBonusModal";
        }

        public class SUB_LOGIN_BONUS
        {
            /// <summary>
            /// Public folder root as in LOGIN_BONUS, "Prefabs/Modal/SubLoginBonus/", giving
            /// "Prefabs/Modal/SubLoginBonus/SubLoginBonusModal".
            /// </summary>
            public const string ROOT_SUB_LOGIN_BONUS = ROOT_MODAL + "SubLoginBonus/";
            public const string SUB_LOGIN_BONUS_MODAL = ROOT_SUB_LOGIN_BONUS + "SubLoginBonusModal";
        }

        public class TRAINING
        {
            private const string ROOT_MODAL_TRAINING = ROOT_MODAL + "Training/";
            /// <summary>
            /// STAMINA_SELECT_MODAL and SELECT_STAMINA_MODAL are different files,
            /// StaminaSelectModal and TrainingSelectStaminaModal, in the same folder.
            /// </summary>
            public const string STAMINA_SELECT_MODAL = ROOT_MODAL_TRAINING + "StaminaSelectModal";
            public const string SELECT_STAMINA_MODAL = ROOT_MODAL_TRAINING + "TrainingSelectStaminaModal";
            public const string SETTING_MODAL = ROOT_MODAL_TRAINING + "TrainingSettingModal";
            public const string REWARD_NOTICE_MODAL = ROOT_MODAL_TRAINING + "TrainingRewardNoticeModal";
            public const string RANKING_MODAL = ROOT_MODAL_TRAINING + "TrainingRankingModal";
            public const string SELECT_SUPPORT_MODAL = ROOT_MODAL_TRAINING + "TrainingSelectSupportModal";
            public const string SELECT_REFINE_MODAL = ROOT_MODAL_TRAINING + "TrainingSelectRefineModal";
            public const string SELECT_DECK_MODAL = ROOT_MODAL_TRAINING + "TrainingSelectDeckModal";
            public const string BONUS_SCHEDULE_MODAL = ROOT_MODAL_TRAINING + "TrainingBonusScheduleModal";
        }

        public class MISSION
        {
            /// <summary>
            /// A public folder root, "Prefabs/Modal/Mission/", which the four mission modal paths
            /// below are built on.
            /// </summary>
            public const string ROOT_MODAL_MISSION = ROOT_MODAL + "Mission/";
            public const string DETAIL_MODAL = ROOT_MODAL_MISSION + "MissionDetailModal";
            public const string RECEIVED_MODAL = ROOT_MODAL_MISSION + "MissionReceivedModal";
            public const string RECEIVED_ALL_MODAL = ROOT_MODAL_MISSION + "MissionReceivedAllModal";
            public const string MISSION_TOP_MODAL = ROOT_MODAL_MISSION + "MissionTopModal";
        }

        public class TWITTER
        {
            /// <summary>
            /// Resolves to "Prefabs/Modal/Twitter/TwitterPostingModal".
            /// </summary>
            public const string POSTING_MODAL = ROOT_MODAL + "Twitter/" + "TwitterPostingModal";
        }

        public class CONFIG
        {
            private const string ROOT_MODAL_CONFIG = ROOT_MODAL + "Config/";
            /// <summary>
            /// Resolves to "Prefabs/Modal/Config/ConfigModal".
            /// </summary>
            public const string CONFIG_MODAL = ROOT_MODAL_CONFIG + "ConfigModal";
        }

        public class PROTCOL
        {
            private const string ROOT_MODAL_PROTCOL = ROOT_MODAL + "Protcol/";
            /// <summary>
            /// Resolves to "Prefabs/Modal/Protcol/ProtocolModal".
            /// </summary>
            public const string PROTCOL_MODAL = ROOT_MODAL_PROTCOL + "ProtocolModal";
        }

        /// <summary>
        /// Debug modals under "Prefabs/Modal/Debug/". The five template sizes (extra large, large,
        /// medium, wide, small) are separate files.
        /// </summary>
        public class DEBUG
        {
            private const string ROOT_MODAL_DEBUG = ROOT_MODAL + "Debug/";
            public const string DEBUG_MODAL_TOP = ROOT_MODAL_DEBUG + "DebugTopModal";
            public const string DEBUG_GAIN_ITEM = ROOT_MODAL_DEBUG + "DebugGainItemModal";
            public const string DEBUG_MODAL_EXTRA = ROOT_MODAL_DEBUG + "DebugTemplateModalExtraLarge";
            public const string DEBUG_MODAL_LARGE = ROOT_MODAL_DEBUG + "DebugTemplateModalLarge";
            public const string DEBUG_MODAL_MEDIUM = ROOT_MODAL_DEBUG + "DebugTemplateModalMedium";
            public const string DEBUG_MODAL_WIDE = ROOT_MODAL_DEBUG + "DebugTemplateModalWide";
            public const string DEBUG_MODAL_SAMLL = ROOT_MODAL_DEBUG + "DebugTemplateModalSmall";
            public const string DEBUG_FONT = ROOT_MODAL_DEBUG + "FontModal";
            public const string DEBUG_TEXT_MARQUEE = ROOT_MODAL_DEBUG + "TextMarqueeModal";
            public const string DEBUG_MODAL_TIMING_GAME = ROOT_MODAL_DEBUG + "DebugTimingGameTestModal";
            public const string DEBUG_SUB_TUTORIAL = ROOT_MODAL_DEBUG + "DebugSubTutorialModal";
        }

        public class HELP
        {
            private const string ROOT_MODAL_HELP = ROOT_MODAL + "Help/";
            /// <summary>
            /// Resolves to "Prefabs/Modal/Help/HelpDetailModal".
            /// </summary>
            public const string HELP_MODAL_DETAIL = ROOT_MODAL_HELP + "HelpDetailModal";
        }

        /// <summary>
        /// Present box modals under "Prefabs/Modal/PresentBox/". The single receive result, the
        /// lump result and the lump confirm are three separate files.
        /// </summary>
        public class PRESENT_BOX
        {
            private const string ROOT_MODAL_PRESENT_BOX = ROOT_MODAL + "PresentBox/";
            public const string PRESNET_MODAL = ROOT_MODAL_PRESENT_BOX + "PresentModal";
            public const string RECIEVE_RESULT_MODAL = ROOT_MODAL_PRESENT_BOX + "ReceiveResultModal";
            public const string RECIEVE_LUMP_RESULT_MODAL = ROOT_MODAL_PRESENT_BOX + "ReceiveLumpResultModal";
            public const string RECIEVE_LUMP_CONFIRM_MODAL = ROOT_MODAL_PRESENT_BOX + "ReceiveLumpConfirmModal";
            public const string HISTORY_MODAL = ROOT_MODAL_PRESENT_BOX + "PresentHistoryModal";
        }

        public class INFO
        {
            /// <summary>
            /// Info root, "Prefabs/Modal/Info/", separate from the Home folder used by MODAL.HOME's
            /// modals of the same names.
            /// </summary>
            private const string ROOT_MODAL_INFO = ROOT_MODAL + "Info/";
            public const string INFO_TOP_MODAL = ROOT_MODAL_INFO + "InfoTopModal";
            public const string INFO_DETAIL_MODAL = ROOT_MODAL_INFO + "InfoDetailModal";
        }

        public class FOLLOW
        {
            private const string ROOT_MODAL_FOLLOW = ROOT_MODAL + "Follow/";
            /// <summary>
            /// Resolves to "Prefabs/Modal/Follow/UnFollowConfirmModal".
            /// </summary>
            public const string UNFOLLOW_CONFIRM_MODAL = ROOT_MODAL_FOLLOW + "UnFollowConfirmModal";
        }

        public class RECEPTION
        {
            private const string ROOT_MODAL_RECEPTION = ROOT_MODAL + "Reception/";
            public const string RECEPTION_LEVEL_SELECT_MODAL  = ROOT_MODAL_RECEPTION + "ReceptionLevelSelectModal";
            /// <summary>
            /// RECEPTION_SELECT_SUPPORT_MODAL and RECEPTION_SUPPORT_SELECT_MODAL are different
            /// files, ReceptionSelectSupportModal and ReceptionSupportSelectModal.
            /// </summary>
            public const string RECEPTION_SELECT_SUPPORT_MODAL = ROOT_MODAL_RECEPTION + "ReceptionSelectSupportModal";
            public const string RECEPTION_DECK_SELECT_MODAL = ROOT_MODAL_RECEPTION + "ReceptionDeckSelectModal";
            public const string RECEPTION_SELECT_STAMINA_MODAL = ROOT_MODAL_RECEPTION + "ReceptionSelectStaminaModal";
            /// <summary>
            /// Names a file ending in Panel under the Modal folder,
            /// "Prefabs/Modal/Reception/ReceptionScoreResultPanel", a different path from the
            /// PANELS entry RECEPTION_SCORE_RESULT under "Prefabs/Pages/Reception/".
            /// </summary>
            public const string RECEPTION_SCORE_RESULT_MODAL = ROOT_MODAL_RECEPTION + "ReceptionScoreResultPanel";
            /// <summary>
            /// Resolves to "Prefabs/Modal/Reception/ReceptionSpecialCustomerModal", distinct from
            /// the PANELS entry of the same id name under Pages.
            /// </summary>
            public const string RECEPTION_SPECIAL_CUSTOMER = ROOT_MODAL_RECEPTION + "ReceptionSpecialCustomerModal";
            public const string RECEPTION_COMMON_CUSTOMER_SELECT_MODAL = ROOT_MODAL_RECEPTION + "ReceptionCommonCustomerSelectModal";
            public const string RECEPTION_SUPPORT_SELECT_MODAL = ROOT_MODAL_RECEPTION + "ReceptionSupportSelectModal";
            public const string RECEPTION_EVENT_CUSTOMER_SELECT_MODAL = ROOT_MODAL_RECEPTION + "ReceptionEventCustomerSelectModal";
        }

        public class SUPPORT
        {
            /// <summary>
            /// A public root whose name says inquiry but whose folder is "Prefabs/Modal/Support/".
            /// </summary>
            public const string ROOT_MODAL_INQUIRY = ROOT_MODAL + "Support/";
            public const string INQUIRY_CONFIRM_MODAL = ROOT_MODAL_INQUIRY + "InquiryConfirmModal";
        }

        /// <summary>
        /// Profile modals under a public root, "Prefabs/Modal/Profile/". The tutorial user-name
        /// modal is a separate file from the regular one.
        /// </summary>
        public class PROFILE
        {
            public const string ROOT_MODAL_PROFILE = ROOT_MODAL + "Profile/";
            public const string PROFILE_USER_NAME_CHANGE_MODAL = ROOT_MODAL_PROFILE + "ProfileUserNameChangeModal";
            public const string TUTORIAL_PROFILE_USER_NAME_CHANGE_MODAL = ROOT_MODAL_PROFILE + "TutorialProfileUserNameChangeModal";
            public const string PROFILE_BAR_NAME_CHANGE_MODAL = ROOT_MODAL_PROFILE + "ProfileBarNameChangeModal";
            public const string PROFILE_BAR_PLATE_CHANGE_MODAL = ROOT_MODAL_PROFILE + "ProfileBarPlateChangeModal";
            public const string PROFILE_COMMENT_CHANGE_MODAL = ROOT_MODAL_PROFILE + "ProfileCommentChangeModal";
            public const string PROFILE_BIRTHDAY_MODAL = ROOT_MODAL_PROFILE + "ProfileBirthdayModal";
        }

        public class TAKE_OVER
        {
            /// <summary>
            /// Public folder root "Prefabs/Modal/TakeOver/" for the five take-over modals.
            /// </summary>
            public const string ROOT_MODAL_TAKE_OVER  = ROOT_MODAL + "TakeOver/";
            public const string TAKE_OVER_TOP_MODAL = ROOT_MODAL_TAKE_OVER + "TakeOverTopModal";
            public const string TAKE_OVER_CREATE_ID_MODAL = ROOT_MODAL_TAKE_OVER + "TakeOverCreateIDModal";
            public const string TAKE_OVER_OTHER_ACCOUNT_LOGIN_MODAL = ROOT_MODAL_TAKE_OVER + "TakeOverOtherAccountLoginModal";
            public const string TAKE_OVER_RESET_PASSWORD_MODAL = ROOT_MODAL_TAKE_OVER + "TakeOverResetPasswordModal";
            public const string TAKE_OVER_TWITTER_MODAL = ROOT_MODAL_TAKE_OVER + "TakeOverTwitterModal";
        }

        public class EVENT
        {
            public const string ROOT_MODAL_EVENT = ROOT_MODAL + "Event/";
            /// <summary>
            /// Resolves to "Prefabs/Modal/Event/EventRankingModal".
            /// </summary>
            public const string EVENT_RANKING_MODAL = ROOT_MODAL_EVENT + "EventRankingModal";
        }

        public class AVATAR
        { 
            /// <summary>
            /// Holds "Prefabs/Modal/Avatar/"; PARTS.AVATAR has its own private ROOT_AVATAR for
            /// "Prefabs/Parts/Avatar/", and neither can see the other.
            /// </summary>
            private const string ROOT_AVATAR = ROOT_MODAL + "Avatar/";
            public const string ANIMATION_MODAL = ROOT_AVATAR + "AvatarAnimationModal";
            public const string EMOTION_AND_REACTION_MODAL = ROOT_AVATAR + "AvatarEmotionAndReactionModal";
            public const string AVATAR_SELECT_MODAL = ROOT_AVATAR + "AvatarSelectModal";
        }

        /// <summary>
        /// Room modals. Each of the nine private roots is written from ROOT_MODAL rather than from
        /// ROOT_MODAL_ROOM, so renaming the Room folder means editing all of them.
        /// </summary>
        public class ROOM
        {
            private const string ROOT_MODAL_ROOM = ROOT_MODAL + "Room/";
            private const string ROOT_MODAL_ROOM_SHOP = ROOT_MODAL + "Room/Shop/";
            private const string ROOT_MODAL_ROOM_STORAGE = ROOT_MODAL + "Room/Storage/";
            private const string ROOT_MODAL_ROOM_VISIT = ROOT_MODAL + "Room/Visit/";
            private const string ROOT_MODAL_ROOM_ORDER = ROOT_MODAL + "Room/Order/";
            private const string ROOT_MODAL_ROOM_PRESET = ROOT_MODAL + "Room/Preset/";
            private const string ROOT_MODAL_ROOM_SALES = ROOT_MODAL + "Room/Sales/";
            private const string ROOT_MODAL_ROOM_RADIO = ROOT_MODAL + "Room/Radio/";
            private const string ROOT_MODAL_ROOM_TUTORIAL = ROOT_MODAL + "Room/Tutorial/";

            /// <summary>
            /// The debug modals sit directly in "Prefabs/Modal/Room/", not in a subfolder.
            /// </summary>
            public const string DEBUG_MODAL = ROOT_MODAL_ROOM + "RoomDebugModal";
            public const string DEBUG_DISPLAY_MODAL = ROOT_MODAL_ROOM + "RoomDebugDisplayModal";

            public const string AVATAR_ACTION_RATE_MODAL = ROOT_MODAL_ROOM + "RoomAvatarActionRateModal";

            public const string TUTORIAL_PRESET_SELECT_MODAL = ROOT_MODAL_ROOM_TUTORIAL + "RoomTutorialPresetSelectModal";
            public const string TUTORIAL_PRESET_CONFIRM_MODAL = ROOT_MODAL_ROOM_TUTORIAL + "RoomTutorialPresetConfirmModal";

            public const string ITEM_INFO_MODAL = ROOT_MODAL_ROOM + "RoomItemInfoModal";
            public const string JOB_OBJECT_GET_ITEM_MODAL = ROOT_MODAL_ROOM + "RoomJobObjectGetItemModal";
            /// <summary>
            /// Resolves to "Prefabs/Modal/Room/RoomFurnitureSkillModal"; the file name does not
            /// follow the constant name.
            /// </summary>
            public const string SKILL_LIST_MODAL = ROOT_MODAL_ROOM + "RoomFurnitureSkillModal";

            public const string EXTEND_MODAL = ROOT_MODAL_ROOM + "RoomExtendModal";

            /// <summary>
            /// Radio modals under "Prefabs/Modal/Room/Radio/".
            /// </summary>
            public const string RADIO_MODAL = ROOT_MODAL_ROOM_RADIO + "RoomRadioModal";
            public const string RADIO_CAHNGE_COLOR_MODAL = ROOT_MODAL_ROOM_RADIO + "RoomRadioChangeColorModal";
            public const string RADIO_CHARA_SELECT_MODAL = ROOT_MODAL_ROOM_RADIO + "RoomRadioCharaSelectModal";

            /// <summary>
            /// The only entry built on ROOT_MODAL_ROOM_VISIT, giving
            /// "Prefabs/Modal/Room/Visit/RoomVisitSelectModal".
            /// </summary>
            public const string VISIT_SELECT_MODAL = ROOT_MODAL_ROOM_VISIT + "RoomVisitSelectModal";

            /// <summary>
            /// Order modals: effect, result, history and failed are four files in
            /// "Prefabs/Modal/Room/Order/".
            /// </summary>
            public const string ORDER_EFFECT_MODAL = ROOT_MODAL_ROOM_ORDER + "RoomOrderEffectModal";
            public const string ORDER_RESULT_MODAL = ROOT_MODAL_ROOM_ORDER + "RoomOrderResultModal";
            public const string ORDER_HISTORY_MODAL = ROOT_MODAL_ROOM_ORDER + "RoomOrderHistoryModal";
            public const string ORDER_FAILED_MODAL = ROOT_MODAL_ROOM_ORDER + "RoomOrderFailedModal";

            /// <summary>
            /// Shop flow. Single and bulk purchases each have their own confirm and success files;
            /// full storage and shortage also sit in "Prefabs/Modal/Room/Shop/".
            /// </summary>
            public const string SHOP_SELECT_MODAL = ROOT_MODAL_ROOM_SHOP + "RoomShopSelectModal";
            public const string SHOP_ITEM_MODAL = ROOT_MODAL_ROOM_SHOP + "RoomShopItemModal";
            public const string SHOP_ITEM_PURCHASE_MODAL = ROOT_MODAL_ROOM_SHOP + "RoomShopPurchaseConfirmModal";
            public const string SHOP_ITEM_BULK_PURCHASE_MODAL = ROOT_MODAL_ROOM_SHOP + "RoomShopBulkPurchaseConfirmModal";
            public const string SHOP_ITEM_PURCHASE_SUCCESS_MODAL = ROOT_MODAL_ROOM_SHOP + "RoomShopPurchaseSuccessModal";
            public const string SHOP_ITEM_BULK_PURCHASE_SUCCESS_MODAL = ROOT_MODAL_ROOM_SHOP + "RoomShopBulkPurchaseSuccessModal";
            public const string SHOP_FULL_STORAGE_MODAL = ROOT_MODAL_ROOM_SHOP + "RoomFullStorageModal";
            public const string SHOP_SHORTAGE_MODAL = ROOT_MODAL_ROOM_SHOP + "RoomShortageModal";

            /// <summary>
            /// Storage modals; the furniture sale runs across three files, select, confirm and
            /// success.
            /// </summary>
            public const string STORAGE_ITEM_MODAL = ROOT_MODAL_ROOM_STORAGE + "RoomStorageItemModal";
            public const string STORAGE_SALE_FURNITURE_SELECT_MODAL = ROOT_MODAL_ROOM_STORAGE + "RoomStorageSaleFurnitureSelectModal";
            public const string STORAGE_SALE_FURNITURE_CONFIRM_MODAL = ROOT_MODAL_ROOM_STORAGE + "RoomStorageSaleFurnitureConfirmModal";
            public const string STORAGE_SALE_FURNITURE_SUCCESS_MODAL = ROOT_MODAL_ROOM_STORAGE + "RoomStorageSaleFurnitureSuccessModal";

            /// <summary>
            /// Preset modals under "Prefabs/Modal/Room/Preset/", with separate files for save,
            /// load, the saved and loaded notices, and name editing.
            /// </summary>
            public const string PRESET_MODAL = ROOT_MODAL_ROOM_PRESET + "RoomPresetModal";
            public const string PRESET_SELECT_MODAL = ROOT_MODAL_ROOM_PRESET + "RoomPresetSelectModal";
            public const string PRESET_SAVE_CONFIRM_MODAL = ROOT_MODAL_ROOM_PRESET + "RoomPresetSaveConfirmModal";
            public const string PRESET_SAVED_MODAL = ROOT_MODAL_ROOM_PRESET + "RoomPresetSavedModal";
            public const string PRESET_LOAD_CONFIRM_MODAL = ROOT_MODAL_ROOM_PRESET + "RoomPresetLoadConfirmModal";
            public const string PRESET_LOADED_MODAL = ROOT_MODAL_ROOM_PRESET + "RoomPresetloadedModal";
            public const string PRESET_LOADED_NOTE_MODAL = ROOT_MODAL_ROOM_PRESET + "RoomPresetLoadedNoteModal";
            public const string PRESET_NAME_EDIT_MODAL = ROOT_MODAL_ROOM_PRESET + "RoomPresetNameEditModal";

            /// <summary>
            /// Resolves to "Prefabs/Modal/Room/Sales/RoomSalesModal", a different file from
            /// PARTS.ROOM.SALES_MODAL_AVATAR.
            /// </summary>
            public const string SALES_MODAL = ROOT_MODAL_ROOM_SALES + "RoomSalesModal";
        }

        /// <summary>
        /// Four separate files that differ only by a numeric suffix, from "SampleDuplicateModal" to
        /// "SampleDuplicateModal4".
        /// </summary>
        public class SAMPLE
        {
            private const string ROOT_MODAL_SAMPLE = ROOT_MODAL + "Sample/";
            public const string SAMPLE_MODAL_DUPLICATE = ROOT_MODAL_SAMPLE + "SampleDuplicateModal";
            public const string SAMPLE_MODAL_DUPLICATE2 = ROOT_MODAL_SAMPLE + "SampleDuplicateModal2";
            public const string SAMPLE_MODAL_DUPLICATE3 = ROOT_MODAL_SAMPLE + "SampleDuplicateModal3";
            public const string SAMPLE_MODAL_DUPLICATE4 = ROOT_MODAL_SAMPLE + "SampleDuplicateModal4";
        }
    }

    /// <summary>
    /// Redeclares ROOT and ROOT_PAGES with the same literals as DEFINE_PREFAB. Inside this class
    /// the local ones hide the outer ones, so editing the outer roots does not change MAIN_PANEL,
    /// which stays "Prefabs/Pages/Debug/DebugTimingGame".
    /// </summary>
    public class DEBUG_TIMING_GAME
    {
        private const string ROOT = "Prefabs/";
        private const string ROOT_PAGES = "Prefabs/Pages/";
        public const string MAIN_PANEL = ROOT_PAGES + "Debug/" + "DebugTimingGame";
    }

    /// <summary>
    /// Follows the same redeclaration pattern as DEBUG_TIMING_GAME. MAIN_PANEL resolves to
    /// "Prefabs/Pages/Reception/ReceptionGameTopPanel" and does not follow edits to DEFINE_PREFAB's
    /// ROOT_PAGES.
    /// </summary>
    public class RECEPTION_TIMING_GAME
    {
        private const string ROOT = "Prefabs/";
        private const string ROOT_PAGES = "Prefabs/Pages/";
        public const string MAIN_PANEL = ROOT_PAGES + "Reception/" + "ReceptionGameTopPanel";
    }

    #region MiniGames

    /// <summary>
    /// Shared minigame assets in "GMCommon/Prefabs/", a tree separate from "Prefabs/". Its private
    /// roots and its own PANELS and MODAL hide the outer members of the same names throughout
    /// MINIGAME and its nested classes; from inside, the outer ones need the DEFINE_PREFAB
    /// qualifier.
    /// </summary>
    public class MINIGAME
    { 
        private const string ROOT = "GMCommon/Prefabs/";
        private const string ROOT_PAGES = "GMCommon/Prefabs/Pages/";
        private const string ROOT_PARTS = "GMCommon/Prefabs/Parts/";
        private const string ROOT_MODAL = "GMCommon/Prefabs/Modal/";

        /// <summary>
        /// Resolves to "GMCommon/Prefabs/Pages/MiniGameTitlePanel", because ROOT_PAGES here is
        /// MINIGAME's own root. The score and reward result panels follow the same pattern.
        /// </summary>
        public const string TITLE_PANEL = ROOT_PAGES + "MiniGameTitlePanel";
        public const string SCORE_RESULT_PANEL = ROOT_PAGES + "MiniGameScoreResultPanel";
        public const string REWARD_RESULT_PANEL = ROOT_PAGES + "MiniGameRewardResultPanel";

        /// <summary>
        /// Unlike the outer PANELS table, these values are written as full literal strings.
        /// RECEPTION_TIMING_GAME must stay equal to the outer PANELS entry and to
        /// RECEPTION_TIMING_GAME.MAIN_PANEL. The GM entries must stay equal to GM_ORDERMEMORY,
        /// GM_PZTOUCH and GM_FLAPPY's MAIN_PANEL. Renaming one copy does not update
        /// the others.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<DEFINE_APP.PANEL_ID, string> PANELS = new System.Collections.Generic.Dictionary<DEFINE_APP.PANEL_ID, string>()
        { 
            {DEFINE_APP.PANEL_ID.RECEPTION_TIMING_GAME,                     "Prefabs/Pages/Reception/ReceptionGameTopPanel"},
            {DEFINE_APP.PANEL_ID.MINIGAME_GM_ORDER_MEMORY_MAIN,             "GMOrderMemory/Prefabs/Pages/GMOrderMemoryMainPanel"},
            {DEFINE_APP.PANEL_ID.MINIGAME_GM_PZTOUCH_MAIN,                  "GMPzTouch/Prefabs/Pages/GMPzTouchMainPanel"},
            {DEFINE_APP.PANEL_ID.MINIGAME_GM_FLAPPY_MAIN,                   "GMFlappy/Prefabs/Pages/GMFlappyMainPanel"},
        };

        /// <summary>
        /// ROOT_MODAL inside this class is MINIGAME's, so PAUSE resolves to
        /// "GMCommon/Prefabs/Modal/MiniGamePauseModal".
        /// </summary>
        public class MODAL
        {
            public const string PAUSE                       = ROOT_MODAL + "MiniGamePauseModal";
            public const string FOLLOW_CONFIRMATION_MODAL   = ROOT_MODAL + "MiniGameFollowConfirmationModal";
            public const string CHALLENGE_MODAL             = ROOT_MODAL + "MiniGameChallengeModal";
            public const string CHALLENGE_DETAIL_MODAL      = ROOT_MODAL + "MiniGameChallengeDetailModal";
        }

        /// <summary>
        /// Parts placed directly under "GMCommon/Prefabs/Parts/" with no feature folder; the item,
        /// reward item and reward detail views are three files.
        /// </summary>
        public class PARTS
        { 
            public const string ITEM_DATA_VIEW = ROOT_PARTS + "MiniGameItemDataView";
            public const string REWARD_ITEM_DATA_VIEW = ROOT_PARTS + "MiniGameRewardItemDataView";
            public const string REWARD_DETAIL_ITEM_DATA_VIEW = ROOT_PARTS + "MiniGameRewardDetailItemDataView";
        }
    }

    /// <summary>
    /// Each GM_ class keeps one game's assets in a top-level tree of its own and exposes a single
    /// public MAIN_PANEL built from a private ROOT_PAGES that hides the outer one. Here MAIN_PANEL
    /// resolves to "GMFlappy/Prefabs/Pages/GMFlappyMainPanel".
    /// </summary>
    public class GM_FLAPPY
    { 
        private const string ROOT = "GMFlappy/Prefabs/";
        private const string ROOT_PAGES = "GMFlappy/Prefabs/Pages/";

        public const string MAIN_PANEL = ROOT_PAGES + "GMFlappyMainPanel";
    }

    /// <summary>
    /// MAIN_PANEL resolves to "GMLineTrace/Prefabs/Pages/GMLineTraceMainPanel". MINIGAME.PANELS has
    /// no entry with this path, so this constant is the only place in this class that names it.
    /// </summary>
    public class GM_LINETRACE
    { 
        private const string ROOT = "GMLineTrace/Prefabs/";
        private const string ROOT_PAGES = "GMLineTrace/Prefabs/Pages/";

        public const string MAIN_PANEL = ROOT_PAGES + "GMLineTraceMainPanel";
    }

    /// <summary>
    /// MAIN_PANEL resolves to "GMMatchPuzzle/Prefabs/Pages/GMMatchPuzzleMainPanel" and, like
    /// GM_LINETRACE, has no matching MINIGAME.PANELS entry.
    /// </summary>
    public class GM_MATCHPUZZLE
    { 
        private const string ROOT = "GMMatchPuzzle/Prefabs/";
        private const string ROOT_PAGES = "GMMatchPuzzle/Prefabs/Pages/";

        public const string MAIN_PANEL = ROOT_PAGES + "GMMatchPuzzleMainPanel";
    }

    /// <summary>
    /// MAIN_PANEL resolves to "GMOrderMemory/Prefabs/Pages/GMOrderMemoryMainPanel", the same text
    /// as the MINIGAME_GM_ORDER_MEMORY_MAIN value in MINIGAME.PANELS.
    /// </summary>
    public class GM_ORDERMEMORY
    {
        private const string ROOT = "GMOrderMemory/Prefabs/";
        private const string ROOT_PAGES = "GMOrderMemory/Prefabs/Pages/";

        public const string MAIN_PANEL = ROOT_PAGES + "GMOrderMemoryMainPanel";
    }

    /// <summary>
    /// MAIN_PANEL resolves to "GMPuzzleShoot/Prefabs/Pages/GMPuzzleShootMainPanel" and has no
    /// MINIGAME.PANELS entry.
    /// </summary>
    public class GM_PUZZLESHOOT
    {
        private const string ROOT = "GMPuzzleShoot/Prefabs/";
        private const string ROOT_PAGES = "GMPuzzleShoot/Prefabs/Pages/";

        public const string MAIN_PANEL = ROOT_PAGES + "GMPuzzleShootMainPanel";
    }

    /// <summary>
    /// MAIN_PANEL resolves to "GMPzTouch/Prefabs/Pages/GMPzTouchMainPanel", the same text as the
    /// MINIGAME_GM_PZTOUCH_MAIN value in MINIGAME.PANELS.
    /// </summary>
    public class GM_PZTOUCH
    {
        private const string ROOT = "GMPzTouch/Prefabs/";
        private const string ROOT_PAGES = "GMPzTouch/Prefabs/Pages/";

        public const string MAIN_PANEL = ROOT_PAGES + "GMPzTouchMainPanel";
    }

    /// <summary>
    /// MAIN_PANEL resolves to "GMSolitaire/Prefabs/Pages/GMSolitaireMainPanel" and has no
    /// MINIGAME.PANELS entry.
    /// </summary>
    public class GM_SOLITAIRE
    {
        private const string ROOT = "GMSolitaire/Prefabs/";
        private const string ROOT_PAGES = "GMSolitaire/Prefabs/Pages/";

        public const string MAIN_PANEL = ROOT_PAGES + "GMSolitaireMainPanel";
    }

    /// <summary>
    /// MAIN_PANEL resolves to "GMSort/Prefabs/Pages/GMSortMainPanel" and has no MINIGAME.PANELS
    /// entry.
    /// </summary>
    public class GM_SORT
    {
        private const string ROOT = "GMSort/Prefabs/";
        private const string ROOT_PAGES = "GMSort/Prefabs/Pages/";

        public const string MAIN_PANEL = ROOT_PAGES + "GMSortMainPanel";
    }

    /// <summary>
    /// MAIN_PANEL resolves to "GMZigZag/Prefabs/Pages/GMZigZagMainPanel" and has no MINIGAME.PANELS
    /// entry.
    /// </summary>
    public class GM_ZIGZAG
    {
        private const string ROOT = "GMZigZag/Prefabs/";
        private const string ROOT_PAGES = "GMZigZag/Prefabs/Pages/";

        public const string MAIN_PANEL = ROOT_PAGES + "GMZigZagMainPanel";
    }

    #endregion
}
