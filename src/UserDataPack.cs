/*
 * Holds one signed-in player's game state in memory as a singleton created on first access. Server
 * payloads arrive as AppData trees, and each setter turns one named table into dictionaries keyed
 * by id, plus flat arrays and badge arrays where needed. UpdateUserTableData is the main entry
 * point: it passes each table key present in the payload to its setter, and each setter clears its
 * own tables before refilling them, so a payload replaces those tables rather than merging into
 * them. The episode and photo setters first build an entry for every master row in Cache.mst and
 * then overlay the user's server rows. Lookups such as GetUserCharaTrustRankList mix owned entries
 * with placeholders built from master data. The nested Room class keeps mini-room state built from
 * separate room responses, and static members manage a device UUID kept in PlayerPrefs.
 */
using System;
using System.IO;
using UnityEngine;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

using Random       = System.Random;

////////////////////////////////////////////////////////////////////////////
public class UserDataPack : DataPack
{
    /// <summary>
    /// ユーザーデータのシングルトン
    /// </summary>
    private static UserDataPack     _instance = null;

    /// <summary>
    /// 認証キー
    /// </summary>
    public string authKey;

    /// <summary>
    /// データベースの唯一のインスタンス取得
    /// </summary>
    public      UserSqlite db
    {
        get
        {
            // Forwards to the UserSqlite singleton on every read. This pack keeps no reference of
            // its own, so each read yields whatever UserSqlite.instance holds at that moment.
            return (UserSqlite.instance);
        }
    }

    /// <summary>
    /// アプリケーションパラメータ用のテーブル
    /// </summary>
    private UserParamData   _UserParamData;

    /// <summary>
    /// デッキ情報用データ
    /// </summary>
    private Dictionary<int, UserDeckData>   _userDeck;

    /// <summary>
    /// 部屋編成情報用データ
    /// </summary>
    private Dictionary<int, UserRoomDeckData>   _userRoomDeck;

    /// <summary>
    /// テーブル データ型マッピング
    /// </summary>
    static Dictionary<string, System.Type> tableDataType
            = new Dictionary<string, System.Type>
              {
                  { "user_chara_voice", typeof(UserCharaVoiceData) },
            };

    public static bool isFollowUpadate = true;

    /// <summary>
    /// ユーザーのカードリスト
    /// </summary>
    private IDictionary<long, UserCardData>   _userCardData;

    /// <summary>
    /// カードIDでユーザ所持カード情報を引けるやつ
    /// 限界突破後のデータ取得用
    /// CardIDとLimitbreakCount([0]+1)で配列検索
    /// </summary>
    private Dictionary<long, UserCardData> _cardIdDic = new Dictionary<long, UserCardData>();

    /// <summary>
    /// キャラIdでユーザ所持カード情報を引けるやつ
    /// CharaIDとcardIdで配列検索
    /// </summary>
    private Dictionary<int, Dictionary<int, UserCardData>> _charaCard = new Dictionary<int, Dictionary<int, UserCardData>>();

    /// <summary>
    /// キャラクターのリスト
    /// </summary>
    private IDictionary<int, UserCharaData> _userCharaData;

    /// <summary>
    /// ユーザ所持アイテム情報用データ
    /// </summary>
    private Dictionary<int, ItemInfo> _userItemDic;

    /// <summary>
    /// ストーリー メイン：話 情報取得用テーブル
    /// </summary>
    private IDictionary<int, UserStoryMainEpisodeData>                                    _mainEpisodesRow = new Dictionary<int, UserStoryMainEpisodeData>();
    /// <summary>
    /// Main episodes nested by partId, then chapterId, then mainEpisodeId. The same entry objects
    /// are also stored in _mainEpisodesRow, keyed by mainEpisodeId alone, so a change made through
    /// either table shows in both.
    /// </summary>
    private IDictionary<int, IDictionary<int, IDictionary<int, UserStoryMainEpisodeData>>> _mainEpisodes   = new Dictionary<int, IDictionary<int, IDictionary<int, UserStoryMainEpisodeData>>>();

    /// <summary>
    /// Character episodes keyed by charaId, then charaEpisodeId. The table is built from master
    /// rows first and then updated or extended with the server's rows.
    /// </summary>
    private IDictionary<int, IDictionary<int, UserStoryCharaEpisodeData>> _charaEpisodes = new Dictionary<int, IDictionary<int, UserStoryCharaEpisodeData>>();

    /// <summary>
    /// ストーリー アニメ：話 情報取得用テーブル
    /// </summary>
    private IDictionary<int, UserStoryEventEpisodeData>                        _eventEpisodesRow = new Dictionary<int, UserStoryEventEpisodeData>();
    /// <summary>
    /// Event episodes keyed by eventId, then eventEpisodeId. They share their entry objects with
    /// _eventEpisodesRow, which is keyed by eventEpisodeId alone.
    /// </summary>
    private IDictionary<int, IDictionary<int, UserStoryEventEpisodeData>> _eventEpisodes    = new Dictionary<int, IDictionary<int, UserStoryEventEpisodeData>>();

    /// <summary>
    /// スチル 情報取得用テーブル
    /// </summary>
    private IDictionary<int, UserPhotoData>                            _photosRow = new Dictionary<int, UserPhotoData>();
    /// <summary>
    /// Photos keyed by the integer value of the master photoType, then by photoId. They share their
    /// entry objects with _photosRow.
    /// </summary>
    private IDictionary<int, IDictionary<int, UserPhotoData>> _photos    = new Dictionary<int, IDictionary<int, UserPhotoData>>();

    /// <summary>
    /// ストーリー メイン シーン 情報取得用テーブル
    /// </summary>
    private IDictionary<int, MstEpisodeSceneData> _mstStoryMainScene  = new Dictionary<int, MstEpisodeSceneData>();

    /// <summary>
    /// ストーリー キャラクター シーン 情報取得用テーブル
    /// </summary>
    private IDictionary<int, MstEpisodeSceneData> _mstStoryCharaScene = new Dictionary<int, MstEpisodeSceneData>();

    /// <summary>
    /// ストーリー アニメ シーン 情報取得用テーブル
    /// </summary>
    private IDictionary<int, MstEpisodeSceneData> _mstStoryEventScene = new Dictionary<int, MstEpisodeSceneData>();

    /// <summary>
    /// キャラクターボイスのリスト
    /// </summary>
    private Dictionary<int, Dictionary<long, UserCharaVoiceData>> _charaVoice;

    /// <summary>
    /// キャラクタープロフィールのリスト
    /// </summary>
    private Dictionary<int, Dictionary<int, UserCharaProfileData>> _charaProfile;

    /// <summary>
    /// キャラクターモーションのリスト
    /// </summary>
    private Dictionary<int, Dictionary<int, UserCharaMotionData>> _charaMotion;

    /// <summary>
    /// キャラクター衣装のリスト
    /// </summary>
    private Dictionary<int, Dictionary<int, UserCharaCostumeData>> _charaCostume;

    /// <summary>
    /// ユーザプレートのリスト
    /// </summary>
    private IDictionary<int, UserPlateData> _plate;

    /// <summary>
    /// ランダム ボイス用 キャラID
    /// </summary>
    private int randomVoiceCharaID = -1;

    /// <summary>
    /// Holds every radio row for each charaId in arrival order, duplicates included. _charaRadioPK
    /// below holds only the first row seen for each chara_radio_id.
    /// </summary>
    private IDictionary<int, IList<UserCharaRadioData>> _charaRadio;
    private IDictionary<int, UserCharaRadioData>        _charaRadioPK;

    /// <summary>
    /// ユーザーデータ取得初期化
    /// </summary>
    private UserDataPack () {}


    /// <summary>
    /// シングルトンのインスタンス取得
    /// </summary>
    public static UserDataPack instance
    {
        get
        {
            // The pack is created on the first read. Reset sets the field back to null, so the
            // next read here yields a new pack with every table empty.
            if ( _instance == null )
            {
                _instance = new UserDataPack ();
            }

            return ( _instance );
        }
    }
    /// <summary>
    /// Any reference to the old pack that was already taken keeps pointing at it. Later reads of
    /// instance get a fresh pack, with no auth key and no loaded tables.
    /// </summary>
    public static void Reset()
    {
        _instance = null;
    }

    /// <summary>
    /// ログインしているか
    /// </summary>
    public bool isLogined
    {
        get
        {
            // Login state is only whether an auth key is set. Both null and the empty string count
            // as logged out.
            return !string.IsNullOrEmpty( authKey );
        }
    }

    /// <summary>
    /// 初回ログイン中のリソースダウンロードに使用していいか
    /// </summary>
    public bool isEnableResourceDownload
    {
        get
        {
            // True once logged in and either the tutorial flag is off or the tutorial step, read
            // through Cache.user, is above zero. For example, tutorial on with step 0 gives false
            // and step 1 gives true. UpdateUserTableData drops its whole payload while this is
            // false.
            return isLogined && ( !param.isTutorial || Cache.user.param.tutorialStep > 0 );
        }
    }

