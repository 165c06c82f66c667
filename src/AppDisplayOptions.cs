/*
 * Turns page and panel ids into fresh display option objects that describe what a screen should
 * build. The AppData overloads hold the id-to-class tables. The string overloads first convert the
 * parameter string with UtilAppData.GetAppDataParameter and then reuse those tables, so both kinds
 * of call follow the same rules. NONE yields null, and an id with no case throws. PanelMakeSet
 * carries a panel id together with its AppData so the two can be passed around as one value.
 */
using System;

/// <summary>
/// 画面構成のオプション情報クラス群
/// </summary>
public static class AppDisplayOptions {

	/// <summary>
	/// 表示するパネルをもとに必要な情報を生成するクラスを取得
	/// </summary>
	/// <param name="pageId"></param>
	/// <param name="param"></param>
	/// <returns></returns>
	public static PageDisplayOption GetPageDisplayOption(DEFINE_APP.PAGE_ID pageId, AppData param = null){
		// Most option constructors receive param. TITLE, MOVIE_PLAY, PREPARE and GACHA are built
		// without it, so any data passed for those pages is dropped.
		switch(pageId){
			// NONE is the only page id that returns null instead of an object, so callers must
			// check for null before reading pageId or prefabPath.
			case DEFINE_APP.PAGE_ID.NONE:					return null; 
			case DEFINE_APP.PAGE_ID.TITLE:					return new TitlePageDisplayOption(); 
			case DEFINE_APP.PAGE_ID.MOVIE_PLAY:				return new MoviePlayPageDisplayOption(); 
			case DEFINE_APP.PAGE_ID.PREPARE:				return new PreparePageDisplayOption(); 
			case DEFINE_APP.PAGE_ID.HOME:					return new HomePageDisplayOption(param); 
			case DEFINE_APP.PAGE_ID.CARD:					return new CardPageDisplayOption(param); 
			case DEFINE_APP.PAGE_ID.ROOM:					return new RoomPageDisplayOption(param); 
			case DEFINE_APP.PAGE_ID.GACHA:					return new GachaPageDisplayOption(); 
			case DEFINE_APP.PAGE_ID.EPISODE:				return new StoryPageDisplayOption(param); 
			case DEFINE_APP.PAGE_ID.SHOP:					return new ShopPageDisplayOption(param);
			case DEFINE_APP.PAGE_ID.TRAINING:				return new CardPageDisplayOption(param);
			case DEFINE_APP.PAGE_ID.PROFILE:				return new ProfilePageDisplayOption(param);
			case DEFINE_APP.PAGE_ID.ITEM:					return new ItemPageDisplayOption(param);
			case DEFINE_APP.PAGE_ID.FOLLOW:					return new FollowPageDisplayOption(param);
			case DEFINE_APP.PAGE_ID.HELP:					return new HelpPageDisplayOption(param);
			case DEFINE_APP.PAGE_ID.SUPPORT:				return new SupportPageDisplayOption(param);
			case DEFINE_APP.PAGE_ID.TRANSFER:				return new TransferPageDisplayOption(param);
			case DEFINE_APP.PAGE_ID.EVENT_BASE:				return new EventBasePageDisplayOption(param);
			case DEFINE_APP.PAGE_ID.MENU:					return new MenuPageDisplayOption(param);
			case DEFINE_APP.PAGE_ID.CONFIG: 				return new ConfigPageDisplayOption(param);
			// Any PAGE_ID without a case ends here and throws an Exception whose message is the
			// enum name. A new page id therefore needs its own case before it can be displayed.
			default: 	throw new Exception(pageId.ToString()); 
		}
	}
	
	/// <summary>
	/// 表示するパネルをもとに必要な情報を生成するクラスを取得
	/// </summary>
	/// <param name="panelId"></param>
	/// <returns></returns>
						    
