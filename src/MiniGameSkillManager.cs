/*
 * Sorts the player's card skills by how they trigger, fires them through the panel controller and
 * tracks the effects they start. Initialize must run first, because it creates every list and
 * stores ctrl. A triggered skill goes to ctrl.SkillStartEffect with AddSkill as the callback, and
 * AddSkill starts each effect and adds it to currentEffectList. Each Update checks the time
 * triggers, lets only one effect per duplication key stay active, and removes disabled effects
 * through FinishSkill. SetBreakData rebuilds the combo, time and effect lists and the duplication
 * table from saved data.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// マネージャー
/// ミニゲームのパネルに直接アクセスせずこちらを仲介することで結合度を下げたかった
/// </summary>
public class MiniGameSkillManager
{
    private MiniGameBasePanelController ctrl;

    //ゲーム開始時のスキル
    private List<old_MstCardSkillData> startSkillList;
    //コンボカウントによる発動スキル
    public List<old_MstCardSkillData> comboSkillList { get; private set; }
    //時間トリガーによる発動スキル
    public List<old_MstCardSkillData> timeSkillList { get; private set; }

    //実行中のスキル効果リスト
    public List<EffectData> currentEffectList { get; private set; }

    //重複不可チェック用のディクショナリ
    public Dictionary<int, bool> checkDuplicationDict { get; private set; }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="ctrl"></param>
    /// <param name="userSkillList"></param>
    public void Initialize(MiniGameBasePanelController ctrl, List<old_MstCardSkillData> userSkillList)
    {
        this.ctrl = ctrl;
        startSkillList = new List<old_MstCardSkillData>();
        comboSkillList = new List<old_MstCardSkillData>();
        timeSkillList = new List<old_MstCardSkillData>();
        currentEffectList = new List<EffectData>();
        checkDuplicationDict = new Dictionary<int, bool>(); 

        // A null skill list is treated as empty, so the lists stay empty instead of the loop
        // throwing.
        if (userSkillList == null)
        {
            userSkillList = new List<old_MstCardSkillData>();
        }

        foreach (var skill in userSkillList)
        {
            skill.Init();
            // Skills with any other activate type are initialised but kept in no list.
            switch (skill.activateType)
            {
            case old_MstCardSkillData.ACTIVATE_TYPE.GAME_START:
                startSkillList.Add(skill);
                break;
            case old_MstCardSkillData.ACTIVATE_TYPE.COMBO_COUNT:
                comboSkillList.Add(skill);
                break;
            case old_MstCardSkillData.ACTIVATE_TYPE.PASS_TIME:
                timeSkillList.Add(skill);
                break;
            }
        }

        // A count of zero takes the reset branch, so every combo skill starts from zero.
        AddSkillComboCount(0);
    }

    /// <summary>
    /// 復帰用のデータ変換
    /// </summary>
    /// <param name="breakData"></param>
    public void SetBreakData(AppData breakData)
    {
        // startSkillList is not part of the saved data and keeps whatever Initialize put there.
        var comboList = (TreeData)breakData["skill_combo_list"];
        var timeList = (TreeData)breakData["skill_time_list"];
        var effectList = (TreeData)breakData["current_effect_list"];
        var checkDict = (TreeData)breakData["check_duplication_dict"];

        comboSkillList = new List<old_MstCardSkillData>();
        timeSkillList = new List<old_MstCardSkillData>();
        currentEffectList = new List<EffectData>();
        checkDuplicationDict = new Dictionary<int, bool>();

        //コンボ発動一覧(ID,CURRENT)
        foreach (KeyValuePair<object, object> data in comboList)
        {
            // Keys are stored as text and parsed back to skill IDs, and a key that is not an
            // integer throws FormatException.
            int skillId = int.Parse(data.Key.ToString());

            // Each stored value goes to the next of the game's own skills with this ID (the list
            // the manager was initialised from) not restored yet, so every entry is its own skill
            // object; a value with no such skill left is dropped.
            foreach (TreeData sri in data.Value as TreeData)
            {
                old_MstCardSkillData skill = ctrl.skillList.Find(s => s.skillId == skillId && !comboSkillList.Contains(s));
                if (skill == null)
                {
                    break;
                }
                skill.Init();
                skill.SetBreakDataCombo((int)sri);
                comboSkillList.Add(skill);
            }
        }
        //ターン経過発動一覧(ID,CURRENT)
        foreach (KeyValuePair<object, object> data in timeList)
        {
            int skillId = int.Parse(data.Key.ToString());

            // These are matched the same way as the combo entries, and each stored value is passed
            // to SetBreakDataTimer.
            foreach (TreeData sri in data.Value as TreeData)
            {
                old_MstCardSkillData skill = ctrl.skillList.Find(s => s.skillId == skillId && !timeSkillList.Contains(s));
                if (skill == null)
                {
                    break;
                }
                skill.Init();
                skill.SetBreakDataTimer((float)sri);
                timeSkillList.Add(skill);
            }
        }
        //実行中のスキル効果
        foreach (KeyValuePair<object, object> data in effectList)
        {
            // Each entry is a map of one effect's saved state, with its flags stored as 1 or 0.
            var mac = (TreeData)data.Value;
            //スキル効果が有効か
            bool isNowEnable = ((int)mac["is_enable"]).Equals(1);
            //スキル効果が現在実行されてるか
            bool isNowActive = ((int)mac["is_now_active"]).Equals(1);
            //スキル効果の実行回数
            int nowExecCount = (int)mac["now_exec_count"];
            //スキル効果の実行終了値
            float execFinishValue = (float)mac["exec_finish_value"];
            //時間認定タイム上限
            float endTimeNow = (float)mac["end_time_now"];
            //スキル効果の終了閾値
            float effectEndTime = (float)mac["effect_end_time"];
            // The effect type is stored as an int and cast back to the enum. The effect is taken
            // from the first of the game's skills with the stored ID whose effect of that type is
            // not restored yet; with no such skill, or a type this skill does not know, it is null
            // and skipped.
            var enumType = (int)mac["effect_type"];
            old_MstCardSkillData skill = ctrl.skillList.Find(s => s.skillId == (int)mac["skill_id"] && !currentEffectList.Contains(s.GetEffectData((old_MstCardSkillData.EFFECT_TYPE)enumType)));
            var effect = skill?.GetEffectData((old_MstCardSkillData.EFFECT_TYPE)enumType);
            if (effect != null)
            {
                effect.SetBreakData(isNowEnable, isNowActive, nowExecCount, execFinishValue, endTimeNow, effectEndTime);
                currentEffectList.Add(effect);
            }
        }

        //重複値はIndexに入らないので展開ロード
        foreach (KeyValuePair<object, object> check in checkDict)
        {
            // Keys and values are parsed from their text forms, and a stored 1 means the key was
            // already claimed.
            int key = int.Parse(check.Key.ToString());
            bool isDuple = int.Parse(check.Value.ToString()).Equals(1);
            checkDuplicationDict.Add(key, isDuple);
        }
    }

    /// <summary>
    /// ゲーム開始時スキルか判定
    /// </summary>
    public void CheckStartSkill()
    {
        foreach (var skill in startSkillList)
        {
            // The skill's effects start only through the AddSkill callback given to ctrl.
            if (skill.IsSkillStart())
            {
                ctrl.SkillStartEffect(skill, AddSkill);
            }
        }
    }

    /// <summary>
    /// update
    /// </summary>
    public void Update()
    {
        foreach (var skill in timeSkillList)
        {
            if (skill.IsPassTimeTriggerSkillStart())
            {
                ctrl.SkillStartEffect(skill, AddSkill);
            }
        }

        //重複フラグを全てリセット
        List<int> keys = new List<int>(checkDuplicationDict.Keys);
        // Every flag is cleared each frame, so duplication is decided afresh from list order.
        foreach (int key in keys)
        {
            checkDuplicationDict[key] = false;
        }

        foreach (var effect in currentEffectList)
        {
            //重複不可能なスキルの場合
            if (effect.isCantDuplication)
            {
                // IsDuplication lets the first effect with a given duplication key through and
                // marks that key. Later effects with the same key this frame are set inactive and
                // do not reach CheckSkillEnd.
                bool isDuplication = IsDuplication(effect);
                if (isDuplication)
                {
                    effect.isNowActive = false;
                    continue;
                }
            }
            effect.isNowActive = true;
            effect.CheckSkillEnd();
        }
        // Any effect whose isEnable is now false is ended and removed at its current index.
        for (int i = 0; i < currentEffectList.Count; ++i)
        {
            if (!currentEffectList[i].isEnable)
            {
                FinishSkill(currentEffectList[i], i);
            }
        }
    }

    /// <summary>
    /// 重辺チェック
    /// </summary>
    /// <param name="effect"></param>
    /// <returns></returns>
    private bool IsDuplication(EffectData effect)
    {
        // Example: two effects share key 7. The first finds 7 absent or false, marks it true and
        // gets false; the second finds true and gets true.
        if (checkDuplicationDict.ContainsKey(effect.checkDuplicateValue))
        {
            var check = checkDuplicationDict[effect.checkDuplicateValue];
            if (!check)
            {
                checkDuplicationDict[effect.checkDuplicateValue] = true;
            }
            return check;
        }
        checkDuplicationDict.Add(effect.checkDuplicateValue, true);
        return false;
    }

    /// <summary>
    /// スキル発動
    /// </summary>
    /// <param name="skill"></param>
    private void AddSkill(old_MstCardSkillData skill)
    {
        skill.SkillStart();
        foreach (var effect in skill.effectList)
        {
            //すでに実行リストに存在するかチェック
            var isSameEffect = currentEffectList.Contains(effect);
            // Game-parameter effects are applied through ctrl, except when the effect cannot stack
            // and is already running.
            if (skill.isGameParamEffect)
            {
                //重複不可のスキルがすでにリストにある場合は実行スキップ
                if ( (!effect.isCantDuplication || !isSameEffect) ) {
                    //スキル効果を実行
                    ExecSkillEffect(effect);
                }
            }
            //リストにある場合は重複でだけでデータ処理
            if (isSameEffect)
            {
                // An effect that is already in the list is passed to its own DuplicateEffect
                // instead of being started and added again.
                effect.DuplicateEffect(effect);
            }
            else
            {
                effect.StartEffect();
                currentEffectList.Add(effect);
            }
        }
    }

    /// <summary>
    /// コンボカウントの加算
    /// </summary>
    /// <param name="addValue"></param>
    public void AddSkillComboCount(int addValue)
    {
        foreach (var skill in comboSkillList)
        {
            // Any count below 1, including 0 and negatives, resets every combo skill instead of
            // adding to it.
            if (addValue < 1)
            {
                skill.ResetComboCount();
            }
            else
            {
                // A positive count can start the skill through ctrl in the same pass.
                skill.AddComboCount(addValue);
                if (skill.IsComboCountTriggerSkillStart())
                {
                    ctrl.SkillStartEffect(skill, AddSkill);
                }
            }
        }
    }

    /// <summary>
    /// 呼び出し
    /// </summary>
    /// <param name="effect"></param>
    private void ExecSkillEffect(EffectData effect)
    {
        // Forwards to ctrl, and AddSkill is its only caller here.
        ctrl.ExecSkillEffect(effect);
    }
    /// <summary>
    /// スキル終了時の処理
    /// </summary>
    /// <param name="effect"></param>
    /// <param name="index"></param>
    private void FinishSkill(EffectData effect, int index)
    {
        // Only game-parameter effects are reported to ctrl.SkillEndEffect. index must be the
        // effect's position in currentEffectList.
        if (effect.isGameParamEffect)
        {
            ctrl.SkillEndEffect(effect);
        }
        currentEffectList.RemoveAt(index);
    }
}