    /// <summary>
    /// Only the user_param table is read here. The stored params are updated from it, and
    /// SetViewParams runs only when isApplyUserParams is set. A payload without user_param leaves
    /// everything unchanged.
    /// </summary>
    public void UpdateUserData ( AppData userData, bool isApplyUserParams )
    {
        if ( userData.ContainsKey( "user_param" ) )
        {
            this.param.SetData( userData[ "user_param" ] );

            if ( isApplyUserParams )
            {
                this.param.SetViewParams();
            }
        }
    }
    public void UpdateUserTableData(AppData userData)
    {
        // Nothing is stored until resource download is allowed, so payloads that arrive earlier
        // are discarded, not kept for later.
        if (isEnableResourceDownload == false)
        {
            return;
        }

        // Each table key present in the payload is passed to its matching setter, which clears and
        // refills its own tables. Absent keys keep their previous contents, so a partial payload
        // updates only the tables it carries.
        if (userData.ContainsKey("user_card"))
        {
            SetUserCardDictionary( userData["user_card"] );
        }
        if (userData.ContainsKey("user_chara"))
        {
            SetUserCharaDictionary( userData["user_chara"] );
        }

        // Two key names feed each episode setter. Each setter resets its tables first, so if one
        // payload carried both names, the rows from the later branch are the ones kept.
        if (userData.ContainsKey("user_story_main_episode"))
        {
            SetUserEpisodeDictionary( userData["user_story_main_episode"] );
        }
        if (userData.ContainsKey("user_story_chara_episode"))
        {
            SetUserCharaEpisodeDictionary( userData["user_story_chara_episode"] );
        }
        if (userData.ContainsKey("user_story_event_episode"))
        {
            SetUserEventEpisodeDictionary( userData["user_story_event_episode"] );
        }
        if (userData.ContainsKey("user_episode"))
        {
            SetUserEpisodeDictionary( userData["user_episode"] );
        }
        if (userData.ContainsKey("user_chara_episode"))
        {
            SetUserCharaEpisodeDictionary( userData["user_chara_episode"] );
        }
        if (userData.ContainsKey("user_event_episode"))
        {
            SetUserEventEpisodeDictionary( userData["user_event_episode"] );
        }
        if (userData.ContainsKey( "user_photo" ) )
        {
            SetUserPhotoDictionary( userData["user_photo"] );
        }

        if (userData.ContainsKey("user_deck"))
        {
            SetUserDeckDictionary( userData["user_deck"] );
        }

        if (userData.ContainsKey("user_room_deck"))
        {
            SetUserRoomDeckDictionary( userData["user_room_deck"] );
            // Avatars are rebuilt right after the room deck is stored because SetAvatarData reads
            // userRoomDeck and the character table through Cache.user. user_chara is handled
            // above, so a payload carrying both tables is applied in the order this needs.
            room.SetAvatarData ();
        }

        if (userData.ContainsKey("user_item"))
        {
            SetUserItemDictionary ( userData["user_item"] );
        }

        if (userData.ContainsKey("user_chara_voice"))
        {
            SetUserCharaVoiceDictionary( userData["user_chara_voice"] );
        }

        if (userData.ContainsKey("user_chara_profile"))
        {
            SetUserCharaProfileDictionary( userData["user_chara_profile"] );
        }

        if (userData.ContainsKey("user_chara_motion"))
        {
            SetUserCharaMotionDictionary( userData["user_chara_motion"] );
        }

        if (userData.ContainsKey("user_chara_costume"))
        {
            SetUserCharaCostumeDictionary( userData["user_chara_costume"] );
        }

        if (userData.ContainsKey("user_plate"))
        {
            SetUserPlateDictionary( userData["user_plate"] );
        }

        // Room items, room status and room slots go to the nested Room object, which keeps its own
        // tables separate from the pack's.
        if (userData.ContainsKey("user_room_item"))
        {
            room.SetUserRoomItemData( userData["user_room_item"] );
        }
        if (userData.ContainsKey("user_room_status"))
        {
            room.SetUserRoomStatusData( userData["user_room_status"] );
        }
        if (userData.ContainsKey("user_room"))
        {
            room.SetUserRoomData( userData["user_room"] );
        }

        if (userData.ContainsKey("user_chara_radio"))
        {
            SetUserCharaRadioData( userData["user_chara_radio"] );
        }
    }

    /// <summary>
    /// Maps a table name to its badge array and counts the flagged entries. The main and legacy
    /// names of each episode table share one array, and an unknown name yields 0. The radio case
    /// passes -1 for baseId2, so only baseId1 can narrow that count.
    /// </summary>
    public int IsUserBadgeTable (string tableName, Int64 baseId1 = -1, Int64 baseId2 = -1)
    {
        switch (tableName)
        {
            case "user_chara_voice":
                return IsUserBadgeTable(charaVoiceBadge, baseId1);

            case "user_chara_costume":
                return IsUserBadgeTable(charaCostumeBadge, baseId1);

            case "user_card":
                return IsUserBadgeTable(cardBadge, baseId1);

            case "user_chara_radio" :
                return IsUserBadgeTable( charaRadioBadge, baseId1, -1 );

            case "user_story_main_episode":
            case "user_episode":
                return IsUserBadgeTable(mainEpisodeBadge, baseId1, baseId2);

            case "user_story_chara_episode":
            case "user_chara_episode":
                return IsUserBadgeTable(charaEpisodeBadge, baseId1, baseId2);

            case "user_story_event_episode":
            case "user_event_episode":
                return IsUserBadgeTable(eventEpisodeBadge, baseId1, baseId2);

            case "user_photo":
                return IsUserBadgeTable(photoBadge, baseId1, baseId2);
        }
        return 0;
    }

    /// <summary>
    /// Counts entries whose isBadge is set, filtering on baseId1 and baseId2 only when the given id
    /// is above zero. Example: flagged entries (1,5), (1,6) and (2,5) with baseId1 1 and baseId2 -1
    /// give 2; with baseId1 1 and baseId2 6 they give 1. A null or empty array, which is the state
    /// before the matching setter has run, gives 0.
    /// </summary>
    private int IsUserBadgeTable (IUserBadgeData[] dataList, Int64 baseId1 = -1, Int64 baseId2 = -1)
    {
        if (dataList == null || dataList.Length < 1) {
            return 0;
        }

        int count = 0;
        for(int i=0; i<dataList.Length; i++)
        {
            if (dataList[i].isBadge == false){
                continue;
            }

            if (baseId1 > 0 && dataList[i].baseId1 != baseId1){
                continue;
            }

            if (baseId2 > 0 && dataList[i].baseId2 != baseId2){
                continue;
            }

            count++;
        }

        return count;
    }


    /// <summary>
    /// アプリケーションパラメータアクセス用
    /// </summary>    
    public UserParamData param
    {
        get
        {
            // Created empty on the first read, so param never returns null, even before
            // UpdateUserData has stored anything.
            if (_UserParamData == null)
            {
                _UserParamData = new UserParamData();
            }

            return (_UserParamData);
        }
    }

    /// <summary>
    /// デッキ情報用テーブル取得用
    /// </summary>
    public Dictionary<int, UserDeckData> userDeck
    {
        get
        {
            if ( _userDeck == null )
            {
                _userDeck = new Dictionary<int, UserDeckData>();
            }

            return ( _userDeck ) ;
        }

        private set
        {
            _userDeck = value;
        }
    }

    /// <summary>
    /// Keeps only decks numbered 1 through DEFINE_APP.CARD.DECK_MAX and drops out-of-range rows
    /// without any log. Dictionary.Add throws on a repeated deckNo, so the payload must hold each
    /// deck number only once.
    /// </summary>
    public void SetUserDeckDictionary ( AppData userDeckParam )
    {
        this.userDeck.Clear();

        foreach ( AppData value in userDeckParam )
        {
            UserDeckData work = new UserDeckData ( value ) ;

            if( work.deckNo >= 1 && work.deckNo <= DEFINE_APP.CARD.DECK_MAX )
            {
                this.userDeck.Add ( work.deckNo, work ) ;
            }
        }
    }

    /// <summary>
    /// ミニルームで使用するアバター用リスト
    /// </summary>
    public Dictionary<int, UserRoomDeckData> userRoomDeck
    {
        get
        {
            if ( _userRoomDeck == null )
            {
                _userRoomDeck = new Dictionary<int, UserRoomDeckData>();
            }

            return ( _userRoomDeck ) ;
        }

        private set
        {
            _userRoomDeck = value;
        }
    }

    /// <summary>
    /// Unlike the deck setter, this one tolerates a repeated roomId: the first row for each room is
    /// stored and later rows for it are ignored.
    /// </summary>
    public void SetUserRoomDeckDictionary ( AppData userRoomDeckParam )
    {
        this.userRoomDeck.Clear();

        foreach ( AppData value in userRoomDeckParam )
        {
            UserRoomDeckData work = new UserRoomDeckData ( value );

            if ( ! userRoomDeck.ContainsKey ( work.roomId ) )
            {
                this.userRoomDeck.Add ( work.roomId, work );
            }
        }
    }

    #region カード
    /// <summary>
    /// ユーザーのカードリスト
    /// </summary>
    public IDictionary<long, UserCardData> card
    {
        get
        {
            if ( _userCardData == null )
            {
                _userCardData = new Dictionary<long, UserCardData>();
            }

            return ( _userCardData ) ;
        }

        private set
        {
            _userCardData = value;
        }
    }
    /// <summary>
    /// カードIDでユーザ所持カード情報を引けるやつ
    /// 限界突破後のデータ取得用
    /// CardIDとLimitbreakCount([0]+1)で配列検索
    /// </summary>
    public Dictionary<long, UserCardData> cardIdDic
    {
        get
        {
            if (_cardIdDic == null)
            {
                return null;
            }

            return ( _cardIdDic ) ;
        }

        private set
        {
            _cardIdDic = value;
        }
    }

    /// <summary>
    /// キャラIdでユーザ所持カード情報を引けるやつ
    /// CharaIDとcardIdで配列検索
    /// </summary>
    public Dictionary<int, Dictionary<int, UserCardData>> charaCard
    {
        get
        {
            if (_charaCard == null)
            {
                return null;
            }

            return ( _charaCard ) ;
        }

        private set
        {
            _charaCard = value;
        }
    }

    /// <summary>
    /// ユーザの所持カードリスト
    /// </summary>
    public UserCardData[] cardList { private set; get; }

    /// <summary>
    /// 衣装バッジ表示用カード一覧
    /// </summary>
    public IUserBadgeData[] cardBadge { private set; get; }

    /// <summary>
    /// カードを保持
    /// </summary>
    private void SetUserCardDictionary(AppData appData)
    {
        // The three card lookups are cleared together so they stay in step. cardList and cardBadge
        // are replaced only at the end, with arrays built from the rows that passed the master
        // check.
        card.Clear();
        cardIdDic.Clear();
        _charaCard.Clear();

        List<UserCardData> cardList = new List<UserCardData>();
        List<IUserBadgeData> cardBadgeList = new List<IUserBadgeData>();
        foreach (AppData data in appData)
        {
            UserCardData userCardData = new UserCardData(data);

            // Rows whose cardId is missing from the master card table are logged and skipped, so
            // they appear in none of the lookups or arrays.
            if (Cache.mst.card.ContainsKey(userCardData.cardId) == false)
            {
                Debug.LogError("cardId <"+ userCardData.cardId +"> is nothing.");
                continue;
            }

            cardList.Add(userCardData);

            // バッジ取得
            if (userCardData.isBadge) {
                cardBadgeList.Add(userCardData);
            }

            // キャラIdで引けるやつ
            if (charaCard.ContainsKey(userCardData.charaId) == false)
            {
                charaCard.Add( userCardData.charaId, new Dictionary<int, UserCardData>() );
            }

            // charaCard and cardIdDic are keyed by cardId, while card is keyed by cardUniqueId.
            // Add throws on a repeated key, so the payload must not hold two rows with the same
            // cardId, and each cardUniqueId must be unique.
            charaCard[userCardData.charaId].Add( userCardData.cardId, userCardData );

            card.Add(userCardData.cardUniqueId, userCardData);
            // カードIDで引けるやつ
            cardIdDic.Add(userCardData.cardId, userCardData);
        }

        this.cardList  = cardList.ToArray();
        this.cardBadge = cardBadgeList.ToArray();
    }
    #endregion

    #region キャラ

    /// <summary>
    /// ユーザーのキャラリスト
    /// </summary>
    public IDictionary<int, UserCharaData> chara
    {
        get
        {
            if ( _userCharaData == null )
            {
                _userCharaData = new Dictionary<int, UserCharaData>();
            }

            return ( _userCharaData ) ;
        }

        private set
        {
            _userCharaData = value;
        }
    }

