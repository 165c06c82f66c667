/*
 * Holds one character episode. SetBaseData loads the fields shared with other story episodes, and
 * SetData then adds the character-specific ids and the episode type. The episode type decides how
 * the synopsis title and description are worded: a trust story is labelled with its story number,
 * a bar mini story uses a fixed label, and a card event uses the card's name. As IMstStoryData it
 * reports the CHARACTER episode type and the column name "chara_episode_id", which is the same key
 * SetData reads the id from.
 */
using UnityEngine;

public class MstStoryCharaEpisodeData : MstStoryEpisodeBaseData, IMstStoryData, IMstUnlockInfo
{
    public MstStoryCharaEpisodeData(AppData data)
    {
        SetData(data);
    }

    public int charaEpisodeId { get; private set; }
    public DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE charaEpisodeType { get; private set; }
    public int charaId { get; private set; }
    public int cardId { get; private set; }  // カードイベント時の使用カードID

    // カードイベント時の使用カード名称を取得
    public string cardName
    {
        get
        {
            if (!Cache.mst.card.ContainsKey(cardId))
            {
                Debug.LogError("cardId:" + cardId + "is nothing");
                return string.Empty;
            }
            return Cache.mst.card[cardId].name;
        }
    }

    // IMstStoryDataの実装
    public DEFINE_APP.EPISODE.TYPE episodeType
    {
        get { return DEFINE_APP.EPISODE.TYPE.CHARACTER; }
    }
    public int episodeId
    {
        get { return charaEpisodeId; }
    }
    public string episodeIdColumnName
    {
        get { return "chara_episode_id"; }
    }

    /// <summary>
    /// Example: storyNo 3 gives "第3話". Unknown types fall back to that same numbered form. The CARD
    /// branch indexes the card table directly, so it needs cardId to be present.
    /// </summary>
    public string synopsisTitle
    {
        get
        {
            switch (charaEpisodeType)
            {
                case DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.TRUST://親密度ストーリー
                    return string.Format("第{0}話", storyNo);
                case DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.BAR: //BAR内ミニストーリー
                    return string.Format("ミニストーリー");
                case DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.CARD://カードイベント
                    return Cache.mst.card[cardId].name;
                default:
                    break;
            }
            return string.Format("第{0}話", storyNo);
        }
    }

    /// <summary>
    /// TRUST and unknown types give the number label and storyName on two lines, BAR gives
    /// storyName alone, and CARD gives the guarded cardName above storyName.
    /// </summary>
    public override string description
    {
        get
        {
            switch (charaEpisodeType)
            {
                case DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.TRUST://親密度ストーリー
                default:
                    return string.Format("第{0}話\n{1}", storyNo, storyName);

                case DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.BAR: //BAR内ミニストーリー
                    return storyName;

                case DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE.CARD://カードイベント
                    return string.Format("{0}\n{1}", cardName, storyName);
            }
        }
    }

    //--------------------------------------------------------------------------------
    /* 
	 * @param	AppData	app_data   マスタパラメータ
	 */
    public override void SetData(AppData appData)
    {
        // IMstStoryDataの実装
        SetBaseData(appData);

        charaEpisodeId = (int)appData["chara_episode_id"];
        charaEpisodeType = (DEFINE_APP.EPISODE.CHARA_EPISODE_TYPE)(int)appData["chara_episode_type"];
        charaId = (int)appData["chara_id"];
        cardId = (int)appData["card_id"];
        // Built after charaId is assigned, because the message is generated from this object and
        // that character id.
        releaseMessage = UtilApp.GetUnlockCharaReleaseMessage(this, charaId);
    }
}