	public static PanelDisplayOption  GetPanelDisplayOption( DEFINE_APP.PANEL_ID panelId, AppData param=null){
		
		//NONEを含めるとオプションが空になるのでそれのみ処理を避ける
		if( panelId==DEFINE_APP.PANEL_ID.NONE ){
			// NONE is handled before the switch so that it returns null rather than reaching the
			// throwing default branch.
			return null;
		}
		
		//返しを作成
		switch(panelId){
			// Each call creates a new option instance, so two calls with the same id never share
			// an object. A null param is passed on unchanged to the constructor.
			case DEFINE_APP.PANEL_ID.HOME_TOP 			: 			return new HomeTopPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.CARD_TOP 			: 			return new CardTopPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.CHARA_LIST			: 			return new CharaListPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.CHARA_DETAIL 		: 			return new CharaDetailPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.CHARA_VOICE		: 			return new CharaVoicePanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.CHARA_MOTION		: 			return new CharaMotionPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.CHARA_GALLERY		: 			return new CharaGalleryPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.CHARA_COSTUME		: 			return new CharaCostumePanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.CHARA_TRUST_DETAIL	: 			return new CharaTrustDetailPanelDisplayOption(param);
			// CHARA_SHIFT_TOP here and GACHA_TOP below take no data, so param is ignored for those
			// two panels.
			case DEFINE_APP.PANEL_ID.CHARA_SHIFT_TOP		: 			return new CharaShiftTopPanelDisplayOption();
			case DEFINE_APP.PANEL_ID.DECK_LIST 			: 			return new DeckListPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.CARD_LIST 			: 			return new CardListPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.CARD_DETAIL 		: 			return new CardDetailPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.CARD_GALLERY 		: 			return new CardGalleryPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.CARD_GALLERY_DETAIL:			return new CardGalleryDetailPanelDisplayOption(param);		
			case DEFINE_APP.PANEL_ID.CHARA_PROFILE		: 			return new CharaProfilePanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.GACHA_TOP 			: 			return new GachaTopPanelDisplayOption();
			case DEFINE_APP.PANEL_ID.EPISODE_TOP 		: 			return new StoryTopPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.EPISODE_CHARACTER 	: 			return new EpisodeCharacterPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.STORY_TOP 			: 			return new AdventurePanelDisplayOption(param);	
			case DEFINE_APP.PANEL_ID.SHOP_TOP			: 			return new ShopTopPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.RECEPTION_TIMING_GAME:			return new ReceptionTimingGameMainPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.RECEPTION_SCORE_RESULT:			return new ReceptionScoreResultPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.RECEPTION_DECK_SELECT:			return new ReceptionDeckSelectPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.EVENT_BASE 		:			return new EventBasePanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MINIGAME_SCORE_RESULT :		return new MiniGameScoreResultPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MINIGAME_REWARD_RESULT : 		return new MiniGameScoreResultPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MINIGAME_GM_PZTOUCH_MAIN : 	return new GMPzTouchMainPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MINIGAME_GM_MATCHPUZZLE_MAIN : return new GMMatchPuzzleMainPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MINIGAME_GM_FLAPPY_MAIN : return new GMFlappyMainPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MINIGAME_GM_SOLITAIRE_MAIN : return new GMSolitaireMainPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MINIGAME_GM_ZIGZAG_MAIN : return new GMZigZagMainPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MINIGAME_GM_PUZZLESHOOTING_MAIN : return new GMPuzzleShootMainPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MINIGAME_GM_ORDER_MEMORY_MAIN : return new GMOrderMemoryMainPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MINIGAME_GM_SORT_MAIN : return new GMSortMainPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MINIGAME_GM_RUNNER_MAIN : return new GMRunnerMainPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MENU_TOP			: 			return new MenuTopPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MENU_CONFIG_TOP	: 			return new ConfigTopPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MENU_PROFILE_TOP	: 			return new ProfileTopPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.MENU_TAKEOVER_TOP	: 			return new TakeOverTopPanelDisplayOption(param);
			case DEFINE_APP.PANEL_ID.EPISODE_LIST		:			return new StoryMainEpisodeListPanelDisplayOption (param);
			// A panel id without a case throws with the enum name as the message, so every
			// PANEL_ID that can be opened must be listed above.
			default: throw new Exception(panelId.ToString()); 
		}
	}



	
	/// <summary>
	/// 表示するパネルをもとに必要な情報を生成するクラスを取得
	/// </summary>
	/// <param name="panelId"></param>
	/// <returns></returns>
	public static PanelDisplayOption GetPanelDisplayOption(DEFINE_APP.PANEL_ID panelId, string param = null){
		// The string is converted to AppData by UtilAppData.GetAppDataParameter, passing "&" and
		// an empty string. The AppData overload then picks the class, so the NONE and throw
		// behaviour is the same as for direct calls.
		return GetPanelDisplayOption(panelId, UtilAppData.GetAppDataParameter(param, "&", string.Empty));
	}
	
	/// <summary>
	/// 表示するパネルをもとに必要な情報を生成するクラスを取得
	/// </summary>
	/// <param name="pageId"></param>
	/// <returns></returns>
	public static PageDisplayOption GetPageDisplayOption(DEFINE_APP.PAGE_ID pageId, string param = null){
		// Same conversion as the panel overload, after which the AppData page table above chooses
		// the option class.
		return GetPageDisplayOption(pageId, UtilAppData.GetAppDataParameter(param, "&", string.Empty));
	}


	/// <summary>
	/// As a struct, a PanelMakeSet is copied on assignment. Only the AppData reference is copied,
	/// though, so copies still point to the same data object.
	/// </summary>
	public struct PanelMakeSet{
		public DEFINE_APP.PANEL_ID	panelId;
		public AppData				appData;
		
		/// <summary>
		/// セットの作成
		/// </summary>
		/// <param name="panelId"></param>
		/// <param name="appData"></param>
		public PanelMakeSet(DEFINE_APP.PANEL_ID panelId, AppData appData){
			this.panelId = 			panelId;
			this.appData = 			appData;
		}

	}

}
