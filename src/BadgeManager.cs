using System.Collections.Generic;

/// <summary>
/// 各画面遷移のバッジを表示するか判定するクラス
/// </summary>
public class BadgeManager
{
	/// <summary>インスタンス</summary>
	public static BadgeManager instance = new BadgeManager();

	/// <summary>プレゼントの新着があるか</summary>
	private int present		= 0;
	/// <summary>ミッションの新着があるか</summary>
	private int mission		= 0;

	/// <summary>シーンフッタキャラのテーブル名</summary>
	private string[] TABLES_FOOTER_CHARA		= new string[]{ "user_chara_voice" , "user_chara_costume" , "user_card" };
	/// <summary>キャラ情報のテーブル名</summary>
	private string[] TABLES_CHARA				= new string[]{ "user_chara_voice" , "user_chara_costume" };
	/// <summary>キャラ情報アルバム、ボイスのテーブル名</summary>
	private string[] TABLES_CHARA_VOICE			= new string[]{ "user_chara_voice" };
	/// <summary>キャラ情報コスアルバムのテーブル名</summary>
	private string[] TABLES_CHARA_COSTUME		= new string[]{ "user_chara_costume" };
	/// <summary>カードテーブル名</summary>
	private string[] TABLES_CARD				= new string[]{ "user_card" };
	/// <summary>シーンフッタストーリーのテーブル名</summary>
	private string[] TABLES_FOOTER_STORY		= new string[]{ "user_story_main_episode" , "user_story_chara_episode" , "user_story_event_episode" , "user_photo" };
	/// <summary>シーンフッタルームのテーブル名</summary>
	private string[] TABLES_FOOTER_ROOM			= new string[]{ "user_chara_radio" };
	/// <summary>ラジオのテーブル名</summary>
	private string[] TABLES_ROOM_RADIO			= new string[]{ "user_chara_radio" };

	/// <summary>
	/// コンストラクタ
	/// </summary>
	private BadgeManager()
	{
	}

	/// <summary>
	/// フッターのキャラボタンの新着アイコンの表示
	/// </summary>
	/// <returns></returns>
	public bool IsBadgeFooterChara()
	{
		// The ids default to -1 and are passed unchanged to Cache.user.IsUserBadgeTable.
		return IsUserBadgeTable(TABLES_FOOTER_CHARA);
	}

	/// <summary>
	/// キャラ情報の新着アイコンの表示
	/// </summary>
	/// <param name="charaId"></param>
	/// <returns></returns>
	public bool IsBadgeChara(long charaId=-1)
	{
		return IsUserBadgeTable(TABLES_CHARA , charaId);
	}

	/// <summary>
	/// ボイスアルバムの新着アイコンの表示
	/// </summary>
	/// <param name="charaId"></param>
	/// <returns></returns>
	public bool IsBadgeCharaVoice(long charaId=-1)
	{
		return IsUserBadgeTable(TABLES_CHARA_VOICE , charaId);
	}

	/// <summary>
	/// コスチュームアルバムの新着アイコンの表示
	/// </summary>
	/// <param name="charaId"></param>
	/// <returns></returns>
	public bool IsBadgeCharaCostume(long charaId=-1)
	{
		return IsUserBadgeTable(TABLES_CHARA_COSTUME , charaId);
	}

	/// <summary>
	/// カードリストの新着アイコンの表示
	/// </summary>
	/// <param name="cardId"></param>
	/// <returns></returns>
	public bool IsBadgeCard(long cardId=-1)
	{
		return IsUserBadgeTable(TABLES_CARD , cardId);
	}

	/// <summary>
	/// シーンフッタのストーリーボタンの新着アイコンの表示
	/// </summary>
	/// <returns></returns>
	public bool IsBadgeFooterStory()
	{
		return IsUserBadgeTable(TABLES_FOOTER_STORY);
	}

	/// <summary>
	/// メインエピソードの新着アイコンの表示
	/// </summary>
	/// <param name="partId"></param>
	/// <param name="chapterId"></param>
	/// <returns></returns>
	public bool IsBadgeMainEpisode(long partId=-1 , long chapterId=-1)
	{
		return IsUserBadgeTable("user_story_main_episode" , partId , chapterId);
	}

