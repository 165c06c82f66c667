/*
 * Holds one card skill row: its identity and text, the activation and finish settings, the effect,
 * and the target, all read from AppData.
 */
using UnityEngine;
using System.Collections.Generic;

public class MstCardSkillData : MstBaseData
{
	/// <summary>
	/// Public list that this class never fills; any contents are set by other code.
	/// </summary>
	public List<int> effectBattleIndexList;

	public MstCardSkillData(AppData data)
	{
		SetData(data);		
	}

	public int skillId{get; private set;}
	public int skillType{get; private set;}
	public string skillName{get; private set;}
	public string skillDescription{get; private set;}
	public int activeType{get; private set;}
	public int activeValue{get; private set;}
	public int activeRatio{get; private set;}
	public int finishType{get; private set;}
	public int finishValue{get; private set;}
	public int effectType{get; private set;}
	public float effectValue{get; private set;}

	public int skillTarget{get; private set;}

	/** スキル効果の種類 */
	public enum EFFECT_TYPE {
		STATUS_UP = 1, // バトルステータスアップ
		SKILL_TRIGGER_PERCENT_UP = 2, // スキル発動率アップ
		EXTEND_TIME = 3, // 時間延長
		GIVE_ITEM = 4, // アイテム付与
		ROOM_ORDER_SALES_UP = 5, // オーダー販売数アップ
		ROOM_JOB_OBJECT_DROP_UP = 6, // オブジェクト販売数アップ
		ROOM_JOBOBJ_REWARD_RATIO_UP = 7, // オーダー売上アップ
		ROOM_JOBOBJ_REWARD_COUNT_UP = 8, // オブジェクト売上アップ
	}

	override public void SetData(AppData skillParam)
	{	
		this.skillId = (int)skillParam["skill_id"];
		this.skillType = (int)skillParam["skill_type"];
		this.skillName = (string)skillParam["name"];
		this.skillDescription = (string)skillParam["description"];
		this.activeType = (int)skillParam["active_type"];
		this.activeValue = (int)skillParam["active_value"];
		this.activeRatio = (int)skillParam["active_ratio"];
		this.finishType = (int)skillParam["finish_type"];
		this.finishValue = (int)skillParam["finish_value"];
		this.effectType = (int)skillParam["effect_type"];
		// effectValue is the only fractional column; every other numeric column is read as int.
		this.effectValue = (float)skillParam["effect_value"];
		this.skillTarget = (int)skillParam["skill_target"];
	}
}
