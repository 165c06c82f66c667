/*
 * Represents one card owned by the user, built either from a card master entry for a newly
 * obtained card or from a server AppData record. The record constructor accepts two shapes. In
 * one, the columns carry a main_leader_card_ prefix; in the other, the columns are plain and the
 * per-copy fields are read only when exp is present. Derived values are computed on demand from
 * these fields and the master caches. They include attribute totals, grow panel counts, experience
 * costs and text that depends on the illustration type.
 */
using System;
using static DEFINE_APP;
using UnityEngine;

/// <summary>
/// ユーザーカードデータ
/// </summary>
public class UserCardData : IUserBadgeData
{
	// 新規獲得時は特殊なコンストラクタで
	public UserCardData( MstCardData mstCardData, int illustType )
	{
		// Only the ids and the illustration type are set; numeric fields stay 0, flags stay false
		// and deckNo stays null.
		cardId			= mstCardData.cardId;
		charaId			= mstCardData.charaId;
		this.illustType	= illustType;
	}

	public UserCardData( AppData cardParam )
	{
		// NOTE：フルセット取得のレスポンスを判定するために
		//       インデックスアクセスにはなっていません。
		if( cardParam.ContainsKey( "main_leader_card_id" ) )
		{
			// This shape sets neither charaId nor deckNo, so a card built this way has charaId 0,
			// deckNo null and isDeck false.
			userId				= (string)cardParam[ "user_id" ];
			cardUniqueId		= (long)cardParam[ "main_leader_card_unique_id" ];
			cardId				= (int)cardParam[ "main_leader_card_id" ];
			level				= (int)cardParam[ "main_leader_card_lv" ];
			isEvolved			= (int)cardParam[ "main_leader_card_is_evolved" ] == 1;
			illustType			= (int)cardParam[ "main_leader_card_illust_type" ];
			overlimitCount		= (int)cardParam[ "main_leader_card_overlimit_count" ];
			attributeValueRed	= (int)cardParam[ "main_leader_card_attr_value_red" ];
			attributeValueBlue	= (int)cardParam[ "main_leader_card_attr_value_blue" ];
			attributeValueYellow= (int)cardParam[ "main_leader_card_attr_value_yellow" ];
		}
		else
		{
			cardId				= (int)cardParam[ "card_id" ];
			charaId				= (int)cardParam[ "chara_id" ];
			illustType			= (int)cardParam[ "illust_type" ];

			// カードユニーク情報（取得時は、マスタからのセットなので存在しない判定でスキップ）
			if( cardParam.ContainsKey( "exp" ) )
			{
				cardUniqueId				= (long)cardParam[ "card_unique_id" ];
				userId						= (string)cardParam[ "user_id" ];
				level						= (int)cardParam[ "lv" ];
				exp							= (int)cardParam[ "exp" ];
				attributeValueRed			= (int)cardParam[ "attr_value_red" ];
				attributeValueBlue			= (int)cardParam[ "attr_value_blue" ];
				attributeValueYellow		= (int)cardParam[ "attr_value_yellow" ];
				isLocked					= (int)cardParam[ "is_locked" ] == 1;
				overlimitCount				= (int)cardParam[ "overlimit_count" ];
				isEvolved					= (int)cardParam[ "is_evolved" ] == 1;
				maxLevel					= (int)cardParam[ "max_lv" ];
				addAttributeValueRed		= (int)cardParam[ "up_attr_value_red" ];
				addAttributeValueBlue		= (int)cardParam[ "up_attr_value_blue" ];
				addAttributeValueYellow		= (int)cardParam[ "up_attr_value_yellow" ];
				actionSkillLv				= (int)cardParam[ "action_skill_lv" ];
				releasedPanelCount			= (int)cardParam[ "released_panels" ];

				// 各ブロックの所属デッキ番号配列を設定
				string deckNoStr			= (string)cardParam[ "deck_no" ];
				// An empty deck_no string yields no tokens, so the card belongs to no deck.
				string[] split				= deckNoStr.Split( new char[]{ ',' }, StringSplitOptions.RemoveEmptyEntries );
				// For "1,,3" the empty token is dropped, giving [1, 3].
				deckNo						= new int[split.Length];
				for( int i = 0; i < split.Length; i++ )
				{
					deckNo[ i ]				= int.Parse( split[ i ] );
				}

				// バッグ所持しているかの有無
				// MEMO:一応、配置済みデッキ番号が１つでも割り振られていればOKとしておく
				isDeck						= deckNo.Length > 0;

				// badge_flg is read only in this branch, so every other shape leaves isBadge false
				// unless it is set through the property.
				isBadge						= (int)cardParam[ "badge_flg" ] == 1;
			}
		}
	}

