/*
 * Holds one card skill master row and the runtime state used while a game is played. SetData only
 * stores the raw columns. Init, called at game start, converts the activation type, expands the
 * effect_type code into a list of EffectData entries, applies the finish rules to each entry, and
 * resets the timer. Effect lookups and trigger checks read that list and state, so Init must run
 * before them. During play, the time and combo triggers accumulate progress; once the threshold is
 * met, they reset it and roll the activation chance.
 */
using System;
using System.Collections.Generic;
using static DEFINE_APP;

// マスター：カードスキル
public class old_MstCardSkillData : MstBaseData
{
	// 発動条件種別
	public enum ACTIVATE_TYPE
	{
		NONE		= 0,	// 発動なし
		GAME_START	= 1,	// ゲーム開始時
		COMBO_COUNT	= 2,	// コンボ回数
		PASS_TIME	= 3,	// 時間経過
	}

	// 効果種別
	public enum EFFECT_TYPE
	{
		NONE				= 0,	// 種別なし
		STATUS_UP_SMILE		= 1,	// はしゃぎ他4値上昇
		STATUS_UP_COOL		= 2,	// しあわせ他4値上昇
		STATUS_UP_PASSION	= 3,	// にこにこ他4値上昇

		SCORE_UP_RATIO		= 4,	// スコアアップ

		EXTEND_TIME			= 5,	// ゲーム時間延長
	}

	// 終了条件種別
	public enum FINISH_TYPE
	{
		NONE		= 0,	// なし
		EXEC_COUNT	= 1,	// 指定回数行動したら？
		SECONDS		= 2,	// 経過したら？
	}

	// ステータスアップ効果の値リスト
	private string effectBattleIndex;
	public List<int> effectBattleIndexList;

	// カード効果システムRev2
	public const int EFFECT_ALL_STATUS_UP		= 10;	// 攻撃スキル：対象全体 全てのステータス増加
	/// <summary>
	/// Like EFFECT_ALL_STATUS_UP, each of these constants is a raw effect_type column value.
	/// SetEffectType expands it into one or more EFFECT_TYPE entries, whose own values (1 to 5) are
	/// a separate numbering.
	/// </summary>
	public const int EFFECT_SMILE_STATUS_UP		= 11;	// 攻撃スキル：対象全体 スマイルのステータス増加
	public const int EFFECT_COOL_STATUS_UP		= 12;	// 攻撃スキル：対象全体 クールのステータス増加
	public const int EFFECT_PASSION_STATUS_UP	= 13;	// 攻撃スキル：対象全体 パッションのステータス増加
	public const int EFFECT_SMILE_AND_PASSION_UP= 14;	// 攻撃スキル：対象全体 スマイルとパッションのステータス増加
	public const int EFFECT_COOL_AND_PASSION_UP	= 15;	// 攻撃スキル：対象全体 クールとパッションのステータス増加
	public const int EFFECT_SMILE_AND_COOL_UP	= 16;	// 攻撃スキル：対象全体 スマイルとクールのステータス増加
	public const int EFFECT_SCORE_UP_RATIO		= 32;	// スコアスキル：対象全体 スコアアップ
	public const int EFFECT_EXTEND_TIME			= 41;	// ゲーム進行タイム：タイマーアップ

	// ゲームパラメーター関連のスキルか（true:する=１度だけでなくずっと持続する）
	public bool isGameParamEffect;

	public old_MstCardSkillData( AppData data ) { SetData(data); }

	public int skillId { get; private set; }												// スキルID
	public int skillType { get; private set; }												// スキル種別
	public string skillName { get; private set; }											// スキル名
	public string skillDescription { get; private set; }									// スキル
	public int activeType { get; private set; }												// 発動条件種別
	public int activeValue { get; private set; }                                            // 発動条件値
	public int activeRatio { get; private set; }												// 発動率
	public int finishType { get; private set; }												// 終了条件種別
	public int finishValue { get; private set; }												// 終了条件値
	public int effectType { get; private set; }												// 効果種別
	public float effectValue { get; private set; }											// 効果値
	public int skillTarget { get; private set; }											// スキル効果対象

	/// <summary>
	/// This is filled only by Init from activeType. Enum.ToObject accepts any integer, so an
	/// undefined value matches none of the trigger cases.
	/// </summary>
	public old_MstCardSkillData.ACTIVATE_TYPE activateType { get; private set; }			// 発動条件種別