	/// <summary>
	/// キャラエピソードの新着アイコンの表示
	/// </summary>
	/// <param name="charaId"></param>
	/// <param name="charaEpisodeType"></param>
	/// <returns></returns>
	public bool IsBadgeCharaEpisode(int charaId=-1 , int charaEpisodeType=-1)
	{
		return IsUserBadgeTable("user_story_chara_episode" , charaId , charaEpisodeType);
	}

	/// <summary>
	/// イベントエピソードの新着アイコンの表示
	/// </summary>
	/// <param name="eventId"></param>
	/// <returns></returns>
	public bool IsBadgeEventEpisode(int eventId=-1)
	{
		return IsUserBadgeTable("user_story_event_episode" , eventId);
	}

	/// <summary>
	/// フォトアルバムリストの新着アイコンの表示
	/// </summary>
	/// <param name="photoType"></param>
	/// <returns></returns>
	public bool IsBadgePhoto(int photoType=-1)
	{
		return IsUserBadgeTable("user_photo" , photoType);
	}

	/// <summary>
	/// シーンフッタのルームボタンの新着アイコンの表示
	/// </summary>
	/// <returns></returns>
	public bool IsBadgeFooterRoom()
	{
		// The room footer also lights for new shop items.
		return IsUserBadgeTable(TABLES_FOOTER_ROOM) || IsBadgeRoomShop();
	}
	
	/// <summary>
	/// ラジオの新着アイコンの表示
	/// </summary>
	/// <param name="charaId"></param>
	/// <returns></returns>
	public bool IsBadgeRoomRadio(long charaId=-1)
	{
		return IsUserBadgeTable(TABLES_ROOM_RADIO , charaId);
	}
	
	/// <summary>
	/// 食事の新着アイコンの表示
	/// </summary>
	/// <returns></returns>
	public bool IsBadgeRoomMenu()
	{
		return IsBadgeRoomShop() || IsBadgeRoomOrderHistory();
	}

