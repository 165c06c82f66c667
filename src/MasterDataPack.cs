/*
 * Serves game master data as lazily built, in-memory tables, one process-wide instance at a time.
 * Nearly every getter hands a table name, one or two key columns and its own backing field by ref
 * to the inherited LoadData or LoadDataList, and from then on the getter returns whatever that
 * field holds. Some tables are read several times into different shapes: flat by id, nested by two
 * keys, or grouped into lists. Other views are derived from those tables and cached in their own
 * fields. Related tables sit in the nested MiniGame and Room objects, which borrow the parent's
 * loader and keep their own caches. Reset, ResetMiniGame and ResetRoom drop a whole object, so its
 * next use starts with empty fields and reloads on demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// マスタデータを扱う
/// </summary>
public class MasterDataPack : DataPack
{
	/// <summary>
	/// The constructor is private, so the only way to get an instance is through the instance
	/// property.
	/// </summary>
	private MasterDataPack() {}
	
	/// <summary>
	/// Returns the shared MasterSqlite.instance on every read rather than keeping a reference of
	/// its own.
	/// </summary>
	public MasterSqlite db
	{
		get { return MasterSqlite.instance; }
	}
	
	/// <summary>
	/// Holds the single instance; it is created on the first read of instance and kept until Reset
	/// clears it.
	/// </summary>
	private static MasterDataPack _instance;
	public static MasterDataPack instance
	{
		get
		{
			if (_instance != null)
			{
				return _instance;
			}
			_instance = new MasterDataPack();
			return _instance;
		}
	}
	
	/// <summary>
	/// Drops the instance, and with it every cached table and derived view. The next read of
	/// instance builds a fresh object whose tables reload when first touched. Callers that still
	/// hold the old object or its dictionaries keep seeing the old data.
	/// </summary>
	public static void Reset()
	{
		_instance = null;
	}
	
	/// <summary>
	/// テーブル管理テーブルデータリスト
	/// </summary>
	private IDictionary<string, AdminTableManagement> _tableManagement;
	public IDictionary<string, AdminTableManagement> tableManagement
	{
		// The pattern used throughout: the backing field goes in by ref with the table and key
		// column, so the loader can fill it and later reads return what is stored there. Here the
		// keys are table_name strings.
		get { return LoadData<AdminTableManagement, string>("admin_table_management", ref _tableManagement, "table_name"); }
	}
	
	//演出関係
	private IDictionary<int, MstFrontTransitionData>	_frontTransition;
	public IDictionary<int, MstFrontTransitionData> frontTransition {
		get { return LoadData<MstFrontTransitionData, int>("m_front_transition", ref _frontTransition, "transition_id"); }
	}
	
	private IDictionary<int, IDictionary<int, MstCardData>>	_charaCard;
	public IDictionary<int, IDictionary<int, MstCardData>> charaCard
	{
		// With two key columns the result nests: the outer key is chara_id and the inner key is
		// card_id. The same m_card rows are also loaded flat by card_id in card, further down.
		get { return LoadData<MstCardData, int, int>("m_card", ref _charaCard, "chara_id", "card_id"); }
	}
	private IDictionary<int, MstHelpData>	_help;
	public IDictionary<int, MstHelpData> help
	{
		get { return LoadData<MstHelpData, int>("m_help", ref _help, "help_id"); }
	}

	
	// ヘルプのデータリスト
	private IDictionary<int, IList<MstHelpData>>	_helpDataList;
	public IDictionary<int, IList<MstHelpData>> helpDataList {
		// The same m_help rows that help keys by help_id are grouped here into lists by
		// category_id. Each of the two views has its own cache field.
		get { return LoadDataList<MstHelpData, int>("m_help", ref _helpDataList, "category_id"); }
	}

	private IDictionary<int, MstHelpCategoryData>	_helpCategory;
	public IDictionary<int, MstHelpCategoryData> helpCategory
	{
		get { return LoadData<MstHelpCategoryData, int>("m_help_category", ref _helpCategory, "category_id"); }
	}

	public List<MstHelpCategoryData> helpCategoryList
	{
		get {
			// Builds a new list on every read; nothing is cached here. The comparator b - a sorts
			// by desOrder from highest to lowest, so values 5, 1, 3 come out as 5, 3, 1.
			List<MstHelpCategoryData> list = UtilSystem.CastCollectionToList<MstHelpCategoryData>(helpCategory.Values);
			list.Sort((MstHelpCategoryData a ,MstHelpCategoryData b) => {
				return b.desOrder -a.desOrder;
			});
			return list;
		}
	}
	
	/** レア度 */
	private IDictionary<int, MstRarityData> _rare;
	public IDictionary<int, MstRarityData> rare
	{
		get { return LoadData<MstRarityData, int>("m_card_rarity", ref _rare, "rarity_id"); }
	}
	/** アイテム */
	private IDictionary<int, MstItemConsumeData> _item;
	public IDictionary<int, MstItemConsumeData> item
	{
		get { return LoadData<MstItemConsumeData, int>("m_item_consume", ref _item, "item_consume_id"); }
	}

	private IDictionary<int, IDictionary<int, MstItemConsumeData>> _itemCategory;
	public IDictionary<int, IDictionary<int, MstItemConsumeData>> itemCategory
	{
		// A second view of the m_item_consume rows that item holds flat. Here they are nested by
		// item_category first and item_consume_id inside it.
		get { return LoadData<MstItemConsumeData, int, int>("m_item_consume", ref _itemCategory,"item_category", "item_consume_id"); }
	}

	/** 属性 */
	private IDictionary<int, MstAttributeData> _attribute;
	public IDictionary<int, MstAttributeData> attribute
	{
		// No key column is passed, so the row key comes from whatever this LoadData overload uses
		// by default.
		get { return LoadData<MstAttributeData, int>("m_attribute", ref _attribute); }
	}

	/** グロースパネル */
	private IDictionary<int, MstGrowPanel> _growPanel;
	public IDictionary<int, MstGrowPanel> growPanel
	{
		get { return LoadData<MstGrowPanel, int>("m_grow_panel", ref _growPanel, "grow_panel_id"); }
	}
	
	/** シート */
	private IDictionary<int, MstSheet> _sheet;
	public IDictionary<int, MstSheet> sheet {
		get { return LoadData<MstSheet, int>("m_sheet", ref _sheet,"sheet_id"); }
	}

	/** カクテルロードパネル */
	private IDictionary<int, MstCocktailRoadPanelData> _cocktailRoadPanel;
	public IDictionary<int, MstCocktailRoadPanelData> cocktailRoadPanel
	{
		get { return LoadData<MstCocktailRoadPanelData, int>("m_panel", ref _cocktailRoadPanel,"panel_id"); }
	}

	private IDictionary<int, IList<MstCocktailRoadPanelData>>	_cocktailRoadPanelList;

	/** カクテルロードパネル効果 */
	private IDictionary<int, MstCocktailRoadPanelEffectData> _cocktailRoadPanelEffect;
	public IDictionary<int, MstCocktailRoadPanelEffectData> cocktailRoadPanelEffect
	{
		get { return LoadData<MstCocktailRoadPanelEffectData, int>("m_panel_effect", ref _cocktailRoadPanelEffect, "panel_effect_id"); }
	}
	
	/** カクテルロードパネル解放条件 */
	private IDictionary<int, MstCocktailRoadPanelConditionData> _cocktailRoadPanelCondition;
	public IDictionary<int, MstCocktailRoadPanelConditionData> cocktailRoadPanelCondition
	{
		get { return LoadData<MstCocktailRoadPanelConditionData, int>("m_panel_condition", ref _cocktailRoadPanelCondition, "panel_condition_id"); }
	}
	
	private IDictionary<int, IDictionary<int, MstCharaFaceData>>	_charaFace;
	public IDictionary<int, IDictionary<int, MstCharaFaceData>> charaFace
	{
		// Nested by chara_actor_id, then face_type.
		get { return LoadData<MstCharaFaceData, int, int>("m_story_face", ref _charaFace, "chara_actor_id", "face_type"); }
	}
	
	/// <summary>
	/// Fallback chain, traced for actor 5 and face 2. Actor 5's face 2 is returned if it exists.
	/// Otherwise actor 5's face 0 is returned, if it exists. Otherwise actor 1's face 2, and last
	/// of all actor 1's face 0. When faceType is already 0 and actor 5 lacks it, lookup goes
	/// straight to actor 1.
	/// </summary>
	public MstCharaFaceData GetCharaFaceData(int charaActorId ,int faceType = 0)
	{
		if(charaFace.ContainsKey(charaActorId))
		{
			if(charaFace[charaActorId].ContainsKey(faceType))
				return charaFace[charaActorId][faceType];
			else if(faceType != 0)
				if(charaFace[charaActorId].ContainsKey(0))
					return charaFace[charaActorId][0];
		}
		// Actor 1 is the final fallback. Actor 1 must therefore exist with at least face 0,
		// because these indexers are not guarded by ContainsKey.
		if(charaFace[1].ContainsKey(faceType))
			return charaFace[1][faceType];
		return charaFace[1][0];
	}
	
	/// <summary>
	/// Picks the episode table by episode type. Any type not listed in the switch is looked up in
	/// the main episode table. The id is used as an indexer key without a ContainsKey check.
	/// </summary>
	public IMstStoryData GetStoryData(DEFINE_APP.EPISODE.TYPE episodeType, int episodeId)
	{
		switch(episodeType)
		{
			case DEFINE_APP.EPISODE.TYPE.MAIN:
				return storyMainEpisode[episodeId];
			case DEFINE_APP.EPISODE.TYPE.CHARACTER:
				return storyCharaEpisode[episodeId];
			case DEFINE_APP.EPISODE.TYPE.EVENT:
				return storyEventEpisode[episodeId];
		}
		return storyMainEpisode[episodeId];
	}
	
	private IDictionary<int, MstStoryMainPartData> _storyMainPart;
	public IDictionary<int, MstStoryMainPartData> storyMainPart
	{
		get { return LoadData<MstStoryMainPartData, int>("m_story_main_part", ref _storyMainPart, "part_id"); }
	}
	
	private IDictionary<int, MstStoryMainChapterData> _storyMainChapter;
	public IDictionary<int, MstStoryMainChapterData> storyMainChapter
	{
		get { return LoadData<MstStoryMainChapterData, int>("m_story_main_chapter", ref _storyMainChapter, "chapter_id"); }
	}
	
	private IDictionary<int, MstStoryMainEpisodeData> _storyMainEpisode;
	public IDictionary<int, MstStoryMainEpisodeData> storyMainEpisode
	{
		get { return LoadData<MstStoryMainEpisodeData, int>("m_story_main_episode", ref _storyMainEpisode, "main_episode_id"); }
	}
	
	private IDictionary<int, MstStoryCharaEpisodeData> _storyCharaEpisode;
	public IDictionary<int, MstStoryCharaEpisodeData> storyCharaEpisode
	{
		get { return LoadData<MstStoryCharaEpisodeData, int>("m_story_chara_episode", ref _storyCharaEpisode, "chara_episode_id"); }
	}
	
	private IDictionary<int, MstStoryEventEpisodeData> _storyEventEpisode;
	public IDictionary<int, MstStoryEventEpisodeData> storyEventEpisode
	{
		get { return LoadData<MstStoryEventEpisodeData, int>("m_story_event_episode", ref _storyEventEpisode, "event_episode_id"); }
	}
	
	private IDictionary<int, MstStoryPhotoData> _storyPhoto;
	public IDictionary<int, MstStoryPhotoData> storyPhoto
	{
		get { return LoadData<MstStoryPhotoData, int>("m_photo", ref _storyPhoto, "photo_id"); }
	}
	
	private IDictionary<int, MstUnlockData> _unlock;
	public IDictionary<int, MstUnlockData> unlock
	{
		get { return LoadData<MstUnlockData, int>("m_unlock", ref _unlock, "unlock_id"); }
	}
	
	private IDictionary<int, MstUnlockConditionData> _unlockCondition;
	public IDictionary<int, MstUnlockConditionData> unlockCondition
	{
		get { return LoadData<MstUnlockConditionData, int>("m_unlock_condition", ref _unlockCondition, "unlock_condition_id"); }
	}
	
	private IDictionary<int, MstRewardData> _reward;
	public IDictionary<int, MstRewardData> reward
	{
		get { return LoadData<MstRewardData, int>("m_reward", ref _reward, "reward_unique_id"); }
	}
	
	private IDictionary<int, IDictionary<int, ItemInfo>> _itemGroup;
	public IDictionary<int, IDictionary<int, ItemInfo>> itemGroup
	{
		get { return LoadData<ItemInfo, int, int>("m_item_group", ref _itemGroup, "item_group_id", "item_group_sub_id"); }
	}

	private IDictionary<int, IDictionary<string, MstShopData>> _shop;
	public IDictionary<int, IDictionary<string, MstShopData>> shop
	{
		// Nested by os_type, then by the product_id string, so one product id can map to a
		// different row per OS value.
		get { return LoadData<MstShopData, int, string>("m_shop", ref _shop, "os_type", "product_id"); }
	}

	private IDictionary<int, MstMiniGameData> _minigame;
	public IDictionary<int, MstMiniGameData> minigame
	{
		get { return LoadData<MstMiniGameData, int>("m_minigame", ref _minigame, "minigame_id"); }
	}

	private IDictionary<int, MstLoginBonusData> _mstLoginBonus;
	public IDictionary<int, MstLoginBonusData> mstLoginBonus
	{
		get { return LoadData<MstLoginBonusData, int>("m_login_bonus", ref _mstLoginBonus, "login_bonus_id"); }
	}

	private IDictionary<int, IDictionary<int, MstLoginBonusItemData>> _mstLoginBonusItem;
	public IDictionary<int, IDictionary<int, MstLoginBonusItemData>> mstLoginBonusItem
	{
		// Bonus item rows are grouped per login_bonus_id and ordered inside by the no column.
		get { return LoadData<MstLoginBonusItemData, int, int>("m_login_bonus_item", ref _mstLoginBonusItem, "login_bonus_id", "no"); }
	}

	// ミッション系
	private IDictionary<int, MstMissionData> _mission;
	public IDictionary<int, MstMissionData> mission
	{
		get { return LoadData<MstMissionData, int>("m_mission", ref _mission, "mission_id"); }
	}
	private IDictionary<int, List<MstMissionData>> _missionByPeriodType;
	/// <summary>
	/// A regrouping of mission by periodType, built on the first read and kept for the life of this
	/// instance. Inside each list, missions appear in the order the mission dictionary enumerates
	/// them.
	/// </summary>
	public IDictionary<int, List<MstMissionData>> missionByPeriodType
	{
		get {
			if(_missionByPeriodType != null)
				return _missionByPeriodType;
			
			_missionByPeriodType = new Dictionary<int,List<MstMissionData>>();
			foreach (KeyValuePair<int, MstMissionData> kv in mission)
			{
				// A period type gets its list the first time one of its missions is seen, so only
				// types that have missions appear as keys.
				if (!_missionByPeriodType.ContainsKey(kv.Value.periodType))
				{
					_missionByPeriodType.Add(kv.Value.periodType, new List<MstMissionData>());
				}

				_missionByPeriodType[kv.Value.periodType].Add(kv.Value);
			}

			return _missionByPeriodType;
		}
	}

	private IDictionary<int, MstMissionHistory> _missionHistory;
	public IDictionary<int, MstMissionHistory> missionHistory
	{
		get { return LoadData<MstMissionHistory, int>("m_mission_history", ref _missionHistory, "history_type"); }
	}

	// TOP_TOP
	/** ツイートデータ */
	private IDictionary<int, MstTweetData> _tweet;
	public IDictionary<int, MstTweetData> tweet
	{
		get { return LoadData<MstTweetData, int>("m_tweet", ref _tweet, "tweet_id"); }
	}

	private IDictionary<long, MstInfoData> _info;
	public IDictionary<long, MstInfoData> info
	{
		// Keyed by a long info_id. infoList below reads the same m_info table as a flat list for
		// GetInfo.
		get { return LoadData<MstInfoData, long>("m_info", ref _info, "info_id"); }
	}

	private IList<MstInfoData> _infoList;
	private IList<MstInfoData> infoList
	{
		get { return LoadDataList<MstInfoData>("m_info", ref _infoList); }
	}

	/// <summary>
	/// Starts at DateTime.MinValue, so the first CheckInfo call always finds more than 60 seconds
	/// elapsed and builds both arrays.
	/// </summary>
	private DateTime infoListLastCheckDate = DateTime.MinValue;

	/// <summary>
	/// 必要な情報だけに絞り込む
	/// </summary>
	private void CheckInfo()
	{
		// Rebuilds at most once per 60 seconds of AppDateTime.Now. Within that window, infoNormal
		// and infoBug return the arrays from the previous run, even if an entry has opened or
		// closed since then. For example, with a check at 12:00:00, a read at 12:00:45 reuses the
		// arrays and a read at 12:01:01 rebuilds them.
		if ((AppDateTime.Now - infoListLastCheckDate).TotalSeconds > 60)
		{	// 60秒以内に取得していれば、戻す
			// Keeps entries that AppDateTime.IsWithIn reports inside their open/close window and
			// whose osType shares at least one bit with the current OS type. For example, an
			// osType of 3 passes when the current type is 1 (3 & 1 = 1) but fails when it is 4 (3
			// & 4 = 0).
			List<MstInfoData> list = info.Values.ToList().Where(info => AppDateTime.IsWithIn(info.openDate, info.closeDate) && ((info.osType & (int)DEFINE_APP.currentOSType) > 0)).ToList();
			// Sorts by ascending priority, and entries with equal priority by earlier openDate
			// first. So priorities 2, 1, 1 with the second 1 opening earlier come out as that 1,
			// the other 1, then 2.
			list.Sort((MstInfoData a, MstInfoData b) =>
			{
				if (a.priority == b.priority)
				{
					return a.openDate == b.openDate ? 0 : (a.openDate > b.openDate ? 1 : -1);
				}
				else
				{
					return a.priority - b.priority;
				}
			});

			// Splits the sorted list into non-bug and bug categories. Both arrays keep the sorted
			// order, and every filtered entry lands in exactly one of them.
			_infoNormal = list.Where(info => !info.infoCategory.Equals((int) MstInfoData.INFO_CATEGORY.BUG)).ToArray();
			_infoBug = list.Where(info => info.infoCategory.Equals((int) MstInfoData.INFO_CATEGORY.BUG)).ToArray();
			// The timestamp is set only after both arrays are assigned, so the next call within 60
			// seconds sees a complete pair.
			infoListLastCheckDate = AppDateTime.Now;
		}
	}
	
	/// <summary>
	/// (通常配信情報)使用する物だけに絞った情報
	/// </summary>
	private MstInfoData[] _infoNormal;
	
	/// <summary>
	/// (通常配信情報)  使用する物だけに絞った情報
	/// </summary>
	public MstInfoData[] infoNormal
	{
		get
		{
			// CheckInfo runs first, so the array is non-null from the first read onward. It may be
			// up to a minute stale.
			CheckInfo();
			return _infoNormal;
		}
	}
	
	/// <summary>
	///  (バグ情報)使用する物だけに絞った情報
	/// </summary>
	private MstInfoData[] _infoBug;
	
	/// <summary>
	/// (バグ情報)  使用する物だけに絞った情報
	/// </summary>
	public MstInfoData[] infoBug
	{
		get
		{
			CheckInfo();
			return _infoBug;
		}
	}
	
	/// <summary>
	/// Works separately from CheckInfo: it reads the flat infoList, applies the same date and
	/// OS-bit filters, and does no sorting or throttling. It builds a new dictionary on every call,
	/// mapping infoCategory to that category's live entries in infoList order. A category with no
	/// live entries has no key at all.
	/// </summary>
	public Dictionary<int, MstInfoData[]> GetInfo()
	{
		Dictionary<int, MstInfoData[]> ret = infoList
				.Where((info) => AppDateTime.IsWithIn(info.openDate, info.closeDate) && ((info.osType & (int)DEFINE_APP.currentOSType) > 0))
				.ToLookup((info) => info.infoCategory)
				.ToDictionary((infoGroup) => infoGroup.Key, (infoGroup) => infoGroup.ToArray());
		return ret;
	}
	
	private IList<MstBannerData> _banner;
	public IList<MstBannerData> banner
	{
		get { return LoadDataList<MstBannerData>("m_banner", ref _banner); }
	}
	
	/// <summary>
	/// Returns a new list on every call. It keeps banners whose displayPlaceId shares a bit with
	/// placeId, whose osType shares a bit with the current OS type, and whose open/close window
	/// contains the current time. A banner with displayPlaceId 6, for instance, passes for a
	/// placeId of 2 or 4 but not 1.
	/// </summary>
	public List<MstBannerData> GetBannerList(MstBannerData.DISPLAY_PLACE_ID placeId)
	{
		List<MstBannerData> list = new List<MstBannerData>();
		for (int i = 0; i < banner.Count; ++i)
		{
			MstBannerData value = banner[i];

			//表示場所
			if (!(((value.displayPlaceId & (int)placeId) > 0)))
			{
				continue;
			}

			//　OSID
			if (!((value.osType & DEFINE_APP.currentOSType) > 0))
			{
				continue;
			}

			// 日時チェック
			if (!(AppDateTime.IsWithIn(value.openDate, value.closeDate)))
			{
				continue;
			}

			list.Add(value);
		}

		// Sorts by ascending priority. List.Sort is not stable, so banners with equal priority
		// have no guaranteed order.
		list.Sort((MstBannerData a, MstBannerData b) =>
		{
			return a.priority - b.priority;
		});

		return list;
	}

	/** 設定 */
	private IDictionary<string, MstConfigData> _config;
	public IDictionary<string, MstConfigData> config
	{
		get { return LoadData<MstConfigData, string>("m_config", ref _config, "config_key"); }
	}

	/** NPCカードデータ(CP) */
	private IDictionary<int, MstCardData> _card;
	public IDictionary<int, MstCardData> card
	{
		// The flat counterpart of charaCard: the same m_card rows, keyed by card_id alone.
		get { return LoadData<MstCardData, int>("m_card", ref _card, "card_id"); }
	}
	/** NPCカードスキルデータ */
	private IDictionary<int, MstCardSkillData> _cardSkill;
	public IDictionary<int, MstCardSkillData> cardSkill
	{
		get { return LoadData<MstCardSkillData, int>("m_card_skill", ref _cardSkill, "skill_id"); }
	}
	/** キャラクターデータ(CP) */
	private IDictionary<int, MstCharaData> _chara;
	public IDictionary<int, MstCharaData> chara
	{
		get { return LoadData<MstCharaData, int>("m_chara", ref _chara, "chara_id"); }
	}
	/** キャラ好感度基準値 */
	private IDictionary<int, IDictionary<int, MstCharaTrustRankData>> _charaTrustRank;
	public IDictionary<int, IDictionary<int, MstCharaTrustRankData>> charaTrustRank
	{
		get { return LoadData<MstCharaTrustRankData, int, int>("m_chara_trust_rank", ref _charaTrustRank, "chara_id", "trust_rank"); }
	}
	/** キャラボイス */
	private IDictionary<int, IDictionary<long, MstCharaVoiceData>> _charaVoice;
	public IDictionary<int, IDictionary<long, MstCharaVoiceData>> charaVoice
	{
		// The inner key is a long chara_voice_id, unlike the int inner keys of the other character
		// tables.
		get { return LoadData<MstCharaVoiceData, int, long>("m_chara_voice", ref _charaVoice, "chara_id", "chara_voice_id"); }
	}
	/** キャラプロフィール */
	private IDictionary<int, IDictionary<int, MstCharaProfileData>> _charaProfile;
	public IDictionary<int, IDictionary<int, MstCharaProfileData>> charaProfile
	{
		get { return LoadData<MstCharaProfileData, int, int>("m_chara_profile", ref _charaProfile, "chara_id", "chara_profile_id"); }
	}
	/** キャラモーション */
	private IDictionary<int, IDictionary<int, MstCharaMotionData>> _charaMotion;
	public IDictionary<int, IDictionary<int, MstCharaMotionData>> charaMotion
	{
		get { return LoadData<MstCharaMotionData, int, int>("m_chara_motion", ref _charaMotion, "chara_id", "chara_motion_id"); }
	}
	/** キャラコスチューム */
	private IDictionary<int, MstCharaCostumeData> _charaCostume;
	public IDictionary<int, MstCharaCostumeData> charaCostume
	{
		get { return LoadData<MstCharaCostumeData, int>("m_chara_costume", ref _charaCostume, "chara_costume_id"); }
	}
	
	private IDictionary<int, IDictionary<int, MstCharaCostumeData>> _charaCostumeSorting;
	/// <summary>
	/// Regroups charaCostume by charaId, then costumeNo, on the first read, and keeps the result.
	/// If two costumes share a chara and costumeNo, only the first one enumerated is kept; later
	/// ones are skipped rather than overwriting it.
	/// </summary>
	public IDictionary<int, IDictionary<int, MstCharaCostumeData>> charaCostumeSorting
	{
		get { 
				if(_charaCostumeSorting == null)
				{
					_charaCostumeSorting = new Dictionary<int, IDictionary<int, MstCharaCostumeData>>();
					foreach(MstCharaCostumeData data in charaCostume.Values)
					{
						if(!_charaCostumeSorting.ContainsKey(data.charaId))
							_charaCostumeSorting.Add(data.charaId, new Dictionary<int, MstCharaCostumeData>());
						if(!_charaCostumeSorting[data.charaId].ContainsKey(data.costumeNo))
							_charaCostumeSorting[data.charaId].Add(data.costumeNo, data);
					}
				}
				return _charaCostumeSorting;
		}
	}
	
	/** キャララジオ */
	private IDictionary<int, IList<MstCharaRadioData>> _charaRadio;
	public IDictionary<int, IList<MstCharaRadioData>> charaRadio
	{
		get { return LoadDataList<MstCharaRadioData, int>("m_chara_radio", ref _charaRadio, "chara_id"); }
	}
	
	private Dictionary<int, MstCharaRadioData> _charaRadioPK;
	/// <summary>
	/// Flattens the per-character lists of charaRadio into one dictionary keyed by chara_radio_id,
	/// built once. The ids must be unique across all characters, because Dictionary.Add rejects a
	/// repeated key.
	/// </summary>
	public Dictionary<int, MstCharaRadioData> charaRadioPK
	{
		get { 
				if(_charaRadioPK != null)
					return _charaRadioPK;
			
				_charaRadioPK = new Dictionary<int, MstCharaRadioData>();
				
				foreach(KeyValuePair<int, IList<MstCharaRadioData>> kv in charaRadio)
				{
					for(int i=0;i<kv.Value.Count;++i)
					{
						_charaRadioPK.Add(kv.Value[i].chara_radio_id, kv.Value[i]);
					}
				}
			
				return _charaRadioPK;
		}
	}

	private IDictionary<int, MstCardSeriesData> _cardSeries;
	public IDictionary<int, MstCardSeriesData> cardSeries
	{
		get { return LoadData<MstCardSeriesData, int>("m_card_series", ref _cardSeries, "series_id"); }
	}

	private IDictionary<int, IDictionary<int,MstCardSeriesLineupData>> _cardSeriesLineup;
	public IDictionary<int, IDictionary<int ,MstCardSeriesLineupData>> cardSeriesLineup
	{
		// Nested by series_id, then sort_no, so each series' lineup can be walked by its sort
		// numbers.
		get { return LoadData<MstCardSeriesLineupData, int,int>("m_card_series_lineup", ref _cardSeriesLineup, "series_id","sort_no"); }
	}

	/** キャラ調合 */
	private IDictionary<int, MstCharaRecipeData> _charaRecipe;
	public IDictionary<int, MstCharaRecipeData> charaRecipe
	{
		get { return LoadData<MstCharaRecipeData, int>("m_chara_recipe", ref _charaRecipe, "recipe_id"); }
	}

	/** キャラ調合 BASE */
	private IDictionary<int, MstCharaRecipeBaseData> _charaRecipeBase;
	public IDictionary<int, MstCharaRecipeBaseData> charaRecipeBase
	{
		get { return LoadData<MstCharaRecipeBaseData, int>("m_chara_recipe_base", ref _charaRecipeBase, "base_id"); }
	}

	private IDictionary<int, MstGachaData> _gacha;
	public IDictionary<int, MstGachaData> gacha
	{
		get { return LoadData<MstGachaData, int>("m_gacha", ref _gacha, "gacha_id"); }
	}

	private IDictionary<int, IList<MstGachaShopData>> _gachaShopList;
	public IDictionary<int, IList<MstGachaShopData>> gachaShopList
	{
		// The same m_gacha_shop rows, grouped into lists per gacha_id here and keyed singly by
		// gacha_shop_id in gachaShop.
		get { return LoadDataList<MstGachaShopData, int>("m_gacha_shop", ref _gachaShopList, "gacha_id"); }
	}
	
	private IDictionary<int, MstGachaShopData> _gachaShop;
	public IDictionary<int, MstGachaShopData> gachaShop
	{
		get { return LoadData<MstGachaShopData, int>("m_gacha_shop", ref _gachaShop, "gacha_shop_id"); }
	}
	
	/** プレートデータ */
	private IDictionary<int, MstPlateData> _plate;
	public IDictionary<int, MstPlateData> plate
	{
		get { return LoadData<MstPlateData, int>("m_plate", ref _plate, "plate_id"); }
	}
	
	/** ユーザーランク */
	private IDictionary<int, MstUserRankData> _userRank;
	public IDictionary<int, MstUserRankData> userRank
	{
		get { return LoadData<MstUserRankData, int>("m_user_rank", ref _userRank, "rank"); }
	}
	
	/// <summary>
	/// -1 means not computed yet. Any value of 0 or less makes the getter compute it again.
	/// </summary>
	private int _userRankMax = -1;
	public int userRankMax
	{
		get
		{
			if(_userRankMax <= 0)
				_userRankMax = userRank.Keys.Max();
			return _userRankMax;
		}
	}
	
	/// <summary>
	/// Clamps only from above. With a maximum of 100, rank 120 returns rank 100's exp. A rank below
	/// the lowest key is passed to the indexer unchanged.
	/// </summary>
	public int GetRankBaseExp(int rank)
	{
		if(rank > userRankMax)
			rank = userRankMax;
		return userRank[rank].exp;
	}
	
	/** 酒場のお客データ */
	private IDictionary<int, MstBattleCustomerData> _battleCustomer;
	public IDictionary<int, MstBattleCustomerData> battleCustomer
	{
		get { return LoadData<MstBattleCustomerData, int>("m_battle_customer", ref _battleCustomer, "customer_id"); }
	}
	
	/** 酒場のお客性能パラメータ */
	private IDictionary<int, MstBattleCustomerParamData> _battleCustomerParam;
	public IDictionary<int, MstBattleCustomerParamData> battleCustomerParam
	{
		get { return LoadData<MstBattleCustomerParamData, int>("m_battle_customer_param", ref _battleCustomerParam, "customer_param_id"); }
	}
	
	/** 酒場のお客性能パラメータ特別版 */
	private IDictionary<int, MstBattleCustomerParamSpecialData> _battleCustomerParamSpecial;
	public IDictionary<int, MstBattleCustomerParamSpecialData> battleCustomerParamSpecial
	{
		get { return LoadData<MstBattleCustomerParamSpecialData, int>("m_battle_customer_param_special", ref _battleCustomerParamSpecial, "customer_param_id"); }
	}
	
	/** 酒場のボーナス */
	private IDictionary<int, IList<MstBattleBonusWeekData>> _battleBonus;
	public IDictionary<int, IList<MstBattleBonusWeekData>> battleBonus
	{
		// Bonus rows are grouped into a list for each week_no.
		get { return LoadDataList<MstBattleBonusWeekData, int>("m_battle_bonus_week", ref _battleBonus, "week_no"); }
	}
	
	/** タップバランスゲーム */
	public IDictionary<int, MstMiniGameBalanceTapGame> _miniGameBalanceTapGame;
	public IDictionary<int, MstMiniGameBalanceTapGame> miniGameBalanceTapGame
	{
		get { return LoadData<MstMiniGameBalanceTapGame, int>("m_minigame_balance_tapgame", ref _miniGameBalanceTapGame, "balance_id"); }
	}
	
	/** イベントデータ */
	public IDictionary<int, MstEventData> _eventData;
	public IDictionary<int, MstEventData> eventData
	{
		get { return LoadData<MstEventData, int>("m_event", ref _eventData, "event_id"); }
	}
	
	/** フロントパネルデータ */
	private IDictionary<string, MstFrontPanelData> _frontPanel;
	public IDictionary<string, MstFrontPanelData> frontPanel
	{
		get { return LoadData<MstFrontPanelData, string>("m_front_panel", ref _frontPanel, "front_panel_name"); }
	}
	
	/** フロントローディングヒントデータ */
	private IDictionary<int, IList<MstFrontLoadingTipsData>> _frontLogingTips;
	public IDictionary<int, IList<MstFrontLoadingTipsData>> frontLogingTips
	{
		get { return LoadDataList<MstFrontLoadingTipsData, int>("m_front_loading_tips", ref _frontLogingTips, "group_id"); }
	}

	/** フロントローディング漫画データ */
	private IDictionary<int, IList<MstFrontLoadingMangaData>> _frontLogingManga;
	public IDictionary<int, IList<MstFrontLoadingMangaData>> frontLogingManga
	{
		get { return LoadDataList<MstFrontLoadingMangaData, int>("m_front_loading_manga", ref _frontLogingManga, "group_id"); }
	}
	
	/// <summary>
	/// Groups the minigame balance tables. It calls the parent's LoadData with its own backing
	/// fields, so its caches live and die with this object rather than with the parent's fields.
	/// </summary>
	public class MiniGame {

		private MasterDataPack parent;
		public MiniGame(MasterDataPack parent)
		{
			this.parent = parent;
		}
		
		/// オーダーメモリ
		private IDictionary<int, MstOrderMemoryData> _orderMemory;
		public IDictionary<int, MstOrderMemoryData> orderMemory
		{
			get { return parent.LoadData<MstOrderMemoryData, int>("m_minigame_balance_ordermemory", ref _orderMemory, "balance_id"); }
		}
		
		/// パズルシュート
		private IDictionary<int, MstPuzzleShootData> _puzzleShoot;
		public IDictionary<int, MstPuzzleShootData> puzzleShoot
		{
			get { return parent.LoadData<MstPuzzleShootData, int>("m_minigame_balance_puzzleshoot", ref _puzzleShoot, "balance_id"); }
		}
		
		/// パズルタッチ
		private IDictionary<int, MstPzTouchData> _pzTouch;
		public IDictionary<int, MstPzTouchData> pzTouch
		{
			get { return parent.LoadData<MstPzTouchData, int>("m_minigame_balance_puzzletouch", ref _pzTouch, "balance_id"); }
		}
	}
	
	private MiniGame _gm;
	
	/// <summary>
	/// Created on the first read. After ResetMiniGame, the next read builds a new MiniGame whose
	/// tables reload.
	/// </summary>
	public MiniGame gm
	{
		get
		{
			if(_gm == null)
				_gm = new MiniGame(this);
			return _gm;
		}
	}
	
	public void ResetMiniGame()
	{
		_gm = null;
	}
	
	
	
	/// <summary>
	/// Groups the room tables the same way MiniGame does. It also derives shop cap indexes when the
	/// shop table is first loaded.
	/// </summary>
	public class Room {
		
		private MasterDataPack parent;
		public Room(MasterDataPack parent)
		{
			this.parent = parent;
		}
		private IDictionary<long, MstRoomItemData>	_item;
		public IDictionary<long, MstRoomItemData> item
		{
			get { return parent.LoadData<MstRoomItemData, long>("m_room_item", ref _item, "room_item_id"); }
		}
		
		private IDictionary<long, IDictionary<long, MstRoomSubItemData>>	_subItem;
		public IDictionary<long, IDictionary<long, MstRoomSubItemData>> subItem
		{
			// Sub-items are nested under parent_item_id, then keyed by room_sub_item_id.
			get { return parent.LoadData<MstRoomSubItemData, long, long>("m_room_sub_item", ref _subItem, "parent_item_id", "room_sub_item_id"); }
		}
		
		private IDictionary<int, IDictionary<int, MstRoomActionData>>	_action;
		public IDictionary<int, IDictionary<int, MstRoomActionData>> action
		{
			// Nested by action_id, then action_chara_type, so one action can have a row for each
			// character type.
			get { return parent.LoadData<MstRoomActionData, int,int>("m_room_action", ref _action, "action_id","action_chara_type"); }
		}

		private IDictionary<long, IList<MstRoomActionRangeData>>	_actionRange;
		public IDictionary<long, IList<MstRoomActionRangeData>> actionRange
		{
			// Range rows are grouped into a list per room_item_id.
			get { return parent.LoadDataList<MstRoomActionRangeData, long>("m_room_action_range", ref _actionRange, "room_item_id"); }
		}
		
		private IDictionary<int, MstRoomShopData>	_roomShop;
		public IDictionary<int, MstRoomShopData> roomShop
		{
			get { 
				// The null test is captured before LoadData fills the field. The cap indexes are
				// therefore built only on the read that first loads the shop table, not on every
				// read.
				bool isInit = _roomShop == null;
				
				parent.LoadData<MstRoomShopData, int>("m_room_shop", ref _roomShop, "room_shop_id");
				
				if(isInit)
				{
					// Both builders read roomShopItem, so the first read of roomShop also loads
					// m_room_shop_item.
					SetShopItemRankCaps(_roomShop);
					SetShopItemDateCaps(_roomShop);
				}
				
				return _roomShop;
			}
		}
		private IDictionary<int, MstRoomSaleData> _roomSale;
		public IDictionary<int, MstRoomSaleData> roomSale
		{
			get { return parent.LoadData<MstRoomSaleData, int>("m_room_sale", ref _roomSale, "room_sale_id"); }
		}
		private IDictionary<int, IList<MstRoomShopItemData>>	_roomShopItem;
		public IDictionary<int, IList<MstRoomShopItemData>> roomShopItem
		{
			get { return parent.LoadDataList<MstRoomShopItemData, int>("m_room_shop_item", ref _roomShopItem, "room_shop_id"); }
		}
		private IDictionary<int, IDictionary<int, MstRoomShopItemData>>	_roomShopItemDic;
		public IDictionary<int, IDictionary<int, MstRoomShopItemData>> roomShopItemDic
		{
			// The same m_room_shop_item rows as roomShopItem, nested by shop and then by
			// room_shop_item_id instead of being listed per shop.
			get { return parent.LoadData<MstRoomShopItemData, int, int>("m_room_shop_item", ref _roomShopItemDic, "room_shop_id", "room_shop_item_id"); }
		}
		
		private IDictionary<int, MstRoomItemCategoryData>	_roomItemCategory;
		public IDictionary<int, MstRoomItemCategoryData> roomItemCategory
		{
			get { return parent.LoadData<MstRoomItemCategoryData, int>("m_room_item_category", ref _roomItemCategory, "room_item_category_id"); }
		}
		
		private IDictionary<int, MstRoomItemSubCategoryData>	_roomItemSubCategory;
		public IDictionary<int, MstRoomItemSubCategoryData> roomItemSubCategory
		{
			get { return parent.LoadData<MstRoomItemSubCategoryData, int>("m_room_item_sub_category", ref _roomItemSubCategory, "room_item_sub_category_id"); }
		}
		
		private IDictionary<int, MstRoomPurchaseCapData>	_roomPurchaseCap;
		public IDictionary<int, MstRoomPurchaseCapData> roomPurchaseCap
		{
			get { return parent.LoadData<MstRoomPurchaseCapData, int>("m_room_purchase_cap", ref _roomPurchaseCap, "room_purchase_cap_id"); }
		}
		
		private IDictionary<int, MstRoomSkillData>	_roomSkill;
		public IDictionary<int, MstRoomSkillData> roomSkill
		{
			get { return parent.LoadData<MstRoomSkillData, int>("m_room_skill", ref _roomSkill, "room_skill_id"); }
		}
		
		private IDictionary<int, MstAvatarBetweenActionData>	_avatarBetweenAction;
		public IDictionary<int, MstAvatarBetweenActionData> avatarBetweenAction
		{
			get { return parent.LoadData<MstAvatarBetweenActionData, int>("m_avatar_between_action", ref _avatarBetweenAction, "avatar_action_id"); }
		}

		
		private IDictionary<int, MstRoomJobObjData>	_jobObj;
		public IDictionary<int, MstRoomJobObjData> jobObj
		{
			get { return parent.LoadData<MstRoomJobObjData, int>("m_room_job_obj", ref _jobObj, "room_job_obj_id"); }
		}
		
		private IDictionary<int, IList<int>>	_jobObjIdGroups;
		public IDictionary<int, IList<int>> jobObjIdGroups
		{
			// Built once from jobObj. It groups room_job_obj_id values by obj_group_id, skipping
			// objects whose group id is 0 or less; each list follows jobObj's enumeration order.
			get {
				if(_jobObjIdGroups == null)
				{
					_jobObjIdGroups = new Dictionary<int, IList<int>>();
					foreach(MstRoomJobObjData data in jobObj.Values)
					{
						if(data.obj_group_id <= 0)
						{
							continue;
						}
						
						if(!_jobObjIdGroups.ContainsKey(data.obj_group_id))
						{
							_jobObjIdGroups.Add(data.obj_group_id, new List<int>());
						}
						_jobObjIdGroups[data.obj_group_id].Add(data.room_job_obj_id);
					}
				}
				return _jobObjIdGroups;
			}
		}

		private IDictionary<int, MstRoomJobObjTypeData>	_jobObjType;
		public IDictionary<int, MstRoomJobObjTypeData> jobObjType
		{
			get { return parent.LoadData<MstRoomJobObjTypeData, int>("m_room_job_obj_type", ref _jobObjType, "job_obj_type_id"); }
		}

		private IDictionary<int, MstRoomStoryData> _story;
		public IDictionary<int, MstRoomStoryData> story
		{
			get { return parent.LoadData<MstRoomStoryData, int>("m_room_story", ref _story, "room_story_id"); }
		}
		
		private IList<MstRoomDefaultSetData> _defaultSet;
		public IList<MstRoomDefaultSetData> defaultSet
		{
			get { return parent.LoadDataList<MstRoomDefaultSetData>("m_room_default_set", ref _defaultSet); }
		}
		
		private IDictionary<int, MstRoomFloorPriceData> _floorPrice;
		public IDictionary<int, MstRoomFloorPriceData> floorPrice
		{
			get { return parent.LoadData<MstRoomFloorPriceData, int>("m_room_floor_price", ref _floorPrice, "room_floor_price_id"); }
		}
		
		private IDictionary<int, IList<int>> _shopItemRankCaps;
		/// <summary>
		/// Created empty on demand. It is filled only when roomShop first loads, so a read before
		/// that returns an empty dictionary.
		/// </summary>
		public IDictionary<int, IList<int>> shopItemRankCaps
		{
			get {
				if(_shopItemRankCaps == null)
					_shopItemRankCaps = new Dictionary<int, IList<int>>();
				return _shopItemRankCaps;
			}
		}
		
		/// <summary>
		/// Clears the index and gives every shop an empty list. It then adds each distinct rank cap
		/// found among that shop's items, in the order first seen. For example, items with rank cap
		/// 5, no cap and rank cap 5 give the list [5, 1].
		/// </summary>
		private void SetShopItemRankCaps(IDictionary<int, MstRoomShopData> shop)
		{
			shopItemRankCaps.Clear();
			foreach(var kv in shop)
			{
				if(!shopItemRankCaps.ContainsKey(kv.Value.room_shop_id))
					shopItemRankCaps.Add(kv.Value.room_shop_id, new List<int>());
			}
			
			foreach(var kv in roomShopItem)
			{
				// Item groups whose shop id is not in the shop table are skipped. Inside a group,
				// room_shop_id matches the group key because roomShopItem is grouped by that
				// column.
				if(shopItemRankCaps.ContainsKey(kv.Key))
				{
					foreach(var shopItem in kv.Value)
					{
						// An item with no purchase cap, or with a cap of another type, counts as
						// rank cap 1.
						int cap = 1;
						if(shopItem.purchaseCap != null && shopItem.purchaseCap.cap_type == DEFINE_APP.ROOM.CAP_TYPE.RANK)
						{
							cap = shopItem.purchaseCap.cap_value;
						}
						
						if(!shopItemRankCaps[shopItem.room_shop_id].Contains(cap))
							shopItemRankCaps[shopItem.room_shop_id].Add(cap);
					}
				}
			}
		}
		
		private IDictionary<int, IList<long>> _shopItemDateCaps;
		public IDictionary<int, IList<long>> shopItemDateCaps
		{
			get {
				if(_shopItemDateCaps == null)
					_shopItemDateCaps = new Dictionary<int, IList<long>>();
				return _shopItemDateCaps;
			}
		}
		
		/// <summary>
		/// Builds the same kind of index as the rank caps, with one entry per shop: the distinct
		/// start_date values of its items, stored as DateTime ticks in the order first seen.
		/// </summary>
		private void SetShopItemDateCaps(IDictionary<int, MstRoomShopData> shop)
		{
			shopItemDateCaps.Clear();
			foreach(var kv in shop)
			{
				if(!shopItemDateCaps.ContainsKey(kv.Value.room_shop_id))
					shopItemDateCaps.Add(kv.Value.room_shop_id, new List<long>());
			}
			
			foreach(var kv in roomShopItem)
			{
				if(shopItemDateCaps.ContainsKey(kv.Key))
				{
					foreach(var shopItem in kv.Value)
					{
						// start_date is read through .Value with no null check, so every shop item
						// of a known shop is expected to have a start date.
						long cap = shopItem.start_date.Value.Ticks;
						
						if(!shopItemDateCaps[shopItem.room_shop_id].Contains(cap))
							shopItemDateCaps[shopItem.room_shop_id].Add(cap);
					}
				}
			}
		}
		
	}
	
	
	private Room _room;
	
	/// <summary>
	/// Created on the first read. After ResetRoom, the next read builds a new Room, and its tables
	/// and cap indexes are rebuilt.
	/// </summary>
	public Room room
	{
		get
		{
			if(_room == null)
				_room = new Room(this);
			return _room;
		}
	}

	public void ResetRoom()
	{
		_room = null;
	}


	// フロントチュートリアルActionデータ
	private IDictionary<int, IList<MstFrontTutorialActionData>> _frontTutorialAction;
	public IDictionary<int, IList<MstFrontTutorialActionData>> frontTutorialAction
	{
		get { return LoadDataList<MstFrontTutorialActionData, int>("m_front_tutorial_action", ref _frontTutorialAction, "front_tutorial_action_id"); }
	}

	// フロント解説データ
	private IDictionary<int, IList<MstFrontExplainData>> _frontExplain;
	public IDictionary<int, IList<MstFrontExplainData>> frontExplain
	{
		get { return LoadDataList<MstFrontExplainData, int>("m_front_explain", ref _frontExplain, "front_explain_id"); }
	}

	// フロント解説用パネルデータ
	private IDictionary<string, IList<MstFrontExplainPanelData>> _frontExplainPanel;
	private IDictionary<string, IList<MstFrontExplainPanelData>> frontExplainPanel
	{
		// Grouped by the front_panel_name string. GetExplainPanel builds that string from a
		// DEFINE_APP.PANEL_ID value.
		get { return LoadDataList<MstFrontExplainPanelData, string>("m_front_explain_panel", ref _frontExplainPanel, "front_panel_name"); }
	}

	/// <summary>
	/// 未読判定
	/// </summary>
	public List<MstFrontExplainPanelData> GetExplainPanel(DEFINE_APP.PANEL_ID panelId, bool isIgnoreRead = true)
	{

		// The lookup key is the enum member's name as produced by ToString, so it must match the
		// front_panel_name text exactly.
		string key = panelId.ToString();
		if(!frontExplainPanel.ContainsKey(key))
		{
			return null;
		}

		List<MstFrontExplainPanelData> retList = new List<MstFrontExplainPanelData>();
		for(int i=0; i<frontExplainPanel[key].Count; ++i)
		{
			MstFrontExplainPanelData data = frontExplainPanel[key][i];

			if(!isIgnoreRead && Cache.kvsLocal.readExplainPanelIds.Contains(data.frontExplainPanelId))
			{	// 読まれていれば読まない
				continue;
			}

			// 日付
			if(AppDateTime.IsWithIn(data.openDate, data.closeDate))
			{
				retList.Add(data);
			}
		}

		return retList;
	}

	/// <summary>
	/// フロントチュートリアル遷移データ
	/// </summary>
	private IDictionary<int, MstFrontTutorialTransitionData> _tutorialTransition;
	public IDictionary<int, MstFrontTutorialTransitionData> tutorialTransition
	{
		get { return LoadData<MstFrontTutorialTransitionData, int>("m_front_tutorial_transition", ref _tutorialTransition, "tutorial_step_id"); }
	}

	private int[] _tutorialStepIds = null;
	public int[] tutorialStepIds
	{
		get
		{
			if(_tutorialStepIds != null){ return _tutorialStepIds; }

			// Collects every tutorialStep value and sorts it in ascending order. The array is
			// built once and reused.
			List<int> list = new List<int>();
			foreach(KeyValuePair< int,MstFrontTutorialTransitionData> kv in tutorialTransition)
			{
				list.Add(kv.Value.tutorialStep);
			}
			list.Sort();

			_tutorialStepIds = list.ToArray();
			return _tutorialStepIds;
		}
	}

	/// <summary>
	/// チュートリアル Stepをキーから取得
	/// </summary>
	public int GetTutorialStepByKey(string key)
	{
		for(int i=0; i<tutorialStepIds.Length; ++i)
		{
			// Each tutorialStep value is used as a key into tutorialTransition, so it must equal
			// that row's tutorial_step_id key.
			if (tutorialTransition[tutorialStepIds[i]].tutorialStepKey == key)
			{
				return tutorialStepIds[i];
			}
		}
		return -1;
	}
}