	public float activateValue { get; private set; }										// 発動条件値
	public int activateRatio { get; private set; }											// 発動率

	public List<EffectData> effectList { get; private set; }								// 効果データリスト

	// 主たる効果を取得する
	public EffectData mainEffect
	{
		get
		{
			// Returns the first expanded effect, such as the smile entry for code 10, or null when
			// the effect code expanded to nothing.
			if( effectList.Count.Equals(0) ){ return null; }
			return effectList[ 0 ];
		}
	}

	public override void SetData( AppData skillParam )
	{
		skillId				= (int)skillParam[ "skill_id"];		
		skillType			= (int)skillParam[ "skill_type" ];
		skillName			= (string)skillParam[ "name" ];
		skillDescription	= (string)skillParam[ "description" ];
		activeType			= (int)skillParam[ "active_type" ];
		activeValue			= (int)skillParam[ "active_value" ];
		activeRatio			= (int)skillParam[ "active_ratio" ];
		finishType			= (int)skillParam[ "finish_type" ];
		finishValue			= (int)skillParam[ "finish_value" ];
		effectType			= (int)skillParam[ "effect_type" ];
		effectValue			= (float)skillParam[ "effect_value" ];
		skillTarget			= (int)skillParam[ "skill_target" ];
		effectBattleIndex	= (string)skillParam[ "effect_index" ];
	}

	// ゲーム開始時に呼ぶ
	public void Init()
	{
		// activateValue becomes a float copy so that it can be compared with the accumulated
		// seconds.
		activateType	= (ACTIVATE_TYPE)Enum.ToObject( typeof( ACTIVATE_TYPE ), this.activeType );
		activateValue	= this.activeValue;
		activateRatio	= this.activeRatio;

		// SetEffectType must run before SetFinishType, because SetFinishType walks the list that
		// SetEffectType builds.
		SetEffectType	( this.effectType,	this.effectValue );
		SetFinishType	( this.finishType,	this.finishValue );

		// Only the timer is reset; comboCount keeps its value until SkillStart or ResetComboCount
		// runs.
		startTimeNow	= 0;
	}

	// 指定した効果データを取得する
	public EffectData GetEffectData( old_MstCardSkillData.EFFECT_TYPE effectType )
	{
		// Returns the first entry of the given type, or null when there is none.
		foreach( EffectData data in effectList )
		{
			if( data.effectType.Equals( effectType ) ){ return data; }
		}
		return null;
	}

	public float startTimeNow { get; private set; }	// ゲーム開始からの時間
	public int comboCount { get; private set; }		// コンボ数

	public void SetBreakDataCombo( int in_comboCount )
	{
		// Replaces the counter instead of adding to it, unlike AddComboCount.
		comboCount = in_comboCount;
	}

	public void SetBreakDataTimer( float in_startTimeNow )
	{
		startTimeNow = in_startTimeNow;
	}

	// 渡された効果値種別により効果データを設定する
	private void SetEffectType( int effectType, float effectValue )
	{
		// A fresh list is made on every call. An effect_type code not listed below leaves the list
		// empty, so the skill then has no effects.
		effectList = new List<EffectData>();

		switch( effectType )
		{
			case old_MstCardSkillData.EFFECT_ALL_STATUS_UP:			// 全ステータスアップ
			{
				// 効果を追加
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_SMILE,	effectValue );
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_COOL,		effectValue );
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_PASSION,	effectValue );

