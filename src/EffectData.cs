/*
 * Holds one skill effect's live state: its master values, a use count and a timer. StartEffect
 * begins it, DuplicateEffect counts a repeat and restarts the timer, CheckSkillEnd clears isEnable
 * once the finish condition is met, and SetBreakData restores all of this from saved break data.
 */
using UnityEngine;

/// <summary>
/// スキル効果ひとつ分の実行状態。old_MstCardSkillData.Init が作り、MiniGameSkillManager が実行リストで管理する。
/// 終了条件: SECONDS は経過秒数、EXEC_COUNT は発動回数、NONE は終了しない。
/// </summary>
public class EffectData
{
	public old_MstCardSkillData mstSkillData { get; private set; }

	public old_MstCardSkillData.EFFECT_TYPE effectType;
	public float effectValue;
	public bool isCantDuplication;
	public bool isScoreUpEffect;
	public bool isGameParamEffect;
	public old_MstCardSkillData.FINISH_TYPE finishType;
	public int finishValue;

	// 重複不可チェック用の値（効果種別と終了条件が同じなら同じ値）
	public int checkDuplicateValue { get; private set; }

	public bool isEnable { get; private set; }
	public bool isNowActive;
	public int nowExecCount { get; private set; }
	public float execFinishValue { get; private set; }
	public float endTimeNow { get; private set; }
	public float effectEndtime { get; private set; }

	public EffectData(old_MstCardSkillData mstSkillData)
	{
		this.mstSkillData = mstSkillData;
	}

	public void SetDuplicateValue()
	{
		// Effect type 3 with finish type 1 gives 31; pairs stay distinct while the finish type is
		// below 10.
		checkDuplicateValue = (int)effectType * 10 + (int)finishType;
	}

	// 発動：実行リストに入る時に呼ぶ
	public void StartEffect()
	{
		isEnable = true;
		isNowActive = true;
		nowExecCount = 1;
		execFinishValue = finishValue;
		endTimeNow = 0f;
		// For SECONDS this is the time limit in seconds.
		effectEndtime = finishValue;
	}

	// 実行中の効果がもう一度発動した：回数を数え、経過時間は最初から
	public void DuplicateEffect(EffectData effect)
	{
		nowExecCount++;
		endTimeNow = 0f;
		// The limit becomes the new effect's finishValue, while execFinishValue keeps the value
		// set at start.
		effectEndtime = effect.finishValue;
		isEnable = true;
	}

	// 毎フレーム：終了条件を満たしたら無効にする
	public void CheckSkillEnd()
	{
		switch (finishType)
		{
			case old_MstCardSkillData.FINISH_TYPE.SECONDS:
				endTimeNow += Time.deltaTime;
				if (endTimeNow >= effectEndtime) isEnable = false;
				break;
			case old_MstCardSkillData.FINISH_TYPE.EXEC_COUNT:
				// With execFinishValue 3, the start counts 1 and two repeats make 3, so the next
				// check ends the effect.
				if (nowExecCount >= execFinishValue) isEnable = false;
				break;
		}
	}

	public void SetBreakData(bool isEnable, bool isNowActive, int nowExecCount, float execFinishValue, float endTimeNow, float effectEndTime)
	{
		this.isEnable = isEnable;
		this.isNowActive = isNowActive;
		this.nowExecCount = nowExecCount;
		this.execFinishValue = execFinishValue;
		this.endTimeNow = endTimeNow;
		this.effectEndtime = effectEndTime;
	}
}