    /// <summary>
    /// キャラを保持
    /// </summary>
    private void SetUserCharaDictionary (AppData appDatas)
    {
        // Characters missing from master are logged and skipped. Add throws if the payload repeats
        // a charaId.
        chara.Clear();

        foreach (AppData appData in appDatas)
        {
            UserCharaData userDataChara = new UserCharaData ( appData );

            if (Cache.mst.chara.ContainsKey(userDataChara.charaId) == false)
            {
                AppDebug.LogError("charaId <"+ userDataChara.charaId +"> is nothing.", "Develop");
                continue;
            }

            //アイテム登録
            chara.Add(userDataChara.charaId, userDataChara);
        }
    }
    #endregion

    #region ユーザのア所持アイテムイテム

    /// <summary>
    /// ユーザ所持アイテム情報用テーブル取得用
    /// </summary>
    public Dictionary<int, ItemInfo> userItemDic
    {
        get
        {
            if ( _userItemDic == null )
            {
                _userItemDic = new Dictionary<int, ItemInfo>();
            }

            return ( _userItemDic ) ;
        }

        private set
        {
            _userItemDic = value;
        }
    }

    /// <summary>
    /// There is no master check here: every row is stored by itemId. A repeated itemId makes Add
    /// throw.
    /// </summary>
    public void SetUserItemDictionary(AppData userItemData )
    {
        this.userItemDic.Clear ();

        foreach (AppData value in userItemData)
        {
            ItemInfo itemData = new ItemInfo ( value ) ;

            this.userItemDic.Add ( itemData.itemId, itemData );
        }
    }

    #endregion

    #region エピソード

    /// <summary>
    /// ストーリー メイン：話 情報取得用テーブル取得用
    /// </summary>
    public IDictionary<int, UserStoryMainEpisodeData> mainEpisodesRow
    {
        get
        {
            return _mainEpisodesRow;
        }
    }
    public IDictionary<int, IDictionary<int, IDictionary<int, UserStoryMainEpisodeData>>> mainEpisodes
    {
        get
        {
            return _mainEpisodes;
        }
    }
    /// <summary>
    /// The badge arrays for the episode tables are private and are read only through
    /// IsUserBadgeTable. They stay null until the matching setter runs, which that method counts as
    /// zero badges.
    /// </summary>
    IUserBadgeData[]    mainEpisodeBadge    { set; get; }

    /// <summary>
    /// Builds an entry for every master main episode first. Each starts as NOT_OPEN, or as UNREAD
    /// when its master row has no release condition. Each server row is then applied to the
    /// matching prebuilt entry through SetData. The freshly parsed row object only locates the
    /// entry and supplies isBadge.
    /// </summary>
    void SetUserEpisodeDictionary (AppData appDatas)
    {
        ResetUserEpisodeDictionary();

        List<IUserBadgeData> badgeList = new List<IUserBadgeData>();

        foreach (var itr in Cache.mst.storyMainEpisode)
        {
            // 生成するものを外部スクリプトに置くのはWKでの読み込みが出来ない為
            DEFINE_APP.EPISODE.READ_STATUS readStatus =  DEFINE_APP.EPISODE.READ_STATUS.NOT_OPEN;
            if (string.IsNullOrEmpty( itr.Value.releaseCondition )) {
                readStatus =  DEFINE_APP.EPISODE.READ_STATUS.UNREAD;
            }

            UserStoryMainEpisodeData data = new UserStoryMainEpisodeData(itr.Value, readStatus);

            mainEpisodesRow.Add( data.mainEpisodeId, data );

            // Part and chapter buckets are created on demand, so the nested tables hold exactly
            // the parts and chapters that have at least one master episode.
            if (mainEpisodes.ContainsKey(data.mstChapter.partId) == false)
            {
                mainEpisodes.Add( data.mstChapter.partId, new Dictionary<int, IDictionary<int, UserStoryMainEpisodeData>>() );
            }

            if (mainEpisodes[ data.mstChapter.partId ].ContainsKey(data.mst.chapterId) == false)
            {
                mainEpisodes[ data.mstChapter.partId ].Add( data.mst.chapterId, new Dictionary<int, UserStoryMainEpisodeData>() );
            }

            mainEpisodes[ data.mstChapter.partId ][ data.mst.chapterId ].Add( data.mainEpisodeId, data );
        }

        foreach (AppData appData in appDatas)
        {
            UserStoryMainEpisodeData data = new UserStoryMainEpisodeData( appData );

            // The indexers throw KeyNotFoundException if a server row names a part, chapter or
            // episode with no master row. Master data must therefore be loaded before this runs
            // and must cover every user row.
            mainEpisodes[ data.mstChapter.partId ][ data.mst.chapterId ][ data.mainEpisodeId ].SetData( appData );

            if (data.isBadge) {
                badgeList.Add(data);
            }
        }

        mainEpisodeBadge = badgeList.ToArray();
    }

    /// <summary>
    /// Empties both main-episode tables, the same ones the setter rebuilds. Reads after a reset
    /// find nothing until the next load.
    /// </summary>
    public void ResetUserEpisodeDictionary ()
    {
        mainEpisodesRow.Clear();
        mainEpisodes   .Clear();
    }

    /// <summary>
    /// Fills the caller's list in place instead of allocating a new one. The list is cleared first,
    /// so a missing part or chapter leaves it empty. Entries come in the inner dictionary's
    /// enumeration order, which Dictionary does not guarantee to match episode id order.
    /// </summary>
    public void CreateMainEpisodeList ( int partId, int chapterId, ref List <UserStoryMainEpisodeData> list )
    {
        list.Clear();

        if ( mainEpisodes.ContainsKey( partId ) == false )
        {
            return;
        }

        if ( mainEpisodes[ partId ].ContainsKey( chapterId ) == false )
        {
            return;
        }

        foreach ( KeyValuePair < int, UserStoryMainEpisodeData > itr in mainEpisodes[ partId ][ chapterId ] )
        {
            list.Add( itr.Value );
        }
    }

    /// <summary>
    /// ストーリー キャラクター：話 情報取得用テーブル取得用
    /// </summary>
    public IDictionary<int, IDictionary<int, UserStoryCharaEpisodeData>> charaEpisodes
    {
        get
        {
            return _charaEpisodes;
        }
    }

    IUserBadgeData[]    charaEpisodeBadge    { set; get; }

    void SetUserCharaEpisodeDictionary (AppData appDatas)
    {
        ResetUserCharaEpisodeDictionary();

        List<IUserBadgeData> badgeList = new List<IUserBadgeData>();

        // Same two-pass build as for main episodes, except that master rows whose release
        // condition is the literal string NO_CONDITION are left out. Those rows have no entry
        // unless a server row adds one below.
        foreach (KeyValuePair<int, MstStoryCharaEpisodeData> itr in Cache.mst.storyCharaEpisode)
        {
            // 生成するものを外部スクリプトに置くのはWKでの読み込みが出来ない為
            DEFINE_APP.EPISODE.READ_STATUS readStatus =  DEFINE_APP.EPISODE.READ_STATUS.NOT_OPEN;
            if (string.IsNullOrEmpty( itr.Value.releaseCondition )) {
                readStatus =  DEFINE_APP.EPISODE.READ_STATUS.UNREAD;
            }
            else if (itr.Value.releaseCondition == "NO_CONDITION") {
                // 負の遺産なので飛ばす。
                continue;
            }
            
            UserStoryCharaEpisodeData data = new UserStoryCharaEpisodeData(itr.Value, readStatus);

            if (charaEpisodes.ContainsKey( data.charaId ) == false)
            {
                charaEpisodes.Add( data.charaId, new Dictionary<int, UserStoryCharaEpisodeData>() );
            }

            // The outer master keys are unique, so this inner Add cannot collide while the table
            // is built from master.
            charaEpisodes[ data.charaId ].Add( data.charaEpisodeId, data );
        }

        foreach (AppData appData in appDatas)
        {
            UserStoryCharaEpisodeData data = new UserStoryCharaEpisodeData( appData );
            // A server row is merged only when its id exists in master. An existing entry is
            // updated in place; otherwise the parsed server object itself is stored. This is how a
            // NO_CONDITION episode the user holds gets back into the table.
            if (Cache.mst.storyCharaEpisode.ContainsKey( data.charaEpisodeId )) {
                if (charaEpisodes.ContainsKey(data.charaId) == false) {
                    charaEpisodes.Add( data.charaId, new Dictionary<int, UserStoryCharaEpisodeData>() );
                }

                if (charaEpisodes[ data.charaId ].ContainsKey(data.charaEpisodeId) == true) {
                    charaEpisodes[ data.charaId ][ data.charaEpisodeId ].SetData( appData );
                }
                else {
                    charaEpisodes[ data.charaId ].Add ( data.charaEpisodeId, data );
                }
            }

            if (data.isBadge) {
                badgeList.Add(data);
            }
        }

        charaEpisodeBadge = badgeList.ToArray();
    }

    public void ResetUserCharaEpisodeDictionary ()
    {
        charaEpisodes.Clear();
    }

    /// <summary>
    /// Fills the list in place, like the main list, keeping only episodes whose master
    /// charaEpisodeType equals type. An unknown charaId leaves the list empty.
    /// </summary>
    public void CreateCharaEpisodeList ( int charaId, DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE type, ref List <UserStoryCharaEpisodeData> list )
    {
        list.Clear();

        if ( ! charaEpisodes.ContainsKey( charaId ) )
        {
            return;
        }

        foreach ( KeyValuePair < int, UserStoryCharaEpisodeData > itr in charaEpisodes[ charaId ] )
        {
            if ( itr.Value.mst.charaEpisodeType != type )
            {
                continue ;
            }

            list.Add( itr.Value );
        }
    }


    /// <summary>
    /// ストーリー アニメ：話 情報取得用テーブル取得用
    /// </summary>
    public IDictionary<int, UserStoryEventEpisodeData> eventEpisodesRow
    {
        get
        {
            return _eventEpisodesRow;
        }
    }
    public IDictionary<int, IDictionary<int, UserStoryEventEpisodeData>> eventEpisodes
    {
        get
        {
            return _eventEpisodes;
        }
    }
    IUserBadgeData[]    eventEpisodeBadge    { set; get; }