	public long cardUniqueId { get; private set; }			//< ユニークID
	public string userId { get; private set; }				//< ユーザーID
	public int cardId { get; private set; }					//< カードID
	public int charaId { get; private set; }				//< キャラID
	public int level { get; private set; }					//< レベル
	public int exp { get; private set; }					//< 経験値
	public bool isLocked { get; private set; }				//< 交換ロック
	public int[] deckNo { get; private set; }				//< デッキ番号
	public bool isDeck { get; private set; }				//< デッキに登録したかどうか
	public int overlimitCount { get; private set; }			//< 限界突破回数
	public bool isEvolved { get; private set; }				//< 進化状態
	public int illustType { get; private set; }				//< イラスト種別
	public int maxLevel { get; private set; }				//< 最大レベル
	public int attributeValueRed { get; private set; }		//< 基礎スマイル値
	public int attributeValueBlue { get; private set; }		//< 基礎クール値
	public int attributeValueYellow { get; private set; }	//< 基礎パッション値
	public int addAttributeValueRed { get; private set; }	//< 加算スマイル値
	public int addAttributeValueBlue { get; private set; }	//< 加算クール値
	public int addAttributeValueYellow { get; private set; }//< 加算パッション値
	public int actionSkillLv { get; private set; }			//< スキルレベル
	public int releasedPanelCount { get; private set; }		//< 開放済みパネルの個数
	public int totalGrowPanelsCount {						//< グローパネルの最大個数
		get { return GetCardTotalPanelCount(); }
	}
	public int releasePanelRate {							//< パネルの開放率（％）
		// With 6 of 20 panels released the rate is 30. The division is done in float, so a total
		// of 0 does not throw.
		get { return Mathf.RoundToInt( (float)releasedPanelCount / (float)totalGrowPanelsCount * 100f ); }
	}
	/// <summary>
	/// The card master is looked up by cardId on every access, with no existence check.
	/// </summary>
	public MstCardData mstCardData { get { return Cache.mst.card[ cardId ]; } }
																		//< マスタデータ取得
	public MstCardSkillData leaderCardSkill { get {						//< 各種データ取得
		// Evolved cards use the master's evolved leader skill, while the unique skill below does
		// not depend on evolution.
		return isEvolved ? mstCardData.evolvedLeaderCardSkill : mstCardData.leaderCardSkill;
	} }
	public MstCardSkillData uniqueCardSkill { get { return mstCardData.uniqueCardSkill; }	}

	public bool isUnlockedLeaderSkill { get; private set; }				//< 解放状況
	public bool isUnlockedUniqueSkill { get; private set; }				//< 解放状況

	// IUserBadgeData
	public long uniqueID{ get { return cardUniqueId; } }
	public string uniqueColumnName { get { return "card_unique_id"; } }
	public string tableName { get { return "user_card"; } }
	public bool isBadge { get; set; }
	public long baseId1 { get { return charaId; } }
	public long baseId2 { get { return -1L; } }
	/// <summary>
	/// The comparison uses the maxLevel read from max_lv, which is 0 when that column was not read.
	/// </summary>
	public bool isLevelMax { get { return (level.Equals(maxLevel)); } }

	/// <summary>
	/// イラスト種別に応じた背景画像の中心位置
	/// </summary>
	public int bgImageCenterPos {
		get {
			// Only illustType 1 uses the default position; any other value, including 0, uses the
			// evolved one.
			if( illustType == 1 )
			{
				return mstCardData.bgImageCenterPosDefault;
			}
			return mstCardData.bgImageCenterPosEvolved;
		}
	}