				break;
			}
			case old_MstCardSkillData.EFFECT_SMILE_STATUS_UP:			// スマイルアップ
			{
				// 効果を追加
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_SMILE, effectValue );
				break;
			}
			case old_MstCardSkillData.EFFECT_COOL_STATUS_UP:			// クールアップ
			{
				// 効果を追加
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_COOL, effectValue );
				break;
			}
			case old_MstCardSkillData.EFFECT_PASSION_STATUS_UP:		// パッションアップ
			{
				// 効果を追加
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_PASSION, effectValue );
				break;
			}
			case old_MstCardSkillData.EFFECT_SMILE_AND_PASSION_UP:	// スマイルとパッションアップ
			{
				// 効果を追加
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_SMILE, effectValue );
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_PASSION, effectValue );
				break;
			}
			case old_MstCardSkillData.EFFECT_COOL_AND_PASSION_UP:		// クールとパッションアップ
			{
				// 効果を追加
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_COOL, effectValue );
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_PASSION, effectValue );
				break;
			}
			case old_MstCardSkillData.EFFECT_SMILE_AND_COOL_UP:		// スマイルとクールアップ
			{
				// 効果を追加
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_SMILE, effectValue );
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_COOL, effectValue );
				break;
			}

			case old_MstCardSkillData.EFFECT_SCORE_UP_RATIO:			// スコアアップ
			{
				// 効果を追加
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.SCORE_UP_RATIO, effectValue );
				break;
			}

			case old_MstCardSkillData.EFFECT_EXTEND_TIME:				// 時間延長
			{
				AddEffectData( old_MstCardSkillData.EFFECT_TYPE.EXTEND_TIME, effectValue );
				break;
			}
		}
	}

	// 渡された終了条件値により終了条件を設定する
	private void SetFinishType( int finishType, int finishValue )
	{
		for( int i = 0; i < effectList.Count; i++ )
		{
			EffectData effectData = effectList[ i ];

			// 一度だけ発動するなら終了条件なし
			if( finishValue.Equals( 0 ) )
			{
				effectData.finishType = old_MstCardSkillData.FINISH_TYPE.NONE;
			}
			else
			{
				effectData.finishType			= (old_MstCardSkillData.FINISH_TYPE)finishType;
				effectData.finishValue			= finishValue;
				effectData.isCantDuplication	= false;

				// ステータスアップ系の効果か
				bool isStatusUpEffect			= false;
				switch( effectData.effectType)
				{
				case old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_SMILE :
				case old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_COOL :
				case old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_PASSION :
					isStatusUpEffect = true;
					break;
				}

				// ステータスアップ系、かつ、回数指定の場合は無制限に変更する
				if (isStatusUpEffect && effectData.finishType.Equals(FINISH_TYPE.EXEC_COUNT))
				{
					effectData.finishType = old_MstCardSkillData.FINISH_TYPE.NONE;
				}
			}

			effectData.SetDuplicateValue();

			effectList[ i ] = effectData;
		}
	}

	// 効果データを追加する
	private void AddEffectData( old_MstCardSkillData.EFFECT_TYPE type, float value )
	{
		EffectData data					= new EffectData( this );
		data.effectType					= type;
		data.effectValue				= value;
		data.isCantDuplication			= false;

		switch( type )
		{
			case old_MstCardSkillData.EFFECT_TYPE.SCORE_UP_RATIO:			// スコアアップの場合
			{
				data.isScoreUpEffect	= true;
				break;
			}
			case old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_SMILE:			// スマイルアップの場合
			case old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_COOL:			// クールアップの場合
			case old_MstCardSkillData.EFFECT_TYPE.STATUS_UP_PASSION:		// パッションアップの場合
			case old_MstCardSkillData.EFFECT_TYPE.EXTEND_TIME:				// 時間延長の場合
			{
				data.isGameParamEffect	= true;
				// The skill-level flag is set when any status-up or time-extension effect is
				// added. A code 10 skill sets it three times, and a code 32 skill leaves it false.
				isGameParamEffect		= true;
				break;
			}
		}

		effectList.Add( data );
	}

	// 時間経過発動で、発動条件の時間が経過し、スキルが発動したならtrue
	public bool IsPassTimeTriggerSkillStart()
	{
		ACTIVATE_TYPE type = this.activateType;
		// Skills of any other activation type return false and do not advance the timer.
		switch( type )
		{
			case ACTIVATE_TYPE.PASS_TIME:
			{
				// 時刻を加算
				startTimeNow += UnityEngine.Time.deltaTime;
				
				// 条件時刻を超えたかを判定
				if( startTimeNow >= activateValue )
				{
					// リセット
					startTimeNow = 0f;

					// スキルが発動したかを判定して返却
					return IsSkillStart();
				}
				break;
			}
		}

		return false;
	}

	public void SkillStart()
	{
		startTimeNow = 0f;
		// Both counters are reset, so the next activation starts from zero progress.
		comboCount = 0;
	}

	// スキルが発動したかを判定して返却
	public bool IsSkillStart()
	{
		//発動判定
		int activateRand = UnityEngine.Random.Range( 0, 10000 );
		
		// 発動率に引っかかるなら発動
		if( activateRand <= activateRatio ) { return true; }

		return false;
	}

	// コンボ回数発動で、発動条件のコンボ数をクリアしたらtrue
	public bool IsComboCountTriggerSkillStart()
	{
		// 条件コンボ数を超えたかを判定
		if( comboCount >= activateValue )
		{
			// リセット
			ResetComboCount();

			// スキルが発動したかを判定して返却
			return IsSkillStart();
		}
		return false;
	}

	// コンボ数をプラス
	public void AddComboCount( int addValue )
	{
		comboCount += addValue;
	}

	// コンボ数をリセット
	public void ResetComboCount()
	{
		comboCount = 0;
	}

	// 色補正値
	public float effectValueRed	  { get { return GetAttributeEffectValue( COMMON.ATTRIBUTE.SWEET	); } }
	public float effectValueBlue  { get { return GetAttributeEffectValue( COMMON.ATTRIBUTE.BITTER	); } }
	public float effectValueYellow{ get { return GetAttributeEffectValue( COMMON.ATTRIBUTE.FRESH	); } }

	// 攻撃力値を返却する
	private float GetAttributeEffectValue( COMMON.ATTRIBUTE attribute )
	{
		// Returns the value of the first status-up effect that matches the attribute (SWEET with
		// smile, BITTER with cool, FRESH with passion), or 0 if none matches. For code 14 with
		// value 1.2, red and yellow give 1.2 and blue gives 0.
		foreach( EffectData data in effectList )
		{
			// 攻撃色がスマイル
			if( data.effectType.Equals( EFFECT_TYPE.STATUS_UP_SMILE ) && attribute.Equals( COMMON.ATTRIBUTE.SWEET ) )
			{
				return data.effectValue;
			}

			// 攻撃色がクール
			if( data.effectType.Equals( EFFECT_TYPE.STATUS_UP_COOL ) && attribute.Equals( COMMON.ATTRIBUTE.BITTER ) )
			{
				return data.effectValue;
			}

			// 攻撃色がパッション
			if( data.effectType.Equals( EFFECT_TYPE.STATUS_UP_PASSION ) && attribute.Equals( COMMON.ATTRIBUTE.FRESH ) )
			{
				return data.effectValue;
			}
		}

		return 0f;
	}

	// 指定属性の補正値を取得する
	public float GetEffectValue( COMMON.ATTRIBUTE attr )
	{
		return GetAttributeEffectValue( attr );
	}

	//テスト　スキル発動対象範囲指定
	private void SetEffectBattleIndexList()
	{
		effectBattleIndexList = new List<int>();

		if( effectBattleIndex.Length.Equals(0) ){ return; }

		if( IsSkillEffectOnlyMyself() ){ return; }

	}

	//対象がデッキ全体か調べる
	public bool IsSkillEffectDeck()
	{
		return IsExistInEffectBattleIndex( 99.ToString() );
	}

	//対象が自身のみか調べる
	public bool IsSkillEffectOnlyMyself()
	{
		return IsExistInEffectBattleIndex( 0.ToString() );
	}

	//effectBattleIndexに文字列が存在するかを返す
	public bool IsExistInEffectBattleIndex( string str )
	{
		if( effectBattleIndex.Length.Equals(0) ){ return false; }

		if( str.Length.Equals(0) ){ return false; }

		// Tokens must match exactly, so with effect_index "0,99" both the deck and self checks are
		// true, while a token "10" does not satisfy a search for "0".
		string[] tokens = effectBattleIndex.Split( ',' );
		return ( Array.IndexOf< string >( tokens, str ) >= 0);
	}

	//共通スキルカードか？
	public bool IsCommonSkill()
	{
		return skillType.Equals( 1 );
	}

	//このスキルはコンテストで使用可能か調べる（スキル種別が1か2の場合はtrueを返す）
	public bool IsSkillEnableCompetition()
	{
		return ( IsCommonSkill() || (skillType.Equals(2)) );
	}

	//このスキルはトレーニングで使用可能か調べる（スキル種別が1か3の場合はtrueを返す）
	public bool IsSkillEnableTraining()
	{
		return ( IsCommonSkill() || (skillType.Equals(3)) );
	}
}