    /// <summary>
    /// イベントエピソード取得
    /// </summary>
    /// <param name="appDatas"></param>
    void SetUserEventEpisodeDictionary (AppData appDatas)
    {
        ResetUserEventEpisodeDictionary();

        List<IUserBadgeData> badgeList = new List<IUserBadgeData>();

        // Same two-pass build as for main episodes. Every master event episode gets a NOT_OPEN or
        // UNREAD entry, grouped by eventId and also stored by id in eventEpisodesRow.
        foreach (KeyValuePair<int, MstStoryEventEpisodeData> itr in Cache.mst.storyEventEpisode)
        {
            // 生成するものを外部スクリプトに置くのはWKでの読み込みが出来ない為
            DEFINE_APP.EPISODE.READ_STATUS readStatus =  DEFINE_APP.EPISODE.READ_STATUS.NOT_OPEN;
            if (string.IsNullOrEmpty( itr.Value.releaseCondition )) {
                readStatus =  DEFINE_APP.EPISODE.READ_STATUS.UNREAD;
            }

            UserStoryEventEpisodeData data = new UserStoryEventEpisodeData(itr.Value, readStatus);

            eventEpisodesRow.Add( data.eventEpisodeId, data );

            if (eventEpisodes.ContainsKey( data.eventId ) == false)
            {
                eventEpisodes.Add( data.eventId, new Dictionary<int, UserStoryEventEpisodeData>() );
            }

            eventEpisodes[ data.eventId ].Add( data.eventEpisodeId, data );
        }

        foreach (AppData appData in appDatas)
        {
            UserStoryEventEpisodeData data = new UserStoryEventEpisodeData( appData );

            // Throws KeyNotFoundException when a server row's eventId or eventEpisodeId is not
            // among the prebuilt entries, so master data must cover every user row.
            eventEpisodes[ data.eventId ][ data.eventEpisodeId ].SetData( appData );

            if (data.isBadge) {
                badgeList.Add(data);
            }
        }

        eventEpisodeBadge = badgeList.ToArray();
    }

    public void ResetUserEventEpisodeDictionary ()
    {
        eventEpisodesRow.Clear();
        eventEpisodes   .Clear();
    }

    /// <summary>
    /// Fills the list in place with every episode of eventId, or leaves it empty when the event is
    /// unknown. No read-state filter is applied.
    /// </summary>
    public void CreateEventEpisodeList ( int eventId, ref List <UserStoryEventEpisodeData> list )
    {
        list.Clear();

        if ( ! eventEpisodes.ContainsKey( eventId ) )
        {
            return;
        }

        foreach ( KeyValuePair < int, UserStoryEventEpisodeData > itr in eventEpisodes[ eventId ] )
        {
            list.Add( itr.Value );
        }
    }


    /// <summary>
    /// スチル 情報取得用テーブル取得用
    /// </summary>
    public IDictionary<int, UserPhotoData> photosRow
    {
        get
        {
            return _photosRow;
        }
    }
    public IDictionary<int, IDictionary<int, UserPhotoData>> photos
    {
        get
        {
            return _photos;
        }
    }

    IUserBadgeData[]    photoBadge    { set; get; }

    void SetUserPhotoDictionary (AppData appDatas)
    {
        ResetUserPhotoDictionary();

        List<IUserBadgeData> badgeList = new List<IUserBadgeData>();

        foreach (KeyValuePair<int, MstStoryPhotoData> itr in Cache.mst.storyPhoto)
        {
            // Photos ignore release conditions: every master photo starts as NOT_OPEN, and only a
            // server row changes its state.
            UserPhotoData data = new UserPhotoData(itr.Value, DEFINE_APP.EPISODE.READ_STATUS.NOT_OPEN);

            photosRow.Add( data.photoId, data );

            if (photos.ContainsKey((int) data.mst.photoType) == false)
            {
                photos.Add( (int) data.mst.photoType, new Dictionary<int, UserPhotoData>() );
            }

            photos[ (int) data.mst.photoType ].Add( data.photoId, data );
        }

        foreach (AppData appData in appDatas)
        {
            UserPhotoData data  = new UserPhotoData( appData );
            // The stored entry is found through the parsed row's master photoType and photoId. The
            // badge list receives that stored entry, so badge holders are the same objects callers
            // read from photos.
            UserPhotoData data2 =photos[ (int) data.mst.photoType ][ data.mst.photoId ];

            data2.SetData( appData );

            if (data.isBadge) {
                badgeList.Add(data2);
            }
        }

        photoBadge = badgeList.ToArray();
    }

    public void ResetUserPhotoDictionary ()
    {
        photosRow.Clear();
        photos   .Clear();
    }

    /// <summary>
    /// photoType is the integer value used as the outer key. Only entries with isListing set are
    /// copied, so a photo without it sits in photos but is never listed.
    /// </summary>
    public void CreateStillList ( int photoType, ref List <UserPhotoData> list )
    {
        list.Clear();

        if ( ! photos.ContainsKey( photoType ) )
        {
            return;
        }

        foreach ( KeyValuePair < int, UserPhotoData > itr in photos[ photoType ] )
        {
            if ( ! itr.Value.isListing )
            {
                continue;
            }

            list.Add( itr.Value );
        }
    }


    /// <summary>
    /// ストーリー メイン シーン 情報取得用テーブル取得用
    /// </summary>
    public IDictionary<int, MstEpisodeSceneData> mstStoryMainScene
    {
        get
        {
            return _mstStoryMainScene;
        }
    }

    /// <summary>
    /// The three scene setters share SetMasterStoryScene and differ only in which table they fill.
    /// </summary>
    public void SetMasterStoryMainScene (AppData appDatas) {
        SetMasterStoryScene(ref _mstStoryMainScene, appDatas);
    }

    /// <summary>
    /// ストーリー キャラクター シーン 情報取得用テーブル取得用
    /// </summary>
    public IDictionary<int, MstEpisodeSceneData>          mstStoryCharaScene
    {
        get
        {
            return _mstStoryCharaScene;
        }
    }

    public void SetMasterStoryCharaScene (AppData appDatas) {
        SetMasterStoryScene(ref _mstStoryCharaScene, appDatas);
    }

    /// <summary>
    /// ストーリー アニメ シーン 情報取得用テーブル取得用
    /// </summary>
    public IDictionary<int, MstEpisodeSceneData>          mstStoryEventScene
    {
        get
        {
            return _mstStoryEventScene;
        }
    }

    public void SetMasterStoryEventScene (AppData appDatas) {
        SetMasterStoryScene(ref _mstStoryEventScene, appDatas);
    }

    /// <summary>
    /// Clears and refills the table passed by reference, so the field keeps the same dictionary
    /// object that callers may already hold. Scenes are read from the action.story_scene node and
    /// keyed by sequenceNo; a repeated sequenceNo makes Add throw.
    /// </summary>
    void SetMasterStoryScene (ref IDictionary<int, MstEpisodeSceneData> storyScene, AppData appDatas)
    {
        storyScene.Clear();

        // 演出
        foreach (KeyValuePair<object, object> itr in appDatas["action"]["story_scene"])
        {
            MstEpisodeSceneData data = new MstEpisodeSceneData(itr.Value as AppData);
            storyScene.Add(data.sequenceNo, data);
        }
    }



    #endregion

    #region キャラクターボイス

    public Dictionary<int, Dictionary<long, UserCharaVoiceData>> charaVoice
    {
        get
        {
            if ( _charaVoice == null )
            {
                _charaVoice = new Dictionary<int, Dictionary<long, UserCharaVoiceData>>();
            }

            return ( _charaVoice ) ;
        }

        private set
        {
            _charaVoice = value;
        }
    }

    /// <summary>
    /// ユーザの所持ボイスデータ一覧
    /// </summary>
    public UserCharaVoiceData[] charaVoiceList { private set; get; }

    IUserBadgeData[]    charaVoiceBadge    { set; get; }

    /// <summary>
    /// Every row goes into charaVoiceList, but the per-character table keeps only the first row for
    /// each charaVoiceId. No master check filters rows here.
    /// </summary>
    private void SetUserCharaVoiceDictionary (AppData appData)
    {
        List<UserCharaVoiceData> voiceList = new List<UserCharaVoiceData>();
        List<IUserBadgeData> badgeList = new List<IUserBadgeData>();

        charaVoice.Clear();

        foreach (AppData data in appData)
        {
            UserCharaVoiceData userCharaVoiceData = new UserCharaVoiceData(data);
            voiceList.Add(userCharaVoiceData);
            // A voice counts as a badge only when it is flagged and its master voice is marked for
            // the character detail display. A flagged voice without that master mark adds no
            // badge.
            if (userCharaVoiceData.isBadge && userCharaVoiceData.mstCharaVoiceData.charaDetailDisplayFlg) {
                badgeList.Add(userCharaVoiceData);
            }

            if (charaVoice.ContainsKey(userCharaVoiceData.charaId) == false)
            {
                charaVoice.Add(userCharaVoiceData.charaId, new Dictionary<long, UserCharaVoiceData>());
            }
            if (charaVoice[userCharaVoiceData.charaId].ContainsKey(userCharaVoiceData.charaVoiceId) == false)
            {
                charaVoice[userCharaVoiceData.charaId].Add(userCharaVoiceData.charaVoiceId, userCharaVoiceData);
            }


        }

        this.charaVoiceList = voiceList.ToArray();
        this.charaVoiceBadge = badgeList.ToArray();
    }

    #endregion

    #region キャラクタープロフィール

    /// <summary>
    /// キャラクターのプロフィールリスト
    /// </summary>
    public Dictionary<int, Dictionary<int, UserCharaProfileData>> charaProfile
    {
        get
        {
            if ( _charaProfile == null )
            {
                _charaProfile = new Dictionary<int, Dictionary<int, UserCharaProfileData>>();
            }

            return ( _charaProfile ) ;
        }

        private set
        {
            _charaProfile = value;
        }
    }

    /// <summary>
    /// A profile is kept only when master lists both its charaId and its charaProfileId under that
    /// character; other rows are logged and skipped. Profiles have no badge array.
    /// </summary>
    private void SetUserCharaProfileDictionary(AppData appData)
    {
        charaProfile.Clear();

        foreach (AppData data in appData)
        {
            UserCharaProfileData userCharaProfileData = new UserCharaProfileData(data);

            if (Cache.mst.charaProfile.ContainsKey(userCharaProfileData.charaId) == false ||
                Cache.mst.charaProfile[userCharaProfileData.charaId].ContainsKey(userCharaProfileData.charaProfileId) == false)
            {
                AppDebug.LogError("charaProfileId <"+ userCharaProfileData.charaProfileId +"> is nothing.", "Develop");
                continue;
            }

            if (charaProfile.ContainsKey(userCharaProfileData.charaId) == false)
            {
                charaProfile.Add(userCharaProfileData.charaId, new Dictionary<int, UserCharaProfileData>());
            }
            charaProfile[userCharaProfileData.charaId].Add(userCharaProfileData.charaProfileId, userCharaProfileData);
        }
    }

    #endregion

    #region キャラクターモーション

    /// <summary>
    /// キャラクターのモーションリスト
    /// </summary>
    public Dictionary<int, Dictionary<int, UserCharaMotionData>> charaMotion
    {
        get
        {
            if ( _charaMotion == null )
            {
                _charaMotion = new Dictionary<int, Dictionary<int, UserCharaMotionData>>();
            }

            return ( _charaMotion ) ;
        }

        private set
        {
            _charaMotion = value;
        }
    }