	/// <summary>
	/// フッメニューの新着あり
	/// </summary>
	/// <returns></returns>
	public bool IsBadgeRoomShop()
	{
		// One new shop entry is enough to show the badge.
		foreach ( KeyValuePair<int , MstRoomShopData > kvp in Cache.mst.room.roomShop)
		{
			if ( kvp.Value.isNew )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 注文履歴の新着あり
	/// </summary>
	/// <returns></returns>
	public bool IsBadgeRoomOrderHistory()
	{
		// The value starts true and is ANDed, so both conditions must hold. For example, server 13
		// with local 12 shows the badge; 12 with 12, or server 0, shows none.
		bool isBadge = true;
		isBadge &= Cache.user.room.recent_order > (long)0;								// 最新の注文がある
		isBadge &= Cache.user.room.recent_order != Cache.kvsLocal.recentOrder;			// 既読の注文番号と比較してバッジ表示判定

		return isBadge;
	}

	/// <summary>
	/// フッガチャの新着あり
	/// </summary>
	/// <returns></returns>
	public bool IsBadgeFooterGacha()
	{
		// This always returns false.
		return false;
	}

	/// <summary>
	/// フッホームの新着あり
	/// </summary>
	/// <returns></returns>
	public bool IsBadgeFooterHome()
	{
		// This always returns false.
		return false;
	}

	/// <summary>
	/// プレゼントの新着
	/// </summary>
	/// <returns></returns>
	public bool IsBadgePresent()
	{
		return 0 < present;
	}

	/// <summary>
	/// ミッションの新着
	/// </summary>
	/// <returns></returns>
	public bool IsBadgeMission()
	{
		return 0 < mission;
	}

	/// <summary>
	/// サーバからの情報によりバッジを更新する
	/// </summary>
	/// <param name="badeData"></param>
	public void SetServerBadge(AppData badeData)
	{
		// Keys that are missing or not int leave the previous counts. Any count above 0 shows the
		// badge.
		if ( null == badeData || badeData.isNull )
		{
			return;
		}

		if ( badeData.IsInt("mission") )
		{
			mission = (int)badeData["mission"];
		}
		if ( badeData.IsInt("present") )
		{
			present = (int)badeData["present"];
		}
	}

	/// <summary>
	/// お知らせの新着アイコン
	/// </summary>
	/// <returns></returns>
	public bool IsBadgeInfo()
	{
		// 通常お知らせ
		if ( IsBadgeInfoNormal() ) { return true; }
		// メンテお知らせ
		if ( IsBadgeInfoBug() ) { return true; }
		return false;
	}

	/// <summary>
	/// お知らせ通常の新着アイコン
	/// </summary>
	/// <returns></returns>
	public bool IsBadgeInfoNormal()
	{
		return IsBadgeInfo(Cache.mst.infoNormal);
	}

	/// <summary>
	/// お知らせメンテの新着アイコン
	/// </summary>
	/// <returns></returns>
	public bool IsBadgeInfoBug()
	{
		return IsBadgeInfo(Cache.mst.infoBug);
	}

	/// <summary>
	/// お知らせの新着アイコン判定
	/// </summary>
	/// <param name="mstArr"></param>
	/// <returns></returns>
	private bool IsBadgeInfo(MstInfoData[] mstArr)
	{
		// mstArr must not be null. A single entry with isBadge set is enough.
		for ( int i = 0 ; i < mstArr.Length ; i++ )
		{
			// 新着判定
			if ( mstArr[i].isBadge ) { return true; }
		}
		return false;
	}

	/// <summary>
	/// お知らせの新着アイコン
	/// </summary>
	/// <param name="infoId"></param>
	/// <returns></returns>
	public bool IsBadgeInfo(long infoId)
	{
		// An id is new until it appears in the local read list, so an id that was never read
		// counts as new.
		return false == Cache.kvsLocal.readInfoIds.Contains(infoId);
	}

	/// <summary>
	/// お知らせを既読にする
	/// </summary>
	/// <param name="infoId"></param>
	public void ReadInfo(long infoId)
	{
		Cache.kvsLocal.ReadInfo(infoId);
	}

	//---------------------------------------------------
	// private
	//---------------------------------------------------
	private bool IsUserBadgeTable(string tableName , long baseId1=-1 , long baseId2=-1)
	{
		// The call returns a count, and any count above 0 means a badge.
		bool isBadge = 0 < Cache.user.IsUserBadgeTable(tableName , baseId1 , baseId2);
		return isBadge;
	}

	/// <summary>
	/// 複数のテーブル判定
	/// </summary>
	/// <param name="tableNames"></param>
	/// <param name="baseId1"></param>
	/// <param name="baseId2"></param>
	/// <returns></returns>
	private bool IsUserBadgeTable(string[] tableNames , long baseId1=-1 , long baseId2=-1)
	{
		// Counts are summed over all tables, with the same ids passed to each table.
		int badgeCnt = 0;
		for ( int i = 0 ; i < tableNames.Length ; i++ )
		{
			badgeCnt += Cache.user.IsUserBadgeTable(tableNames[i] , baseId1 , baseId2);
		}
		return 0 < badgeCnt;
	}

	/// <summary>
	/// スタックに新着バッジを一時保存する
	/// </summary>
	/// <param name="userBadgeData"></param>
	public void ReadUserBadgeData(IUserBadgeData userBadgeData)
	{
		if ( null == userBadgeData )
		{
			return;
		}

		// The flag is cleared at once, so the same item is not queued a second time.
		if ( userBadgeData.isBadge )
		{
			userBadgeData.isBadge = false;
			AppMgrs.stack.AddReadBadge(userBadgeData);
		}
	}

	/// <summary>
	/// カード新着全部既読
	/// </summary>
	public void ReadUserCardBadgeDataAll()
	{
		if ( null == Cache.user.cardBadge )
		{
			return;
		}
		for ( int i = 0 ; i < Cache.user.cardBadge.Length ; i ++ )
		{
			// Each card goes through AppMgrs.badge rather than this instance.
			AppMgrs.badge.ReadUserBadgeData(Cache.user.cardBadge[i]);
		}
	}
}
