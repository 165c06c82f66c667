/*
 * Builds lookup tables of character voice lines for each game screen and picks lines from them at
 * random. Every public query passes character IDs and a play type to one of the three GetAvailable
 * overloads, which read master and user voice data from Cache. GetAvailable checks the play type
 * and the unlock condition, then hands each kept voice to the matching Add overload. Add files it
 * by owner ID and by action type, and appends its audio file name to the caller's list.
 * Screen-specific methods gather into temporary tables and then copy across only the voices that
 * pass their card, rarity, time or visit filters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ボイス再生の管理と取得を行うクラス
/// </summary>
public class AppVoiceManager
{
    /// <summary>
    /// Constant keys for home-screen voices. The strings equal the literals that GetHomeVoice
    /// compares against generalParam1 and generalParam2 and that IsTimeZone switches on.
    /// </summary>
    public class HOME
    {
        // 各タイプ名
        public const string PLAY_TYPE = "home";

        // パラメータ取得
        public class PARAM1
        {
            /// <summary>
            /// Values a home voice may carry in generalParam1; each names the check GetHomeVoice
            /// applies using generalParam2 as its argument.
            /// </summary>
            public const string RARE = "rare";
            public const string TRUST = "trust";
            public const string EVOLVED = "evolved";
            public const string TIME_ZONE = "time_zone";
            public const string EVENT_DAY = "event_day";
            public const string CARD = "card";
        }

        public class PARAM2_TIME_ZONE
        {
            /// <summary>
            /// generalParam2 values for time_zone voices; IsTimeZone maps each one to a start/end
            /// pair in TIME.
            /// </summary>
            public const string MORNING = "morning";
            public const string NOON = "noon";
            public const string NIGHT = "night";
        }

        public class PARAM2_EVENT_DAY
        {
            /// <summary>
            /// generalParam2 value for event_day voices that compares today against the user's
            /// stored birthday instead of a fixed date.
            /// </summary>
            public const string BIRTHDAY = "birthday";
        }

        public class TIME
        {
            /// <summary>
            /// Time-only strings that DateTime.Parse turns into today's date at that clock time;
            /// IsTimeZone treats both ends as inclusive, so 10:00:00 still counts as morning while
            /// 10:30 falls in no zone.
            /// </summary>
            public const string MORNING_START = "06:00:00";
            public const string MORNING_END = "10:00:00";
            public const string NOON_START = "11:00:00";
            public const string NOON_END = "14:00:00";
            public const string NIGHT_START = "19:00:00";
            public const string NIGHT_END = "22:00:00";
        }
    }

    //-------------------------------------------------------------------------
    // member

    private static AppVoiceManager _instance = null;

    //-------------------------------------------------------------------------
    // accessor

    public static AppVoiceManager instance
    {
        // Lazily created shared instance: the first access constructs it and later accesses return
        // the same object, so nothing needs setting up before use.
        get
        {
            if (_instance == null)
            {
                _instance = new AppVoiceManager();
            }

            return _instance;
        }
    }

    //-------------------------------------------------------------------------
    // public method

    /// <summary>
    /// 利用可能なボイスを所持カードIDと再生タイプから
    /// </summary>
    /// <param name="charaIds">キャラIDリスト</param>
    /// <param name="playType">再生タイプ</param>
    /// <param name="fileNameList">利用する音声リスト</param>
    /// <param name="availableVoice">利用可能なボイス</param>
    /// <param name="isCheckUserData">ユーザーデータを参照するか(NO_CONDITIONのみの場合はFALSEで)</param>
    public void GetAvailable(int[] charaIds,
        string playType,
        ref List<string> fileNameList,
        ref Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableVoice,
        bool isCheckUserData = true)
    {

        // For each requested character, every master voice that matches playType and is unlocked
        // is filed under its character ID; characters without master voice data add no entry to
        // availableVoice.
        for (int i = 0; i < charaIds.Length; i++)
        {
            IDictionary<long, MstCharaVoiceData> mstData = null;
            IDictionary<long, UserCharaVoiceData> userData = null;

            int charaId = charaIds[i];

            // マスターデータを参照
            if (Cache.mst.charaVoice.ContainsKey(charaId))
            {
                // Both caches are keyed by character and then by charaVoiceId, so a user entry
                // with the same charaVoiceId marks that master voice as unlocked.
                mstData = Cache.mst.charaVoice[charaId];
            }

            // ユーザーデータを参照
            if (Cache.user.charaVoice.ContainsKey(charaId))
            {
                userData = Cache.user.charaVoice[charaId];
            }

            // User data alone is not enough, because every candidate comes from master data; a
            // character with no master voices is skipped here.
            if (mstData == null)
            {
                continue;
            }

            foreach (var charaVoice in mstData)
            {
                // A null or empty playType turns this filter off, so every play type passes;
                // otherwise the voice's playTypes array must contain playType exactly.
                if (Array.IndexOf(charaVoice.Value.playTypes, playType) < 0 && !string.IsNullOrEmpty(playType))
                {
                    continue;
                }

                // A voice passes when it has no release condition, when the user owns a record for
                // its charaVoiceId, or when the caller disables user checks with isCheckUserData
                // false.
                if (string.IsNullOrEmpty(charaVoice.Value.releaseCondition) || (userData != null && userData.ContainsKey(charaVoice.Value.charaVoiceId)) || !isCheckUserData)
                {
                    // No cardId is passed, so Add files the voice under its character ID.
                    Add(charaVoice.Value, ref fileNameList, ref availableVoice);
                }
            }
        }
    }

    /// <summary>
    /// 利用可能なボイスを追加(MST or USER判定中)
    /// </summary>
    /// <param name="target">追加対象</param>
    /// <param name="fileNameList">利用する音声リスト</param>
    /// <param name="availableVoice">利用可能なボイス</param>
    /// <param name="cardId">カードID</param>
    private void Add(MstCharaVoiceData target,
        ref List<string> fileNameList,
        ref Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableVoice,
        int cardId = -1)
    {
        // Voices with no action type cannot be indexed by action and are dropped without touching
        // either output.
        if (string.IsNullOrEmpty(target.actionType))
        {
            return;
        }

        // A positive cardId lets card-based queries such as GetHomeVoice and GetGachaVoice key
        // results by card, so two cards of the same character keep separate voice sets; otherwise
        // the character ID is the key.
        int useId = (cardId > 0) ? cardId : target.charaId;

        if (!availableVoice.ContainsKey(useId))
        {
            availableVoice.Add(useId, new Dictionary<string, List<MstCharaVoiceData>>());
        }

        string[] actionTypes;
        // アクションタイプ分割
        if (target.actionType.Contains("&"))
        {
            // An action type such as "tap&greet" files the same voice under both "tap" and
            // "greet".
            actionTypes = target.actionType.Split('&');
        }
        else
        {
            actionTypes = new string[] { target.actionType };
        }

        for (int i = 0; i < actionTypes.Length; ++i)
        {
            string actionType = actionTypes[i];
            // Leaving at an empty segment keeps any segments already filed but skips those after
            // it; for "a&&b", "a" is filed and "b" is not.
            if (string.IsNullOrEmpty(actionType))
            {
                // バインドされたデータの場合
                return;
            }

            if (!availableVoice[useId].ContainsKey(actionType))
            {
                availableVoice[useId].Add(actionType, new List<MstCharaVoiceData>());
            }

            // The duplicate check makes repeated calls with the same voice idempotent, and a file
            // name is only appended the first time its voice is newly filed.
            if (!availableVoice[useId][actionType].Contains(target))
            {
                availableVoice[useId][actionType].Add(target);
                // fileNameList is de-duplicated across all owners and actions, so a clip shared by
                // several voices is listed once.
                if (!string.IsNullOrEmpty(target.fileName) && !fileNameList.Contains(target.fileName))
                {
                    fileNameList.Add(target.fileName);
                }
            }
        }
    }

    /// <summary>
    /// 利用可能なボイスを所持カードIDと再生タイプから
    /// </summary>
    /// <param name="charaIds">キャラIDリスト</param>
    /// <param name="playType">再生タイプ</param>
    /// <param name="fileNameList">利用する音声リスト</param>
    /// <param name="availableVoice">利用可能なボイス</param>
    /// <param name="isCheckUserData">ユーザーデータを参照するか(NO_CONDITIONのみの場合はFALSEで)</param>
    public void GetAvailable(int[] charaIds,
        string playType,
        ref List<string> fileNameList,
        ref Dictionary<int, List<UserCharaVoiceData>> availableVoice,
        bool isCheckUserData = true)
    {

        // Unlike the overload above, this one returns one flat list per character and keeps user
        // records so callers can see unlock state.
        for (int i = 0; i < charaIds.Length; i++)
        {
            IDictionary<long, MstCharaVoiceData> mstData = null;
            IDictionary<long, UserCharaVoiceData> userData = null;

            int charaId = charaIds[i];
            
            // マスターデータを参照
            if (Cache.mst.charaVoice.ContainsKey(charaId))
            {
                mstData = Cache.mst.charaVoice[charaId];
            }

            // ユーザーデータを参照
            if (Cache.user.charaVoice.ContainsKey(charaId))
            {
                userData = Cache.user.charaVoice[charaId];
            }
            
            if (mstData == null)
            {
                continue;
            }

            foreach (var charaVoice in mstData)
            {
                // 再生タイプが違う
                if (Array.IndexOf(charaVoice.Value.playTypes, playType) < 0 && !string.IsNullOrEmpty(playType))
                {
                    continue;
                }

                // ユーザーから
                if (userData != null && userData.ContainsKey(charaVoice.Value.charaVoiceId))
                {
                    // When the user has a record, that record is stored as is, so its per-user
                    // fields travel with the master data it wraps.
                    Add(userData[charaVoice.Value.charaVoiceId], ref fileNameList, ref availableVoice);
                }
                // マスターから
                else if (string.IsNullOrEmpty(charaVoice.Value.releaseCondition) || !isCheckUserData)
                {
                    // Locked or condition-free voices with no user record get a fresh wrapper
                    // built from master data, so the output holds one element type either way.
                    UserCharaVoiceData tempData = new UserCharaVoiceData(charaVoice.Value);
                    Add(tempData, ref fileNameList, ref availableVoice);
                }
            }
        }
    }

    /// <summary>
    /// 利用可能なボイスを追加(MST or USER判定中)
    /// </summary>
    /// <param name="target">追加対象</param>
    /// <param name="fileNameList">利用する音声リスト</param>
    /// <param name="availableVoice">利用可能なボイス</param>
    private void Add(UserCharaVoiceData target,
        ref List<string> fileNameList,
        ref Dictionary<int, List<UserCharaVoiceData>> availableVoice)
    {
        // No action-type indexing here: every voice of a character goes into one list, whatever
        // its action type.
        int useId = target.charaId;

        if (!availableVoice.ContainsKey(useId))
        {
            availableVoice.Add(useId, new List<UserCharaVoiceData>());
        }

        // List.Contains relies on the element's equality, and wrappers built in GetAvailable are
        // new objects on each call.
        if (!availableVoice[useId].Contains(target))
        {
            availableVoice[useId].Add(target);
        }

        // Only the empty-name check guards this append; file names are not de-duplicated here.
        if (!string.IsNullOrEmpty(target.mstCharaVoiceData.fileName))
        {
            fileNameList.Add(target.mstCharaVoiceData.fileName);
        }
    }

    /// <summary>
    /// 利用可能なボイスを所持カードIDと再生タイプから
    /// </summary>
    /// <param name="charaIds">キャラIDリスト</param>
    /// <param name="playType">再生タイプ</param>
    /// <param name="fileNameList">利用する音声リスト</param>
    /// <param name="availableVoice">利用可能なボイス</param>
    /// <param name="isCheckUserData">ユーザーデータを参照するか(NO_CONDITIONのみの場合はFALSEで)</param>
    public void GetAvailable(int[] charaIds,
        string playType,
        ref List<string> fileNameList,
        ref Dictionary<int, Dictionary<string, List<UserCharaVoiceData>>> availableVoice,
        bool isCheckUserData = true)
    {

        // Same selection rules as the flat overload, but results are indexed by action type, as in
        // the master-data version.
        for (int i = 0; i < charaIds.Length; i++)
        {
            IDictionary<long, MstCharaVoiceData> mstData = null;
            IDictionary<long, UserCharaVoiceData> userData = null;

            int charaId = charaIds[i];
            
            // リストを先に空で格納しておく
            if (!availableVoice.ContainsKey(charaId))
            {
                // Each requested character gets an entry up front, even one with no master data,
                // so callers such as GetCharaProfileVoice can index availableVoice[charaId]
                // without a key check.
                availableVoice.Add(charaId, new Dictionary<string, List<UserCharaVoiceData>>());
            }

            // マスターデータを参照
            if (Cache.mst.charaVoice.ContainsKey(charaId))
            {
                mstData = Cache.mst.charaVoice[charaId];
            }

            // ユーザーデータを参照
            if (Cache.user.charaVoice.ContainsKey(charaId))
            {
                userData = Cache.user.charaVoice[charaId];
            }
            
            if (mstData == null)
            {
                continue;
            }

            foreach (var charaVoice in mstData)
            {
                // 再生タイプが違う
                if (Array.IndexOf(charaVoice.Value.playTypes, playType) < 0 && !string.IsNullOrEmpty(playType))
                {
                    continue;
                }

                // ユーザーから
                if (userData != null && userData.ContainsKey(charaVoice.Value.charaVoiceId))
                {
                    // A user record is preferred over master data whenever one exists for this
                    // charaVoiceId.
                    Add(userData[charaVoice.Value.charaVoiceId], ref fileNameList, ref availableVoice);
                }
                // マスターから
                else if (string.IsNullOrEmpty(charaVoice.Value.releaseCondition) || !isCheckUserData)
                {
                    // Master-only voices pass when they have no release condition or when user
                    // checks are off.
                    UserCharaVoiceData tempData = new UserCharaVoiceData(charaVoice.Value);
                    Add(tempData, ref fileNameList, ref availableVoice);
                }
            }
        }
    }

    /// <summary>
    /// 利用可能なボイスを追加(MST or USER判定中)
    /// </summary>
    /// <param name="target">追加対象</param>
    /// <param name="fileNameList">利用する音声リスト</param>
    /// <param name="availableVoice">利用可能なボイス</param>
    private void Add(UserCharaVoiceData target,
        ref List<string> fileNameList,
        ref Dictionary<int, Dictionary<string, List<UserCharaVoiceData>>> availableVoice)
    {
        // The action type comes from the wrapped master record, because user records hold no
        // filing key of their own.
        if (string.IsNullOrEmpty(target.mstCharaVoiceData.actionType))
        {
            return;
        }

        // Always keyed by character ID; this overload has no card-ID parameter.
        int useId = target.charaId;

        if (!availableVoice.ContainsKey(useId))
        {
            availableVoice.Add(useId, new Dictionary<string, List<UserCharaVoiceData>>());
        }

        string[] actionTypes;
        // アクションタイプ分割
        if (target.mstCharaVoiceData.actionType.Contains("&"))
        {
            // Splitting on '&' files one voice under several action keys, as in the master-data
            // Add.
            actionTypes = target.mstCharaVoiceData.actionType.Split('&');
        }
        else
        {
            actionTypes = new string[] { target.mstCharaVoiceData.actionType };
        }

        for (int i = 0; i < actionTypes.Length; ++i)
        {
            string actionType = actionTypes[i];
            // An empty segment ends processing, leaving earlier segments filed and later ones
            // skipped.
            if (string.IsNullOrEmpty(actionType))
            {
                // バインドされたデータの場合
                return;
            }

            if (!availableVoice[useId].ContainsKey(actionType))
            {
                availableVoice[useId].Add(actionType, new List<UserCharaVoiceData>());
            }

            if (!availableVoice[useId][actionType].Contains(target))
            {
                availableVoice[useId][actionType].Add(target);
                // File names are de-duplicated across the whole list, but only when the voice is
                // newly filed under this action.
                if (!fileNameList.Contains(target.mstCharaVoiceData.fileName))
                {
                    fileNameList.Add(target.mstCharaVoiceData.fileName);
                }
            }
        }
    }

    /// <summary>
    /// 使用するボイスをランダムで返す
    /// </summary>
    /// <param name="voiceHash">アクションごとのボイス</param>
    /// <param name="actionType">アクションタイプ</param>
    /// <param name="ignoreVoice">既に使用したボイスであれば読み込まない</param>
    /// <returns></returns>
    public MstCharaVoiceData Random(Dictionary<string, List<MstCharaVoiceData>> voiceHash, string actionType, MstCharaVoiceData ignoreVoice = null)
    {
        // Returns null when there is no table or no voices for actionType; otherwise it defers to
        // the list overload.
        MstCharaVoiceData voice = null;

        if (voiceHash == null)
        {
            return voice;
        }

        if (voiceHash.ContainsKey(actionType))
        {
            voice = Random(voiceHash[actionType], ignoreVoice);
        }

        return voice;
    }

    /// <summary>
    /// 使用するボイスをランダムで返す
    /// </summary>
    /// <param name="voiceList">ボイスのリスト</param>
    /// <param name="ignoreVoice">既に使用したボイスであれば読み込まない</param>
    /// <returns></returns>
    public MstCharaVoiceData Random(List<MstCharaVoiceData> voiceList, MstCharaVoiceData ignoreVoice = null)
    {
        // Null or empty lists yield null, so callers must handle the case where no voice plays.
        if (voiceList == null || voiceList.Count == 0)
        {
            return null;
        }

        // 選択対象が1つの場合は除外チェックしない
        if (voiceList.Count == 1)
        {
            // A single candidate is returned even if it equals ignoreVoice, because there is
            // nothing else to choose.
            return voiceList[0];
        }

        // The int overload of UnityEngine.Random.Range excludes the upper bound, so the index
        // always lies in 0..Count-1.
        int randomIndex = UnityEngine.Random.Range(0, voiceList.Count);

        // 除外チェック
        if (ignoreVoice != null && voiceList[randomIndex].charaVoiceId == ignoreVoice.charaVoiceId)
        {
            // Picks that match ignoreVoice by charaVoiceId trigger a fresh draw; with three
            // candidates and one ignored, each draw succeeds with probability 2/3.
            return Random(voiceList, ignoreVoice);
        }

        return voiceList[randomIndex];
    }

    //-------------------------------------------------------------------------
    // アバター管理系

    /// <summary>
    /// ハウス用ボイスを取得
    /// </summary>
    public void GetAvatarVoice(IList<AvatarData> avatarDataList, bool isVisit, int userVisitCount, ref List<string> fileNameList, ref Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableVoice, bool isCheckUserData = true)
    {
        // キャラデータ整理
        Dictionary<int, AvatarData> charaData = new Dictionary<int, AvatarData>();
        // Avatars are reduced to one per character, keeping the first in list order; that avatar's
        // costume is the one checked below.
        for (int i = 0; i < avatarDataList.Count; i++)
        {
            if (!charaData.ContainsKey(avatarDataList[i].charaId))
            {
                charaData.Add(avatarDataList[i].charaId, avatarDataList[i]);
            }
        }

        // キャラID取得
        List<int> charaIdList = new List<int>(charaData.Keys);

        //ボイス取得
        string playType = (isVisit) ? "avatar_visit" : "avatar";
        // Visits use the "avatar_visit" play type and other cases use "avatar"; results go
        // straight into the caller's table, then get pruned in place.
        this.GetAvailable(charaIdList.ToArray(), playType, ref fileNameList, ref availableVoice, isCheckUserData);

        // 各アクションに対し不要なボイスを取り除く
        for (int i = 0; i < charaIdList.Count; ++i)
        {
            // エラー対策
            if (!availableVoice.ContainsKey(charaIdList[i]))
            {
                // Characters with no master voices never get an entry from GetAvailable, so they
                // are skipped here.
                continue;
            }

            // 指定されたアクション
            foreach (var voice in availableVoice[charaIdList[i]])
            {
                // リストを取得
                List<MstCharaVoiceData> voiceList = voice.Value;
                // Every character ID in charaIdList came from charaData's keys, so this lookup
                // always finds an avatar.
                AvatarData data = charaData[charaIdList[i]];

                // Walking backwards lets RemoveAt drop elements without shifting the ones still to
                // be visited.
                for (int j = voiceList.Count - 1; j >= 0; --j)
                {
                    int param = 0;

                    // 衣装ID指定のがあったらチェック
                    if (int.TryParse(voiceList[j].generalParam1, out param))
                    {
                        // A numeric generalParam1 ties a voice to one costume, and -1 means any
                        // costume. Costume 2 with param "3" is removed, "-1" is kept, and a
                        // non-numeric value skips the check and keeps the voice.
                        if (param != -1 && param != data.costumeId)
                        {
                            voiceList.RemoveAt(j);
                            continue;
                        }
                    }

                    //訪問回数指定のチェック
                    if (isVisit && int.TryParse(voiceList[j].generalParam3, out param))
                    {
                        // On visits, a numeric generalParam3 is the minimum visit count, with -1
                        // meaning no minimum; param 5 with userVisitCount 3 removes the voice.
                        if (param != -1 && userVisitCount < param)
                        {
                            voiceList.RemoveAt(j);
                            continue;
                        }
                    }
                }
            }
        }
    }

    //-------------------------------------------------------------------------
    // ホーム

    /// <summary>
    /// ホームボイスをよみこみ
    /// </summary>
    public void GetHomeVoice(int[] cardIds
        ,ref List<string> fileNameList
        ,ref Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableVoice
        ,bool isCheckUserData = true)
    {
        // キャラIDのみ抽出
        List<int> charaIdList = new List<int>();
        // Card IDs become unique character IDs, so GetAvailable runs once per character; every
        // card ID must exist in Cache.mst.card, or the indexer fails.
        for (int i = 0; i < cardIds.Length; i++)
        {
            int charaId = Cache.mst.card[cardIds[i]].charaId;
            if (!charaIdList.Contains(charaId))
            {
                charaIdList.Add(charaId);
            }
        }

        // 該当キャラのホームボイスを取得
        List<string> tempList = new List<string>();
        Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> tempAvailableVoice = new Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>();
        // Candidates go to temporary tables first, so only voices that pass the card checks below
        // reach the caller's outputs and file list.
        this.GetAvailable(charaIdList.ToArray(), HOME.PLAY_TYPE, ref tempList, ref tempAvailableVoice, isCheckUserData);

        // ループしてカードに一致するボイスを抽出
        for (int index = 0; index < cardIds.Length; index++)
        {
            // 該当カードIDを取得
            int cardId = cardIds[index];

            // Each card is checked on its own, so two cards of the same character can end up with
            // different voice sets.
            int charaId = Cache.mst.card[cardId].charaId;
            MstCardData card = Cache.mst.card[cardId];

            // 該当キャラのハッシュが無ければ無視
            if (!tempAvailableVoice.ContainsKey(charaId))
            {
                continue;
            }

            // キャラのホームボイス数分ループ
            Dictionary<string, List<MstCharaVoiceData>>.Enumerator charaKeys = tempAvailableVoice[charaId].GetEnumerator();
            // Every action type of the character is visited, and each voice is checked against
            // this card's conditions.
            while (charaKeys.MoveNext())
            {
                // ボイスを取得
                List<MstCharaVoiceData>.Enumerator charaVoices = charaKeys.Current.Value.GetEnumerator();
                while (charaVoices.MoveNext())
                {
                    MstCharaVoiceData targetVoice = charaVoices.Current;

                    // レアリティブーストチェック
                    if (targetVoice.generalParam1.Equals("rare"))
                    {
                        // For "rare", generalParam2 is the minimum rarity ID; a voice requiring 3
                        // is skipped for a card with rarityId 2.
                        if (int.Parse(targetVoice.generalParam2) > card.rarityId)
                        {
                            continue;
                        }
                    }
                    // 信頼度チェック
                    else if (targetVoice.generalParam1.Equals("trust"))
                    {
                        // For "trust", generalParam2 is the minimum trust rank, compared with the
                        // user's current rank for this character.
                        if (int.Parse(targetVoice.generalParam2) > Cache.user.chara[charaId].trustRank)
                        {
                            continue;
                        }
                    }
                    // 限界突破ブーストチェック
                    else if (targetVoice.generalParam1.Equals("evolved"))
                    {
                        // For "evolved", generalParam2 names a card ID; a value that does not
                        // parse becomes -1 and then fails the check below.
                        int evouldCardId = -1;
                        if (!int.TryParse(targetVoice.generalParam2, out evouldCardId))
                        {
                            evouldCardId = -1;
                        }

                        // その場合、現在のカードが限界突破しているかを調べる
                        if (evouldCardId <= 0 || !Cache.user.cardIdDic.ContainsKey(evouldCardId) || !Cache.user.cardIdDic[evouldCardId].isEvolved)
                        {
                            // The voice is kept only when that named card is in the user's card
                            // dictionary and flagged as evolved; this does not depend on the card
                            // currently being processed.
                            continue;
                        }
                    }
                    // 時間帯チェック
                    else if (targetVoice.generalParam1.Equals("time_zone"))
                    {
                        // For "time_zone", generalParam2 names a zone, and the voice is kept only
                        // while the current time falls inside it.
                        if (!this.IsTimeZone(targetVoice.generalParam2))
                        {
                            continue;
                        }
                    }
                    // イベント日ブーストチェック
                    else if (targetVoice.generalParam1.Equals("event_day"))
                    {
                        if (targetVoice.generalParam2.Equals("birthday"))
                        {
                            // Birthday voices play only when today's month and day match the
                            // birthday stored in the user's parameters.
                            if (!this.IsEventDay(Cache.user.param.birthdayMonth, Cache.user.param.birthdayDay))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            DateTime date;
                            // Other event-day values must parse as dates; text that does not parse
                            // excludes the voice.
                            if (!DateTime.TryParse(targetVoice.generalParam2, out date))
                            {
                                continue;
                            }
                            // Only month and day are compared, so a parsed date with any year
                            // matches on that day every year.
                            if (!this.IsEventDay(date.Month, date.Day))
                            {
                                continue;
                            }
                        }
                    }
                    // カード
                    else if (targetVoice.generalParam1.Equals("card"))
                    {
                        // 指定カード以外をはじく
                        if (int.Parse(targetVoice.generalParam2) != cardId)
                        {
                            // For "card", generalParam2 must equal this card's ID, so the voice
                            // plays only for that card.
                            continue;
                        }
                    }

                    // A voice with any other generalParam1 value reaches this point unchecked; it
                    // is filed under the card ID, not the character ID.
                    Add(targetVoice, ref fileNameList, ref availableVoice, cardId);
                }
            }
        }
    }

    //-------------------------------------------------------------------------
    // 限界解除時のボイス

    /// <summary>
    /// 限界突破ボイスを取得
    /// </summary>
    /// <param name="userCard"></param>
    /// <param name="fileNameList"></param>
    /// <param name="availableVoice"></param>
    public void GetEvolvedVoice(UserCardData userCard
        , ref List<string> fileNameList
        , ref Dictionary<string, List<MstCharaVoiceData>> availableVoice)
    {
        // Finds the evolution voices for the card's character that match the card's rarity.
        int charaId = userCard.charaId;

        // 指定キャラの限界突破ボイスを抜き出す
        List<string> tempList = new List<string>();
        Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> tempAvailableVoice = new Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>();
        Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> newVoice = new Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>();
        // isCheckUserData is false, so locked evolution voices are included as well.
        this.GetAvailable(new int[] { charaId }, "evolved", ref tempList, ref tempAvailableVoice, false);

        // キャラ指定の場合のボイスが無ければ
        if (!tempAvailableVoice.ContainsKey(charaId))
        {
            // When the character has no "evolved" voices, the caller's availableVoice is returned
            // untouched.
            return;
        }

        //抜き出したリストをループ
        Dictionary<string, List<MstCharaVoiceData>>.Enumerator actions = tempAvailableVoice[charaId].GetEnumerator();
        while (actions.MoveNext())
        {
            List<MstCharaVoiceData>.Enumerator voices = actions.Current.Value.GetEnumerator();
            while (voices.MoveNext())
            {
                MstCharaVoiceData targetVoice = voices.Current;
                // The switch compares the whole action type, so only voices whose action type is
                // exactly "evolved" are kept, and of those only when generalParam1 parses to the
                // card's rarity ID.
                switch (targetVoice.actionType)
                {
                    // 限界突破
                    case "evolved":
                        // レアリティが異なる場合は対象外にする
                        if (userCard.mstCardData.rarityId == int.Parse(targetVoice.generalParam1))
                        {
                            //ボイスを加工
                            this.Add(targetVoice, ref fileNameList, ref newVoice);
                        }
                        break;
                }
            }
        }

        // availableVoice is replaced by the matched table only when at least one voice matched;
        // otherwise the caller's reference keeps its old value.
        if (newVoice.ContainsKey(charaId))
        {
            availableVoice = newVoice[charaId];
        }
    }

    //-------------------------------------------------------------------------
    // 信頼度アップ系

    /// <summary>
    ///　信頼度セリフの中から信頼度を加味して、渡す
    /// </summary>
    /// <param name="charaId"></param>
    /// <param name="trustRank"></param>
    /// <param name="availableVoice"></param>
    /// <returns></returns> 
    public List<MstCharaVoiceData> GetTrustVoice(int charaId, int trustRank, Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableVoice)
    {
        // 渡すリスト
        List<MstCharaVoiceData> ret = new List<MstCharaVoiceData>();
        
        // エラー対処
        if (availableVoice == null || !availableVoice.ContainsKey(charaId))
        {
            // A null table or a character with no entry yields an empty list rather than null.
            return ret;
        }

        // 指定されたアクション
        MstCharaVoiceData fix = null;
        // Voices are visited in the table's enumeration order, and that order decides which
        // trust_fix voice wins when several qualify.
        Dictionary<string, List<MstCharaVoiceData>>.Enumerator actions = availableVoice[charaId].GetEnumerator();
        while (actions.MoveNext() && fix == null)
        {
            for (int i = 0; i < actions.Current.Value.Count && fix == null; ++i)
            {

                MstCharaVoiceData targetVoice = availableVoice[charaId][actions.Current.Key][i];
                switch (targetVoice.actionType)
                {
                    // 固定
                    case "trust_fix":
                        // trustRankが一致するかのチェック
                        if(Cache.user.chara[charaId].trustRank == int.Parse(targetVoice.generalParam1))
                        {
                            // A trust_fix voice whose generalParam1 equals the character's current
                            // trust rank (read from the user cache) is returned alone, and any
                            // trust_random voices gathered so far are dropped.
                            List<MstCharaVoiceData> fixList = new List<MstCharaVoiceData>();
                            fixList.Add(targetVoice);
                            return fixList;
                        }
                        break;

                    //ランダム再生
                    case "trust_random":
                        //残りのtrustRankより大きいかのチェック
                        if(Cache.user.chara[charaId].trustRank >= int.Parse(targetVoice.generalParam1))
                        {
                            // trust_random voices are gathered while the user rank is at least
                            // generalParam1; at rank 5, thresholds 3 and 5 qualify and 6 does not.
                            ret.Add(targetVoice);
                        }
                        break;
                }
            }
        }

        // With no exact fixed match, the caller gets every qualifying random voice, which may be
        // none.
        return ret;
    }

    //-------------------------------------------------------------------------
    // v_trustボイス用(特殊)

    // データ取得
    public List<string> GetTrustVoicePackageNames()
    {
        List<string> packageNames = new List<string>();
        // Scans master voice data for every character, reading the single playType field rather
        // than the playTypes array used by GetAvailable.
        IEnumerator<IDictionary<long, MstCharaVoiceData>> values = Cache.mst.charaVoice.Values.GetEnumerator();

        while (values.MoveNext())
        {
            IEnumerator<MstCharaVoiceData> voices = values.Current.Values.GetEnumerator();
            while (voices.MoveNext())
            {
                // 信頼度でリストに無いもの
                if (voices.Current.playType.Equals("trust") && !packageNames.Contains(voices.Current.fileName))
                {
                    // File names are kept in first-seen order, without duplicates.
                    packageNames.Add(voices.Current.fileName);
                }
            }
        }

        return packageNames;
    }


    // 指定キャラのデータ取得
    public List<string> GetTrustVoicePackageNames(int charaId)
    {
        List<string> packageNames = new List<string>();
        // Same scan limited to one character; an unknown character yields an empty list.
        if (Cache.mst.charaVoice.ContainsKey(charaId))
        {
            IEnumerator<MstCharaVoiceData> voices = Cache.mst.charaVoice[charaId].Values.GetEnumerator();
            while (voices.MoveNext())
            {
                // 信頼度でリストに無いもの
                if (voices.Current.playType.Equals("trust") && !packageNames.Contains(voices.Current.fileName))
                {
                    packageNames.Add(voices.Current.fileName);
                }
            }
        }

        return packageNames;
    }


    //-------------------------------------------------------------------------
    // ガチャ

    /// <summary>
    /// ガチャボイスをよみこみ
    /// </summary>
    public void GetGachaVoice(int[] cardIds
        , ref List<string> fileNameList
        , ref Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableVoice)
    {
        // キャラIDのみ抽出
        List<int> charaIdList = new List<int>();
        // Card IDs are reduced to unique character IDs for one GetAvailable call; each card ID
        // must exist in the master card cache.
        for (int index = 0; index < cardIds.Length; index++)
        {
            int charaId = Cache.mst.card[cardIds[index]].charaId;
            if(!charaIdList.Contains(charaId))
            {
                charaIdList.Add(charaId);
            }
        }
        
        // 該当キャラのガチャボイスを取得
        List<string> tempList = new List<string>();
        Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> tempAvailableVoice = new Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>();
        // This uses the default isCheckUserData of true, so locked gacha voices without a user
        // record are excluded.
        this.GetAvailable(charaIdList.ToArray(), "gacha", ref tempList, ref tempAvailableVoice);

        // ループしてカードに一致するボイスを抽出
        for (int index = 0; index < cardIds.Length; index++)
        {
            int cardId = cardIds[index];

            int charaId = Cache.mst.card[cardId].charaId;

            // 該当キャラのハッシュが無ければ無視
            if (!tempAvailableVoice.ContainsKey(charaId))
            {
                continue;
            }

            // キャラのガチャボイス数分ループ
            IEnumerator<string> charaKeys = tempAvailableVoice[charaId].Keys.GetEnumerator();
            while (charaKeys.MoveNext())
            {
                var list = tempAvailableVoice[charaId][charaKeys.Current];
                for (int i = 0; i < list.Count; i++)
                {
                    var voice = list[i];

                    // カットボイス限定
                    if (!voice.actionType.Contains("cutin"))
                    {
                        // Only action types containing "cutin" anywhere in the string qualify.
                        continue;
                    }
                    if (voice.generalParam1 != "card")
                    {
                        continue;
                    }
                    // Card-bound cut-in voices must carry an integer card ID in generalParam2,
                    // because int.Parse throws on anything else.
                    if (int.Parse(voice.generalParam2) != cardId)
                    {
                        continue;
                    }

                    // Matches are filed under the card ID, so each pulled card has its own cut-in
                    // table.
                    Add(voice, ref fileNameList, ref availableVoice, cardId);
                }
            }
        }
    }

    //-------------------------------------------------------------------------
    // MiniGame

    /// <summary>
    /// MiniGame
    /// </summary>
    public void GetMiniGameVoice(int[] charaIds, string playType
        , ref List<string> fileNameList
        , ref Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableVoice
        , bool isCheckUserData = true)
    {
        // ボイスを取得
        GetAvailable(charaIds, playType, ref fileNameList, ref availableVoice, isCheckUserData);
    }

    /// <summary>
    /// ミニゲームスキル
    /// </summary>
    public void GetMiniGameSkillVoice(int[] cardIds
        , ref List<string> fileNameList
        , ref Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableVoice
        , bool isCheckUserData = true)
    {
        // Gathers mini-game skill voices per character, then keeps those whose generalParam1
        // rarity fits each card.
        List<string> tempList = new List<string>();
        Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> tempAvailableVoice = new Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>();

        // キャラIDのみ抽出
        List<int> charaIdList = new List<int>();
        for (int i = 0; i < cardIds.Length; i++)
        {
            int charaId = Cache.mst.card[cardIds[i]].charaId;
            if (!charaIdList.Contains(charaId))
            {
                charaIdList.Add(charaId);
            }
        }
        // One lookup covers every character, and the results are filtered per card below.
        this.GetAvailable(charaIdList.ToArray(), "v_minigame", ref tempList, ref tempAvailableVoice, isCheckUserData);

        for (int i = 0; i < cardIds.Length; i++)
        {
            MstCardData card = Cache.mst.card[cardIds[i]];
            if (!tempAvailableVoice.ContainsKey(card.charaId))
            {
                continue;
            }

            // リストを取得
            var voiceActions = tempAvailableVoice[card.charaId];
            // Several cards of one character reuse this action table, but each card applies its
            // own rarity match.
            foreach (var list in voiceActions)
            {
                foreach (var voice in list.Value)
                {
                    // Voices without a numeric rarity in generalParam1 never qualify. A voice is
                    // added when its rarity equals the card's and the card is UR, SSR, or any
                    // rarity numerically below SSR; any other rarity never matches. Results are
                    // keyed by character ID.
                    int voiceRarityId;
                    if (!int.TryParse(voice.generalParam1, out voiceRarityId))
                    {
                        continue;
                    }

                    // 指定されたアクション
                    if (card.rarityId.Equals((int)DEFINE_APP.CARD.RARITY.UR) && card.rarityId.Equals(voiceRarityId))
                    {
                        //ボイスを加工
                        this.Add(voice, ref fileNameList, ref availableVoice);
                    }
                    else if (card.rarityId.Equals((int)DEFINE_APP.CARD.RARITY.SSR) && card.rarityId.Equals(voiceRarityId))
                    {
                        //ボイスを加工
                        this.Add(voice, ref fileNameList, ref availableVoice);
                    }
                    else if (!card.rarityId.Equals((int)DEFINE_APP.CARD.RARITY.UR) && !card.rarityId.Equals((int)DEFINE_APP.CARD.RARITY.SSR) && card.rarityId < (int)DEFINE_APP.CARD.RARITY.SSR && card.rarityId.Equals(voiceRarityId))
                    {
                        //ボイスを加工
                        this.Add(voice, ref fileNameList, ref availableVoice);
                    }
                }
            }
        }
    }

    //-------------------------------------------------------------------------
    // キャラ詳細

    /// <summary>
    /// 表示できるセリフ一覧を取得
    /// </summary>
    public void GetCharaDetailVoice(int charaId
        , ref List<string> fileNameList
        , ref List<UserCharaVoiceData> availableVoice
        , bool isCheckUserData = true)
    {
        // 一覧を取得
        List<string> tempList = new List<string>();
        // Both tables are seeded with an empty list for charaId, so the indexing below never hits
        // a missing key.
        Dictionary<int, List<UserCharaVoiceData>> tempAvailableVoice = new Dictionary<int, List<UserCharaVoiceData>>();
        Dictionary<int, List<UserCharaVoiceData>> newVoice = new Dictionary<int, List<UserCharaVoiceData>>();
        // リストを先に空で格納しておく
        tempAvailableVoice.Add(charaId, new List<UserCharaVoiceData>());
        newVoice.Add(charaId, new List<UserCharaVoiceData>());
        // A null play type disables the play-type filter, so voices of every type are gathered.
        this.GetAvailable(new int[] { charaId }, null, ref tempList, ref tempAvailableVoice, isCheckUserData);

        // charaDetailにチェックを入れているもの
        for (int i = 0; i < tempAvailableVoice[charaId].Count; ++i)
        {
            // Only voices flagged for the detail screen and whose release condition is not
            // "NO_CONDITION" are shown.
            if (tempAvailableVoice[charaId][i].mstCharaVoiceData.charaDetailDisplayFlg &&
                tempAvailableVoice[charaId][i].mstCharaVoiceData.releaseCondition != "NO_CONDITION")
            {
                this.Add(tempAvailableVoice[charaId][i], ref fileNameList, ref newVoice);
            }
        }

        // The caller's list reference is replaced by the new list rather than filled in place.
        availableVoice = newVoice[charaId];

        // 欠損を考慮し、concatではなくソート
        availableVoice.Sort(delegate (UserCharaVoiceData a, UserCharaVoiceData b)
        {
            // 解放済み優先
            if (a.isOpen && !b.isOpen) { return -1; }
            // Unlocked voices sort before locked ones.
            if (!a.isOpen && b.isOpen) { return 1; }

            // MstCharaVoiceData.charaVoiceIdでソート
            if (a.charaVoiceId - b.charaVoiceId < 0) {
                // Within the same unlock state, voices run in ascending charaVoiceId order.
                return -1;
            }
            return 1;
        });
    }

    //-------------------------------------------------------------------------
    // プロフィール系

    /// <summary>
    /// プロフィールボイスを全取得
    /// </summary>
    public void GetCharaProfileVoice(int charaId
        , ref List<string> fileNameList
        , ref Dictionary<string, UserCharaVoiceData> availableVoice
        , bool isCheckUserData = true)
    {
        // The nested user-data overload seeds an entry for charaId, so the indexing after this
        // call succeeds even when the character has no voices.
        Dictionary<int, Dictionary<string, List<UserCharaVoiceData>>> tempAvailableVoice = new Dictionary<int, Dictionary<string, List<UserCharaVoiceData>>>();
        // File names go straight into the caller's list, since every profile voice found is kept.
        this.GetAvailable(new int[] { charaId }, "profile", ref fileNameList, ref tempAvailableVoice, isCheckUserData);

        var action = tempAvailableVoice[charaId].GetEnumerator();
        while (action.MoveNext())
        {
            // Each list built by Add starts with the voice that created it, so index 0 always
            // exists. Dictionary.Add throws if the caller's table already holds the key.
            availableVoice.Add(action.Current.Key, action.Current.Value[0]);
        }
    }

    //-------------------------------------------------------------------------
    // 時間やイベントなどの判定

    /// <summary>
    /// 現在に時間帯が含まれているかを判定
    /// </summary>
    private bool IsTimeZone(string param)
    {
        // 現在時刻を取得
        DateTime nowTime = AppDateTime.Now;

        // Unknown zone names fall through to false.
        switch (param)
        {
            case HOME.PARAM2_TIME_ZONE.MORNING:
                // On a day when AppDateTime.Now is 09:30, the morning window 06:00–10:00 matches;
                // both bounds are inclusive.
                if (nowTime.CompareTo(DateTime.Parse(HOME.TIME.MORNING_START)) >= 0 && nowTime.CompareTo(DateTime.Parse(HOME.TIME.MORNING_END)) <= 0)
                {
                    return true;
                }
                break;
            // Noon runs from 11:00 to 14:00 inclusive, so a time such as 10:30 belongs to no zone.
            case HOME.PARAM2_TIME_ZONE.NOON:
                if (nowTime.CompareTo(DateTime.Parse(HOME.TIME.NOON_START)) >= 0 && nowTime.CompareTo(DateTime.Parse(HOME.TIME.NOON_END)) <= 0)
                {
                    return true;
                }
                break;
            // Night runs from 19:00 to 22:00 inclusive; a time after 22:00 fails every zone.
            case HOME.PARAM2_TIME_ZONE.NIGHT:
                if (nowTime.CompareTo(DateTime.Parse(HOME.TIME.NIGHT_START)) >= 0 && nowTime.CompareTo(DateTime.Parse(HOME.TIME.NIGHT_END)) <= 0)
                {
                    return true;
                }
                break;
        }
        // Reached for unknown names and for times outside the named window.
        return false;
    }

    /// <summary>
    /// 現在が指定の日付かを判定
    /// </summary>
    private bool IsEventDay(int month, int day)
    {
        // 現在日時を取得
        DateTime nowData = AppDateTime.Now;
        // The year is ignored, so an event on 3/14 matches every March 14 by the app clock.
        if(nowData.Month == month && nowData.Day == day)
        {
            return true;
        }
        return false;
    }
}