    /// <summary>
    /// ユーザの所持モーションデータ一覧
    /// </summary>
    public UserCharaMotionData[] charaMotionList { private set; get; }

     /// <summary>
    /// モーション・衣装バッジ表示用カード一覧
    /// </summary>
    public IUserBadgeData[] charaCostumeBadge { private set; get; }


    /// <summary>
    /// Uses the same two-level master check as profiles, against the nested charaMotion master
    /// table. Accepted rows also go into charaMotionList. A repeated charaMotionId for one
    /// character makes Add throw.
    /// </summary>
    private void SetUserCharaMotionDictionary(AppData appData)
    {
        List<UserCharaMotionData> motionList = new List<UserCharaMotionData>();

        charaMotion.Clear();

        foreach (AppData data in appData)
        {
            UserCharaMotionData userCharaMotionData = new UserCharaMotionData(data);

            if (Cache.mst.charaMotion.ContainsKey(userCharaMotionData.charaId) == false ||
                Cache.mst.charaMotion[userCharaMotionData.charaId].ContainsKey(userCharaMotionData.charaMotionId) == false)
            {
                AppDebug.LogError("charaMotionId <"+ userCharaMotionData.charaMotionId +"> is nothing.", "Develop");
                continue;
            }

            motionList.Add(userCharaMotionData);

            if (charaMotion.ContainsKey(userCharaMotionData.charaId) == false)
            {
                charaMotion.Add(userCharaMotionData.charaId, new Dictionary<int, UserCharaMotionData>());
            }
            charaMotion[userCharaMotionData.charaId].Add(userCharaMotionData.charaMotionId, userCharaMotionData);
        }

        this.charaMotionList = motionList.ToArray();
    }

    /// <summary>
    /// Returns null when master has no motions for charaId. Otherwise it returns one entry per
    /// master motion: the owned entry where the user has that motion, or else a placeholder built
    /// from master data.
    /// </summary>
    public List<UserCharaMotionData> GetUserCharaMotionList(int charaId)
    {
        if (Cache.mst.charaMotion.ContainsKey (charaId) == false) {
            return null;
        }

        List<UserCharaMotionData> list = new List<UserCharaMotionData>();
        //未取得のものを生成
        foreach (KeyValuePair<int, MstCharaMotionData> itr in Cache.mst.charaMotion[charaId])
        {
            if (charaMotion.ContainsKey (charaId) == true &&
                charaMotion[charaId].ContainsKey(itr.Value.charaMotionId))
            {
                list.Add(charaMotion[charaId][itr.Value.charaMotionId]);
            }
            else
            {
                list.Add(new UserCharaMotionData(itr.Value));
            }
        }

        // Splits the list into open motions first and the rest after. List.Sort is not stable, so
        // the order inside each group is not guaranteed to follow master order.
        list.Sort(delegate(UserCharaMotionData a, UserCharaMotionData b)
        {
            if (a.isOpen == true && b.isOpen == false)
            {
                return -1;
            }
            else if (a.isOpen == false && b.isOpen == true)
            {
                return 1;
            }
            return 0;
        });

        return list;
    }

    #endregion

    #region キャラクター衣装

    /// <summary>
    /// キャラクターの衣装リスト
    /// </summary>
    public Dictionary<int, Dictionary<int, UserCharaCostumeData>> charaCostume
    {
        get
        {
            if ( _charaCostume == null )
            {
                _charaCostume = new Dictionary<int, Dictionary<int, UserCharaCostumeData>>();
            }

            return ( _charaCostume ) ;
        }

        private set
        {
            _charaCostume = value;
        }
    }

    /// <summary>
    /// Rows are filtered against the flat master costume table by charaCostumeId. A flagged row
    /// joins the badge list before the duplicate check, and only the first row for each
    /// charaCostumeId is stored.
    /// </summary>
    private void SetUserCharaCostumeDictionary(AppData appData)
    {
        List<IUserBadgeData> badgeList = new List<IUserBadgeData>();

        charaCostume.Clear();

        foreach (AppData data in appData)
        {
            UserCharaCostumeData userCharaCostumeData = new UserCharaCostumeData(data);

            if (Cache.mst.charaCostume.ContainsKey(userCharaCostumeData.charaCostumeId) == false)
            {
                continue;
            }

            if (userCharaCostumeData.isBadge) {
                badgeList.Add(userCharaCostumeData);
            }

            if (charaCostume.ContainsKey(userCharaCostumeData.charaId) == false)
            {
                charaCostume.Add(userCharaCostumeData.charaId, new Dictionary<int, UserCharaCostumeData>());
            }

            if (charaCostume[userCharaCostumeData.charaId].ContainsKey(userCharaCostumeData.charaCostumeId) == true)
            {
                continue;
            }

            charaCostume[userCharaCostumeData.charaId].Add(userCharaCostumeData.charaCostumeId, userCharaCostumeData);
        }

        this.charaCostumeBadge = badgeList.ToArray();
    }

    /// <summary>
    /// Walks the character's sorted master costumes, using the owned entry where one exists and a
    /// placeholder otherwise. NO_CONDITION costumes are dropped only when the user does not own
    /// them. Returns null when master has no costumes for charaId.
    /// </summary>
    public List<UserCharaCostumeData> GetUserCharaCostumeList(int charaId)
    {
        List<UserCharaCostumeData> list = new List<UserCharaCostumeData>();

        if (Cache.mst.charaCostumeSorting.ContainsKey (charaId) == false) {
            return null;
        }

        foreach (KeyValuePair<int, MstCharaCostumeData> itr in Cache.mst.charaCostumeSorting[charaId])
        {
            if (charaCostume.ContainsKey (charaId) == true &&
                charaCostume[charaId].ContainsKey(itr.Value.charaCostumeId))
            {
                list.Add(charaCostume[charaId][itr.Value.charaCostumeId]);
            }
            else
            {
                if (itr.Value.releaseCondition == "NO_CONDITION") {
                    // 負の遺産
                    continue;
                }
                list.Add(new UserCharaCostumeData(itr.Value));
            }
        }

        // Open costumes come first, then costumes are ordered by charaCostumeId ascending.
        // Example: 12 open, 10 closed and 11 open sort to 11, 12, 10.
        list.Sort(delegate(UserCharaCostumeData a, UserCharaCostumeData b)
        {
            if (a.isOpen == true && b.isOpen == false)
            {
                return -1;
            }
            else if (a.isOpen == false && b.isOpen == true)
            {
                return 1;
            }

            return a.charaCostumeId.CompareTo(b.charaCostumeId);
        });

        return list;
    }
    #endregion

    #region 立ち絵・アイキャッチ
    /// <summary>
    /// Casts the unlock type to CONDITION_TYPE and reports whether Cache.user's table for that kind
    /// holds unlockTargetId under charaId. Unknown types give false. The voice table is keyed by
    /// long, so the int target id is widened for that lookup.
    /// </summary>
    public bool IsClearCondition( int charaId, MstUnlockData mstUnlockData)
    {
        DEFINE_APP.CARD.CONDITION_TYPE unlockType= (DEFINE_APP.CARD.CONDITION_TYPE)mstUnlockData.unlockType;
        int unlockTargetId = mstUnlockData.unlockTargetId;

        switch (unlockType)
        {
        case DEFINE_APP.CARD.CONDITION_TYPE.CHARA_EPISODE:
            {
                if (Cache.user.charaEpisodes.ContainsKey(charaId) == false)
                {
                    return false;
                }

                return Cache.user.charaEpisodes[charaId].ContainsKey(unlockTargetId);
            }

        case DEFINE_APP.CARD.CONDITION_TYPE.CHARA_VOICE:
            {
                if (Cache.user.charaVoice.ContainsKey(charaId) == false)
                {
                    return false;
                }

                return Cache.user.charaVoice[charaId].ContainsKey(unlockTargetId);
            }

        case DEFINE_APP.CARD.CONDITION_TYPE.CHARA_MOTION:
            {
                if (Cache.user.charaMotion.ContainsKey(charaId) == false)
                {
                    return false;
                }

                return Cache.user.charaMotion[charaId].ContainsKey(unlockTargetId);
            }

        case DEFINE_APP.CARD.CONDITION_TYPE.CHARA_COSTUME:
            {
                if (Cache.user.charaCostume.ContainsKey(charaId) == false)
                {
                    return false;
                }

                return Cache.user.charaCostume[charaId].ContainsKey(unlockTargetId);
            }

        case DEFINE_APP.CARD.CONDITION_TYPE.CHARA_PROFILE:
            {
                if (Cache.user.charaProfile.ContainsKey(charaId) == false)
                {
                    return false;
                }

                return Cache.user.charaProfile[charaId].ContainsKey(unlockTargetId);
            }

        default:
            {
                return false;
            }
        }
    }