	/// <summary>
	/// カードのグローパネルの総数を取得
	/// </summary>
	/// <returns></returns>
	private int GetCardTotalPanelCount()
	{
		// カードマスタからグローパネルのマスタIDを取得
		int growPanelId = Cache.mst.card[ cardId ].growPanelId;

		// グローパネルマスタからシートのIDを複数取得
		MstGrowPanel growPanelData	= Cache.mst.growPanel[ growPanelId ];
		int[] sheetId				= growPanelData.sheetIdArray;
		int resultPanelCount		= 0;

		// シートのIDを利用してパネルの数を取得
		for( int i = 0; i < sheetId.Length; i++)
		{
			// Negative sheet ids are skipped. For sheet ids [10, -1, 12], where sheet 10 lists 5
			// non-null panels and sheet 12 lists 3, the total is 8.
			if( sheetId[ i ] < 0 ){ continue; }

			MstCocktailRoadPanelData[] panelDataList	= Cache.mst.sheet[ sheetId[ i ]].GetPanelDataList();
			int panelCount			= 0;

			// パネル数の取得
			for( int j = 0; j < panelDataList.Length; j++ )
			{
				// パネルがある　ないがマスタデータで決められているのでマスタデータから判別
				if( panelDataList[ j ] != null)
				{
					panelCount++;
				}
			}

			resultPanelCount			+= panelCount;
		}

		return resultPanelCount;
	}

	public int GetAttributeValue (COMMON.ATTRIBUTE attr)
	{
		switch (attr)
		{
		case COMMON.ATTRIBUTE.SWEET:
			// Each attribute is the base value plus the added value, so base 120 and added 30 give
			// 150. An attribute outside the three cases gives 0.
			return attributeValueRed + addAttributeValueRed;
		case COMMON.ATTRIBUTE.BITTER:
			return attributeValueBlue + addAttributeValueBlue;
		case COMMON.ATTRIBUTE.FRESH:
			return attributeValueYellow + addAttributeValueYellow;
		default:
			break;
		}
		return 0;
	}

	/// <summary>
	/// 合計数値
	/// </summary>
	public int totalValue {
		get {
			return GetAttributeValue( COMMON.ATTRIBUTE.SWEET ) +
				   GetAttributeValue( COMMON.ATTRIBUTE.BITTER ) +
				   GetAttributeValue( COMMON.ATTRIBUTE.FRESH );
		}
	}
	
	/// <summary>
	/// 指定されたレベルに変化するために必要な経験値
	/// </summary>
	/// <param name="toLv">指定されたレベル</param>
	/// <returns></returns>
	public int NeedExp(int toLv)
	{
		int toCost = GetNeedCost (toLv);
		int nowCost = GetNeedCost (level);
		int cost = toCost - nowCost;

		return cost;
	}

	/// <summary>
	/// 指定レベルから現在レベルのコストの合計
	/// </summary>
	/// <param name="_level">指定レベル</param>
	/// <returns></returns>
	int GetNeedCost(int _level)
	{
		// This is the cumulative experience at a level: maxExp times
		// ((level-1)/(masterMaxLevel-1)) squared, rounded to a multiple of 10. With maxExp 10000
		// and master maxLevel 51, level 11 gives 0.2² × 10000 = 400 and level 12 gives 484, which
		// rounds to 480, so NeedExp(12) from level 11 is 80. The master's maxLevel is used, not
		// the card's own maxLevel.
		float perL = (_level -1f) / (mstCardData.maxLevel -1f);
		float mP = Mathf.Pow( perL , 2 );
		float n = mstCardData.maxExp * mP ;
		int result = (int)(Mathf.RoundToInt( n / 10f) * 10f );

		return result;
	}

	/// <summary>
	/// 次のレベルアップに必要な経験値
	/// </summary>
	public int leftExp{
		// This is the gap between the current and the next level thresholds. It does not subtract
		// the exp property, so it is the full cost of the step, not the remainder.
		get { return NeedExp (level + 1); }
	}

	public string comment {
		get {
			switch ( illustType )
			{
			// Unlike bgImageCenterPos, an illustType other than 1 or 2 gives null here.
			case 1 :
				return mstCardData.comment;
			case 2 :
				return mstCardData.evolvedComment;
			default :
				break;
			}
			return null;
		}
	}
}