    /// <summary>
    /// キャラの解禁条件（ただしくはユニット）を形に落とす
    /// </summary>
    public List<IUserUnlockInfo> GetUserCharaTrustRankList(int charaId)
    {
        List<IUserUnlockInfo> resultList = new List<IUserUnlockInfo>();

        // A character with no trust-rank master rows gets an empty list, never null.
        if (Cache.mst.charaTrustRank.ContainsKey(charaId) == false)
        {
            return resultList;
        }

        // Rank rows are copied into a list and sorted ascending by trustRank through subtraction,
        // so the output follows rank order. For example, rows at ranks 3 and 1 put the rank-1 item
        // first.
        List<MstCharaTrustRankData> list = UtilSystem.CastCollectionToList<MstCharaTrustRankData>(Cache.mst.charaTrustRank[charaId].Values);
        list.Sort(delegate(MstCharaTrustRankData a, MstCharaTrustRankData b){
            return a.trustRank - b.trustRank;
        });

        foreach (MstCharaTrustRankData itr in list)
        {
            // Each rank row names a type and a targetId. A type not matched below, and
            // chara_profile, add nothing. Missing master rows and NO_CONDITION rows are skipped in
            // every case.
            switch (itr.type)
            {
                case "chara_costume":
                    {
                        // Costume and episode targets are looked up in flat master tables by
                        // targetId alone, while motion and voice targets are looked up under
                        // charaId.
                        if (Cache.mst.charaCostume.ContainsKey(itr.targetId) == false) {
                            break;
                        }
                        if (Cache.mst.charaCostume[itr.targetId].releaseCondition == "NO_CONDITION") {
                            // 負の遺産
                            break;
                        }

                        // 未取得リストを生成
                        //　リスト内のデータが辞書内にあったならそのリストを格納。
                        if (charaCostume.ContainsKey(charaId) == true && charaCostume[charaId].ContainsKey(itr.targetId))
                        {
                            resultList.Add(charaCostume[charaId][itr.targetId]);
                        }
                        else {
                            resultList.Add(new UserCharaCostumeData(Cache.mst.charaCostume[itr.targetId]));
                        }
                        break;
                    }
                case "chara_radio":
                    {
                        if (Cache.mst.charaRadioPK.ContainsKey(itr.targetId) == false) {
                            break;
                        }
                        if (Cache.mst.charaRadioPK[itr.targetId].releaseCondition == "NO_CONDITION") {
                            // 負の遺産
                            break;
                        }

                        // 未取得リストを生成
                        //　リスト内のデータが辞書内にあったならそのリストを格納。
                        if (charaRadioPK.ContainsKey(itr.targetId) == true )
                        {
                            resultList.Add( charaRadioPK[itr.targetId] );
                        }
                        else
                        {
                            resultList.Add( new UserCharaRadioData( Cache.mst.charaRadioPK[itr.targetId] ) );
                        }
                        break;
                    }
                case "chara_episode":
                    {
                        if (Cache.mst.storyCharaEpisode.ContainsKey(itr.targetId) == false) {
                            break;
                        }
                        if (Cache.mst.storyCharaEpisode[itr.targetId].releaseCondition == "NO_CONDITION") {
                            // 負の遺産
                            break;
                        }

                        //　リスト内のデータが辞書内にあったならそのリストを格納。
                        if (charaEpisodes.ContainsKey(charaId) == true && charaEpisodes[charaId].ContainsKey(itr.targetId))
                        {
                            resultList.Add(charaEpisodes[charaId][itr.targetId]);
                        }
                        else
                        {
                            // Placeholder episodes are created as NOT_OPEN whatever their master
                            // release condition.
                            resultList.Add(new UserStoryCharaEpisodeData(Cache.mst.storyCharaEpisode[itr.targetId], DEFINE_APP.EPISODE.READ_STATUS.NOT_OPEN));
                        }

                        break;
                    }
                case "chara_motion":
                    {
                        if (Cache.mst.charaMotion.ContainsKey(charaId) == false ||
                            Cache.mst.charaMotion[charaId].ContainsKey(itr.targetId) == false) {
                            break;
                        }
                        if (Cache.mst.charaMotion[charaId][itr.targetId].releaseCondition == "NO_CONDITION") {
                            // 負の遺産
                            break;
                        }

                        //　リスト内のデータが辞書内にあったならそのリストを格納。
                        if (charaMotion.ContainsKey(charaId) == true && charaMotion[charaId].ContainsKey(itr.targetId))
                        {
                            resultList.Add(charaMotion[charaId][itr.targetId]);
                        }
                        else
                        {
                            resultList.Add(new UserCharaMotionData(Cache.mst.charaMotion[charaId][itr.targetId]));
                        }
                        break;
                    }
                case "chara_profile":
                    {
                        break;
                    }
                case "chara_voice":
                    {
                        if (Cache.mst.charaVoice.ContainsKey(charaId) == false ||
                            Cache.mst.charaVoice[charaId].ContainsKey(itr.targetId) == false) {
                            break;
                        }
                        if (Cache.mst.charaVoice[charaId][itr.targetId].releaseCondition == "NO_CONDITION") {
                            // 負の遺産
                            break;
                        }

                        //　リスト内のデータが辞書内にあったならそのリストを格納。
                        if (charaVoice.ContainsKey(charaId) == true && charaVoice[charaId].ContainsKey(itr.targetId))
                        {
                            resultList.Add(charaVoice[charaId][itr.targetId]);
                        }
                        else
                        {
                            resultList.Add(new UserCharaVoiceData(Cache.mst.charaVoice[charaId][itr.targetId]));
                        }
                        break;
                    }
            }
        }

        return resultList;
    }
    #endregion

    #region ユーザプレート

    /// <summary>
    /// ユーザプレートリスト
    /// </summary>
    public IDictionary<int, UserPlateData> plate
    {
        get
        {
            if ( _plate == null )
            {
                _plate = new Dictionary<int, UserPlateData>();
            }

            return ( _plate ) ;
        }
    }

    /// <summary>
    /// Plates missing from master are logged and skipped. A repeated plateId makes Add throw.
    /// </summary>
    private void SetUserPlateDictionary(AppData appDatas)
    {
        plate.Clear();

        foreach (AppData appData in appDatas)
        {
            UserPlateData userPlateData = new UserPlateData(appData);

            if (Cache.mst.plate.ContainsKey(userPlateData.plateId) == false)
            {
                AppDebug.LogError("plateId <"+ userPlateData.plateId +"> is nothing.", "Develop");
                continue;
            }

            plate.Add(userPlateData.plateId, userPlateData);
        }
    }

    #endregion

    #region UUID


    // 新規発行判定状態
    // 0 アプリ起動中までは既存利用
    // 1 新規発行した場合
    public static int newUuidFlg { get; private set; }

    /// <summary>
    /// Sets the new-UUID flag back to 0. GetUuid sets it to 1 only when it has to create and store
    /// a fresh id.
    /// </summary>
    public static void InitNewUuid()
    {
        newUuidFlg = 0;
    }


    /// <summary>
    /// UUID 取得
    /// 1) 保存されているなら、それを利用
    /// 2) 保存されてないなら、UUID を発行、保存、それを利用
    /// </summary>
    public static string GetUuid()
    {
        string key = "uuid";
        string uuid = PlayerPrefs.GetString(key);
        // PlayerPrefs.GetString returns an empty string for a missing key, so a first launch and a
        // stored empty value both lead to a new id. The new id is saved, newUuidFlg is set and a
        // new user is reported to AppAnalysis.
        if (string.IsNullOrEmpty(uuid)==true || uuid==string.Empty)
        {
            uuid = GetNewUUID();
            PlayerPrefs.SetString(key, uuid);
            // 新規発行フラグ成立
            newUuidFlg = 1;

            // 新規ユーザを送信
            AppAnalysis.CreateUser();

        }
        return uuid;
    }

    // 新規発行 uuid
    private static string GetNewUUID()
    {
        AppDebug.Log("GetNewUUID", "Develop");

        DateTime dt;
        dt = new DateTime();

        dt = AppDateTime.Now;

        // The raw input joins the current AppDateTime time, formatted to milliseconds, a new Guid,
        // and that Guid's characters in reverse. The UTF-8 bytes of this text are hashed with
        // SHA-512.
        string datetime = dt.ToString("yyyy-MM-dd hh:mm:ss.fff");

        Guid guid = Guid.NewGuid();
        string guidstr = guid.ToString();
        string raw = datetime+ ":" +guidstr;

        char[] ch = guidstr.ToCharArray();
        Array.Reverse(ch);
        string ReverceGuidStr = new string(ch);
        try
        {
            byte[] source = Encoding.UTF8.GetBytes(raw + ReverceGuidStr);

            SHA512 sha512 = SHA512.Create();
            byte[] hash = sha512.ComputeHash(source);
            StringBuilder sb = new StringBuilder();

            // Each of the 64 hash bytes becomes two uppercase hex digits, giving a 128-character
            // id. For example, a byte of 10 appends 0A.
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }
        catch
        {
            // Any exception while hashing yields an empty string. GetUuid stores that value, and
            // the next GetUuid call treats it as missing and generates a new id.
            return string.Empty;
        }

    }

    #endregion

    #region TakeOver用

    /// <summary>
    /// データ引継ぎ用のID
    /// </summary>
    public string takeOverID {get; private set;}

    /// <summary>
    /// データ引継ぎ用のPass
    /// </summary>
    public string takeOverPassword {get; private set;}

    /// <summary>
    /// データ引継ぎ用の値設定
    /// </summary>
    public void SetTakeOverIDAndPass(string id,string pass)
    {
        // Both values are held only in memory on this pack; nothing here persists them.
        takeOverID = id;
        takeOverPassword = pass;
    }

    #endregion

    #region キャラクタ立ち絵の表示

    /// <summary>
    /// Pins the character that GetRandomVoiceCharaID returns on non-forced calls. A value of 0 or
    /// below lets the next plain call pick again.
    /// </summary>
    public void SetRandomVoiceCharaID(int charaID)
    {
        this.randomVoiceCharaID = charaID;
    }

    /// <summary>
    /// ランダムな人を取得
    /// </summary>
    /// <param name="isForce">フォース取得にするか</param>
    /// <returns>ルーレットで選ばれた人</returns>
    public int GetRandomVoiceCharaID(bool isForce = false)
    {
        // Without isForce, a cached id above 0 is reused and a fresh pick is cached. With isForce,
        // a new pick is returned and the cached id is left alone. Example: with 5 cached,
        // GetRandomVoiceCharaID() returns 5, GetRandomVoiceCharaID(true) returns a new pick, and
        // the next plain call still returns 5.
        if( ! isForce && this.randomVoiceCharaID > 0) {
            return this.randomVoiceCharaID;
        }

        //ルーレットで登場キャラを決定する
        var result = UtilProject.GetRandomCharaId();
        if (! isForce) {
            this.randomVoiceCharaID = result;
        }

        return result;
    }

    #endregion

    #region ラジオ
    public IDictionary<int, IList<UserCharaRadioData>> charaRadio
    {
        get {
            if ( _charaRadio == null ) {
                _charaRadio = new Dictionary<int, IList<UserCharaRadioData>>();
            }

            return ( _charaRadio ) ;
        }
    }

    public IDictionary<int, UserCharaRadioData> charaRadioPK
    {
        get {
            if ( _charaRadioPK == null ) {
                _charaRadioPK = new Dictionary<int, UserCharaRadioData>();
            }

            return (_charaRadioPK);
        }
    }

    public UserCharaRadioData []  charaRadioList { private set; get; }
    /// <summary>
    /// Stays null until radio data is loaded, which IsUserBadgeTable counts as zero badges.
    /// </summary>
    IUserBadgeData []             charaRadioBadge{ set; get; }

    private void SetUserCharaRadioData (AppData appData)
    {
        var list  = new List<UserCharaRadioData>();
        var bList = new List<IUserBadgeData>();

        // Both the per-character table and the id table are rebuilt on every load.
        charaRadio.Clear();
        charaRadioPK.Clear();

        foreach (AppData data in appData)
        {
            // Every row is added to its character's list, to the flat array and, when flagged, to
            // the badge array. Only the first row for each chara_radio_id goes into charaRadioPK.
            var userData = new UserCharaRadioData( data );

            if (charaRadio.ContainsKey( userData.chara_id ) == false) {
                charaRadio.Add( userData.chara_id, new List<UserCharaRadioData>() );
            }

            charaRadio[ userData.chara_id ].Add( userData );

            if (charaRadioPK.ContainsKey(userData.chara_radio_id) == false) {
                charaRadioPK.Add(userData.chara_radio_id, userData);
            }

            list.Add( userData );

            if (userData.isBadge) {
                bList.Add( userData );
            }
        }

        this.charaRadioList  = list.ToArray();
        this.charaRadioBadge = bList.ToArray();
    }
    #endregion

    #region ミニゲーム

    /// <summary>
    /// ミニゲーム用のユーザーデータ
    /// </summary>
    MiniGame _gm;

    /// <summary>
    /// ミニゲーム　ユーザーデータアクセス用
    /// </summary>
    public MiniGame gm
    {
        get
        {
            if (_gm == null)
            {
                // The MiniGame constructor receives this pack but keeps nothing, so an instance
                // created after ResetMiniGame starts with no state.
                _gm = new MiniGame( this );
            }

            return ( _gm );
        }
    }

    /// <summary>
    /// ミニゲーム データを初期化
    /// </summary>
    public void ResetMiniGame ()
    {
        _gm = null;
    }


    public class MiniGame
    {
        public MiniGame ( UserDataPack parent )
        {
        }
    }

    #endregion


    #region ルーム


    /// <summary>
    /// ルーム用のユーザーデータ
    /// </summary>
    Room _room;

    /// <summary>
    /// ルーム　ユーザーデータアクセス用
    /// </summary>
    public Room room
    {
        get
        {
            if (_room == null)
            {
                // Room is created on demand, and ResetRoom drops it. The next read then starts
                // with empty room tables and null reception, daily sales and common data.
                _room = new Room( this );
            }

            return ( _room );
        }
    }

    /// <summary>
    /// ルーム データを初期化
    /// </summary>
    public void ResetRoom ()
    {
        _room = null;
    }

    public class Room
    {
        public Room ( UserDataPack parent )
        {
        }

        /// <summary>
        /// ユーザの現状のステータスまとめ
        /// </summary>
        private UserRoomStatusData  _status;

        public UserRoomStatusData status
        {
            get
            {
                // Yields an empty UserRoomStatusData until status data is set, so reads such as
                // mainRoomId never meet a null status.
                if ( _status == null )
                {
                    _status = new UserRoomStatusData();
                }

                return ( _status ) ;
            }

            set
            {
                _status = value;
            }
        }


        /// <summary>
        /// ユーザの所持しているスロットデータ一覧
        /// </summary>
        private IDictionary < int, UserRoomData >   _room;
        public IDictionary < int, UserRoomData >    room
        {
            get
            {
                if ( _room == null )
                {
                    _room = new Dictionary < int, UserRoomData >();
                }

                return ( _room ) ;
            }
        }


        /// <summary>
        /// ユーザのプロフィール
        /// </summary>
        private UserRoomProfileData _profile;

        public UserRoomProfileData profile
        {
            get
            {
                if ( _profile == null )
                {
                    _profile = new UserRoomProfileData();
                }

                return ( _profile ) ;
            }

            set
            {
                _profile = value;
            }
        }


        /// <summary>
        /// 1日売り上げ
        /// </summary>
        /// <value>The daily sales.</value>
        UserRoomDailySalesData  _dailySales;
        public UserRoomDailySalesData dailySales
        {
            get
            {
                return ( _dailySales );
            }
        }

        /// <summary>
        /// 売り上げカウント
        /// </summary>
        /// <value>The order sales count.</value>
        public int order_sales_count { get; private set; }

        /// <summary>
        /// 最新売り上げ時間
        /// </summary>
        /// <value>The recent_order.</value>
        public long recent_order { get; private set; }

        /// <summary>
        /// ユーザ部屋情報のステータス管理用データを設定
        /// </summary>
        public void SetUserRoomStatusData( AppData appData )
        {
            // Replaces the whole status object instead of updating fields on the existing one.
            status = new UserRoomStatusData ( appData );
        }

        /// <summary>
        /// ユーザスロット情報用をリストに設定
        /// </summary>
        public void SetUserRoomData( AppData appData )
        {
            // The first row for each user_room_id is stored and later duplicates are ignored.
            room.Clear();

            foreach ( AppData data in appData )
            {
                UserRoomData userRoomData = new UserRoomData( data );

                if ( ! room.ContainsKey ( userRoomData.user_room_id ) )
                {
                    room.Add ( userRoomData.user_room_id, userRoomData );
                }
            }
        }

        /// <summary>
        /// メインルーム用スロットデータを取得
        /// </summary>
        public UserRoomData GetMainRoomData()
        {
            // Looks up the slot whose id is status.mainRoomId. The indexer throws
            // KeyNotFoundException when that room was not loaded.
            return ( room[ status.mainRoomId ] ) ;
        }

        public  void    ClearOrderSalesCount()
        {
            order_sales_count = 0 ;
        }


        /// <summary>
        /// ユーザの所持しているアイテムデータ一覧
        /// </summary>
        private IDictionary<long, UserRoomItemData> _item;

        public IDictionary < long, UserRoomItemData > item
        {
            get
            {
                if ( _item == null )
                {
                    _item = new Dictionary < long, UserRoomItemData >();
                }

                return ( _item ) ;
            }
        }

        /// <summary>
        /// ユーザの所持しているアイテムの数
        /// </summary>
        private IDictionary<long, int> _itemCount;

        public IDictionary < long, int > itemCount
        {
            get
            {
                if ( _itemCount == null )
                {
                    _itemCount = new Dictionary < long, int >();
                }

                return ( _itemCount ) ;
            }
        }


        /// <summary>
        /// ユーザアイテム情報用をリストに設定
        /// </summary>
        public void SetUserRoomItemData( AppData appData )
        {
            // Rows naming a room item absent from master are skipped. item holds each owned
            // instance under user_room_item_id, while itemCount tallies instances per
            // room_item_id: three rows with room_item_id 700 leave itemCount[700] at 3. A repeated
            // user_room_item_id makes Add throw.
            this.item.Clear();
            this.itemCount.Clear();

            foreach ( AppData data in appData )
            {
                UserRoomItemData userRoomItemData = new UserRoomItemData ( data );

                if ( ! Cache.mst.room.item.ContainsKey( userRoomItemData.room_item_id ) )
                {
                    // チート対策(フロントからidの不当な操作があるとエラーになるので)
                    continue;
                }

                this.item.Add ( userRoomItemData.user_room_item_id, userRoomItemData );

                if ( ! this.itemCount.ContainsKey( userRoomItemData.room_item_id ) )
                {
                    this.itemCount.Add( userRoomItemData.room_item_id, 0 );
                }

                // 個数更新
                this.itemCount[ userRoomItemData.room_item_id ] ++;
            }
        }


        /// <summary>
        /// ユーザの所持しているキャラクタ情報データ一覧
        /// </summary>
        private IDictionary<int, IList<AvatarData>> _avatar;

        public IDictionary < int, IList < AvatarData > > avatar
        {
            get
            {
                if ( _avatar == null )
                {
                    _avatar = new Dictionary < int, IList < AvatarData > >();
                }

                return ( _avatar ) ;
            }
        }

        /// <summary>
        /// メインルームを取得
        /// </summary>
        public IList<AvatarData> GetMainRoomAvatarData()
        {
            // Reads the main room id from Cache.user.param rather than from status. Returns a new
            // empty list when that room has no avatars.
            if(avatar.ContainsKey( Cache.user.param.mainRoomId ) == false)
            {
                return new List <AvatarData>();
            }
            return avatar[Cache.user.param.mainRoomId];
        }

        /// <summary>
        /// アバターをキャラを選ぶことによりリストに設定
        /// </summary>
        public void SetAvatarData()
        {
            // Rebuilds avatars from the cached room decks. For each room, each filled slot whose
            // card's charaId is an owned character adds one avatar, and a character already placed
            // in that room is skipped. Slots holding cards of chara 4, 4 and 7 give avatars for 4
            // and 7.
            avatar.Clear();

            List < int > charaIdsInDeck = new List <int>();

            foreach ( UserRoomDeckData deckData in Cache.user.userRoomDeck.Values )
            {
                int     roomId = deckData.roomId;

                if ( ! avatar.ContainsKey ( roomId ) )
                {
                    avatar.Add( roomId, new List < AvatarData >() );
                }

                // The list of characters already placed is cleared for each room, so the same
                // character may appear in different rooms.
                charaIdsInDeck.Clear();

                foreach ( UserCardData cardData in deckData.slotDic.Values )
                {
                    if ( cardData == null )
                    {
                        continue;
                    }

                    if ( ! Cache.user.chara.ContainsKey ( cardData.charaId ) )
                    {
                        continue;
                    }

                    if( charaIdsInDeck.Contains( cardData.charaId ) )
                    {
                        continue;
                    }

                    avatar[ roomId ].Add( new AvatarData( roomId, Cache.user.chara[ cardData.charaId ] ) );
                    charaIdsInDeck.Add( cardData.charaId );
                }
            }
        }


        /// <summary>
        /// Builds avatars for one room from a raw payload without touching the cached card and
        /// character tables. Only the first user_room_deck row is used, and slots slot_no1 through
        /// slot_no5 are read.
        /// </summary>
        void SetAvatarData ( AppData appData )
        {
            avatar.Clear();

            AppData roomDeck = appData[ "user_room_deck" ][ 0 ];
            AppData userCard = appData[ "user_card" ];

            Dictionary < int, AppData > uniqueIdToCard = new Dictionary < int, AppData >();

            foreach ( AppData cardData in appData[ "user_card" ] )
            {
                // Cards are indexed by card_unique_id read as an int. A repeated id makes Add
                // throw.
                uniqueIdToCard.Add( cardData[ "card_unique_id" ], cardData );
            }

            Dictionary < int, UserCharaData >   charaIdToChara = new Dictionary < int, UserCharaData >();

            foreach ( AppData charaData in appData[ "user_chara" ] )
            {
                UserCharaData chara = new UserCharaData( charaData );

                // The first row for each charaId is kept and later duplicates are ignored.
                if ( ! charaIdToChara.ContainsKey( chara.charaId ) )
                {
                    charaIdToChara.Add( chara.charaId, chara );
                }
            }

            int     roomId = roomDeck[ "room_id" ];

            avatar.Add( roomId, new List < AvatarData >() );

            List < int > charaIdsInDeck = new List < int >();

            for ( int i = 1 ; i <= 5 ; ++i )
            {
                AppData slot = roomDeck[ "slot_no" + i.ToString() ];

                // Empty slots, cards missing from this payload, characters missing from it and
                // repeated characters are all skipped, in the same way as the cache-based
                // overload.
                if ( slot.isNull )
                {
                    continue;
                }

                int     cardUniqueId = slot;

                if ( ! uniqueIdToCard.ContainsKey( cardUniqueId ) )
                {
                    continue;
                }

                int     charaId = uniqueIdToCard[ cardUniqueId ][ "chara_id" ];

                if ( ! charaIdToChara.ContainsKey( charaId ) )
                {
                    continue;
                }

                if( charaIdsInDeck.Contains( charaId ) == true ) {
                    continue;
                }

                avatar[ roomId ].Add( new AvatarData( roomId, charaIdToChara[ charaId ] ) );
                charaIdsInDeck.Add( charaId );
            }
        }

        /// <summary>
        /// 窓口機能関連
        /// </summary>
        ReceptionData _reception;

        public ReceptionData reception
        {
            get
            {
                return ( _reception );
            }
        }

        public void SetReceptionData ( AppData appData )
        {
            // special_flg is read as an int and cast to CUSTOMER. first_encount counts only by its
            // presence, and specialData stays null when special is absent.
            DEFINE_APP.RECEPTION.CUSTOMER    customer    = (DEFINE_APP.RECEPTION.CUSTOMER)(int)appData[ "special_flg" ];
            float                            gaugeAmount = appData[ "special_gauge" ];
            bool                             isEncounted = appData.ContainsKey( "first_encount" );

            AppData                          specialData = null;
            if ( appData.ContainsKey( "special" ) )
            {
                specialData = appData[ "special" ];
            }

            // 最後に格納
            _reception = new ReceptionData ( customer, gaugeAmount, isEncounted, specialData );
        }

        /// <summary>
        /// Clearing reception makes the reception property return null until SetReceptionData runs
        /// again.
        /// </summary>
        public void LeaveSpecialCustomer()
        {
            _reception = null;
        }

        /// <summary>
        /// ミニルームで使用するステータスや編成などのデータを dictionary に構築
        /// </summary>
        public void CreateUserRoomData(AppData appData)
        {
            // Reads everything from the action.user_data node and returns without changing
            // anything when that node is missing. Every key inside it is optional.
            AppData action = appData["action"];
            if (action.ContainsKey("user_data") == false)
            {
                return;
            }

            AppData userData = action["user_data"];

            if (userData.ContainsKey("user_room_status"))
            {
                SetUserRoomStatusData( userData["user_room_status"] );
            }

            if (userData.ContainsKey("user_room"))
            {
                SetUserRoomData( userData["user_room"] );
            }

            // Avatars come from the payload only when it carries the room deck, cards and
            // characters together. Otherwise they are rebuilt from the cached decks and
            // characters.
            bool connect = true;

            connect &= userData.ContainsKey( "user_room_deck" );
            connect &= userData.ContainsKey( "user_card" );
            connect &= userData.ContainsKey( "user_chara" );

            if ( connect )
            {
                SetAvatarData( userData );
            }
            else
            {
                SetAvatarData();
            }

            if (userData.ContainsKey("user_room_item"))
            {
                SetUserRoomItemData( userData["user_room_item"] );
            }

            // Runs after SetUserRoomItemData, so an item_count node replaces the tallies that call
            // just computed with the server's counts. Keys arrive as strings and are parsed with
            // int.Parse, which throws FormatException on a non-numeric key.
            if (userData.ContainsKey("item_count"))
            {
                //個数情報だけを欲しい時用の処理
                itemCount.Clear();
                AppData item_items = userData["item_count"];
                foreach (KeyValuePair<object,object> valuePair in item_items)
                {
                    string key = valuePair.Key.ToString();
                    itemCount.Add(int.Parse(key), item_items[key]);
                }
            }

            if (userData.ContainsKey("user_param"))
            {
                this.profile = new UserRoomProfileData( userData["user_param"] );
            }

            // Daily sales, order count and recent order are reset on every call, so a response
            // that omits them sets them back to null or 0.
            _dailySales = null;
            if (userData.ContainsKey("daily_sales") && ! userData["daily_sales"].isNull ) {
                _dailySales = new UserRoomDailySalesData( userData["daily_sales"] );
            }

            order_sales_count = 0 ;
            if (userData.ContainsKey("order_sales_count") ) {
                order_sales_count = userData["order_sales_count"];
            }
            recent_order = 0 ;
            if (userData.ContainsKey("recent_order") && ! userData["recent_order"].isNull ) {
                recent_order = userData["recent_order"];
            }

            if (userData.ContainsKey("reception"))
            {
                SetReceptionData( userData["reception"] );
            }

        }

        /// <summary>
        /// ユーザの所持している倉庫データ一覧
        /// ストレージ[カテゴリ][サブカテゴリ][ルームアイテムID][]
        /// </summary>
        private Dictionary < int, Dictionary < int, Dictionary < long, List < UserRoomItemData > > > > _storageItem;

        public Dictionary < int, Dictionary < int, Dictionary < long, List < UserRoomItemData > > > > storageItem
        {
            get
            {
                if ( _storageItem == null )
                {
                    _storageItem = new Dictionary < int, Dictionary < int, Dictionary < long, List < UserRoomItemData > > > > ();
                }

                return ( _storageItem ) ;
            }
        }

        /// <summary>
        /// Returns the first stored instance of each room item in the given category and
        /// subcategory, one representative per room_item_id. An unknown pair gives an empty list.
        /// Category 0 with subcategory 0 covers every storaged item.
        /// </summary>
        public List < UserRoomItemData > GetStorageItemList ( int category, int subCategory )
        {
            List < UserRoomItemData > list = new List < UserRoomItemData >();

            if ( ! storageItem.ContainsKey( category ) || ! storageItem[category].ContainsKey( subCategory ) )
            {
                return ( list );
            }

            foreach ( KeyValuePair < long, List < UserRoomItemData > > itr in storageItem[category][subCategory] )
            {
                list.Add( itr.Value[ 0 ] );
            }

            return ( list );
        }

        /// <summary>
        /// Rebuilds storage from item, so SetUserRoomItemData must have run first. Only items with
        /// is_storaged set are included, sorted in RoomSortLogic's NEW order, so each group lists
        /// its instances in that order.
        /// </summary>
        public void CreateStorageItemData ()
        {
            // init
            storageItem.Clear();

            // ソートしてから生成
            List<UserRoomItemData> roomItemList = new List<UserRoomItemData>();
            foreach (KeyValuePair<long, UserRoomItemData> roomItemData in item)
            {
                // 収納されていなかったら外す。
                if( ! roomItemData.Value.is_storaged) continue;

                roomItemList.Add(roomItemData.Value);
            }

            roomItemList.Sort(delegate(UserRoomItemData a, UserRoomItemData b)
            {
                return RoomSortLogic.GetStorageSortParam(ROOM_ITEM_SORT_TYPE.NEW, a, b);
            });

            // ルームアイテムのリスト
            Dictionary<long, List<UserRoomItemData>> itemDataList = new Dictionary<long, List<UserRoomItemData>>();
            foreach (UserRoomItemData itemData in roomItemList)
            {
                if (itemDataList.ContainsKey(itemData.room_item_id) == false)
                {
                    itemDataList.Add(itemData.room_item_id, new List<UserRoomItemData>());
                }
                itemDataList[itemData.room_item_id].Add(itemData);
            }

            // ["カテゴリ","サブカテゴリ][ルームアイテムID"] => 同じアイテムの羅列リスト
            //　指定

            // "0" はすべて
            storageItem.Add(0, new Dictionary<int, Dictionary<long, List<UserRoomItemData>>>());
            storageItem[0].Add(0, itemDataList);


            // Each item is filed under [category][0] and, when its subcategory is non-zero, also
            // under [category][subcategory]. For subcategory 0 both keys name the same bucket, so
            // the guard prevents a second add. Example: item 900 in category 2, subcategory 5
            // lands in [0][0], [2][0] and [2][5].
            for(int i=0; i < roomItemList.Count; i++)
            {
                //アイテムのカテゴリ
                int categoryId = roomItemList[i].mstItem.category_id;
                int subCategoryId = roomItemList[i].mstItem.sub_category_id;
                if (storageItem.ContainsKey(categoryId) == false) {
                    storageItem.Add(categoryId, new Dictionary<int, Dictionary<long, List<UserRoomItemData>>>());
                    storageItem[categoryId].Add(0, new Dictionary<long, List<UserRoomItemData>>());
                }
                if (storageItem[categoryId][0].ContainsKey(roomItemList[i].room_item_id) == false) {
                    storageItem[categoryId][0].Add(roomItemList[i].room_item_id, new List<UserRoomItemData>());
                }
                storageItem[categoryId][0][roomItemList[i].room_item_id].Add(roomItemList[i]);

                if (storageItem[categoryId].ContainsKey(subCategoryId) == false) {
                    storageItem[categoryId].Add(subCategoryId, new Dictionary<long, List<UserRoomItemData>>());
                }
                if (storageItem[categoryId][subCategoryId].ContainsKey(roomItemList[i].room_item_id) == false) {
                    storageItem[categoryId][subCategoryId].Add(roomItemList[i].room_item_id, new List<UserRoomItemData>());
                }
                if (subCategoryId != 0) {
                    storageItem[categoryId][subCategoryId][roomItemList[i].room_item_id].Add(roomItemList[i]);
                }
            }

        }

        /// <summary>
        ///　プリセット保持
        /// </summary>
        private IDictionary<int, UserRoomPresetData> _preset;

        public IDictionary<int, UserRoomPresetData> preset
        {
            get
            {
                if (_preset == null)
                {
                    _preset = new Dictionary<int, UserRoomPresetData>();
                }

                return (_preset);
            }
        }

        /// <summary>
        /// ユーザーの部屋プリセットデータ生成
        /// </summary>
        /// <param name="in_appData">データ内容</param>
        public void CreateUserPresetData(AppData in_appData)
        {
            // Favorite-room presets are read from the action.user_data.favorite_room node. The
            // table is cleared before any slot is filled.
            AppData appData = in_appData["action"]["user_data"];

            // 初期化
            preset.Clear();

            // Slots 1 through FAVORITE_ROOM_MAX_COUNT are first set to null and then filled from
            // the server by slotIndex. get_count counts how many slots have been filled so far.
            int opend_slot = status.favoriteCount;
            int max_slot = MST_CONFIG.FAVORITE_ROOM_MAX_COUNT;
            int get_count = 0;

            // 一旦中身をnullで初期化
            for (int count = 1; count <= max_slot; count++)
            {
                preset.Add(count, null);
            }

            // ユーザーのプリセット情報で初期化
            foreach (KeyValuePair<object,object> valuePair in appData["favorite_room"])
            {
                UserRoomPresetData userRoomData = new UserRoomPresetData(valuePair.Value as AppData);
                preset[userRoomData.slotIndex] = userRoomData;
                get_count++;
            }

            // 開放済みのスロットなのに、初期化されていない部分があったら初期化
            for (int count = 1; count <= max_slot; count++)
            {
                if(preset[count] == null)
                {
                    // 開放状態だったら空で初期設定
                    if(get_count < opend_slot)
                    {
                        preset[count] = new UserRoomPresetData(count, false);
                    }
                    // 未開放だったら未開放情報で初期設定
                    else
                    {
                        preset[count] = new UserRoomPresetData(count, true);
                    }

                    get_count++;
                }
            }
        }




        /// <summary>
        /// 共通情報
        /// </summary>
        UserRoomCommonData _common;

        public UserRoomCommonData common
        {
            get
            {
                return ( _common );
            }
        }

        /// <summary>
        /// Replaces the common data as a whole. common stays null until this runs.
        /// </summary>
        public void CreateUserRoomCommonData(AppData appData)
        {
            _common = new UserRoomCommonData( appData );
        }
    }

    #endregion
}
