/*
 * Static helpers that save, restore, clear and check a minigame's temporary save data in
 * Cache.kvsBreak, keyed by the panel ID the game reports through IMiniGameStorage. DataSave takes
 * the game's own AppData, has SetBreakData add the current skill manager's state, and stores the
 * result. DataLoad hands the stored data back to the game.
 */
using static DEFINE_APP;
using Lanbeno;

using System.Collections.Generic;

/// <summary>
/// ミニゲーム中に使用するデータの挙動を記したクラス
/// </summary>
public class MiniGameStorage
{
    /// <summary>ミニゲーム中のデータを表すインターフェイス</summary>
    public interface IMiniGameStorage
    {
        /// <summary>ミニゲームのメインパネルIDを取得する</summary>
        /// <returns>メインパネルID</returns>
        PANEL_ID GetMainPanelId();

        /// <summary>ミニゲーム中のデータを取得する</summary>
        /// <returns>ミニゲーム中のデータ(仮保存データ)</returns>
        AppData GetSaveData();

        /// <summary>ミニゲーム中のデータの復元を行う</summary>
        /// <param name="loadData">復元データ(仮保存データ)</param>
        /// <returns>データが復元されたらtrue</returns>
        bool SetTemporaryData(AppData loadData);
    }
    
    /// <summary>ミニゲーム中のデータの仮保存を行う</summary>
    /// <param name="data">ミニゲーム中のデータ</param>
    public static void DataSave(IMiniGameStorage data)
    {
        // The game's data is extended with skill-manager state before it is stored under the same
        // panel ID that DataLoad and DataReset use.
        AppData saveData = SetBreakData(data.GetSaveData());
        Cache.kvsBreak.SetMiniGameTemporarySaveData(data.GetMainPanelId(), saveData);
    }

    /// <summary>仮保存したミニゲーム中のデータを復元する</summary>
    /// <param name="data">ミニゲーム中のデータ</param>
    public static void DataLoad(IMiniGameStorage data)
    {
        // Whatever is stored for this panel is passed straight to SetTemporaryData, and its
        // true/false result is not checked here.
        data.SetTemporaryData(Cache.kvsBreak.GetMiniGameTemporarySaveData(data.GetMainPanelId()));
    }

    /// <summary>仮保存データをリセットする</summary>
    /// <param name="data">リセットするデータ</param>
    public static void DataReset(IMiniGameStorage data)
    {
        Cache.kvsBreak.ClearTemporarySaveData(data.GetMainPanelId());
    }

    /// <summary>仮保存データをリセットする</summary>
    /// <param name="panelId">対象のミニゲームパネルID</param>
    public static void DataReset(PANEL_ID panelId)
    {
        // Lets a caller clear the data by panel ID without an IMiniGameStorage instance.
        Cache.kvsBreak.ClearTemporarySaveData(panelId);
    }

    /// <summary>仮保存データが存在するかを確認する</summary>
    /// <param name="data">確認を行う対象のデータ</param>
    /// <returns>true:仮保存データが存在 / false:存在しない</returns>
    public static bool IsExistTemporarySaveData(IMiniGameStorage data)
    {
        return Cache.kvsBreak.IsMiniGameTemporarySaveData(data.GetMainPanelId());
    }

    /// <summary>破壊的に使用した仮保存データを復元する</summary>
    /// <param name="data">仮保存データ</param>
    /// <returns>破壊されたデータが復元されたデータ</returns>
    private static AppData SetBreakData(AppData data)
    {
        // Requires the current panel controller to be a MiniGameBasePanelController; otherwise the
        // cast gives null and reading skillMgr throws.
        MiniGameBasePanelController controller = AppMgrs.page.currentPanelCtrl as MiniGameBasePanelController;

        //使い捨てだったスキルの処理
        Dictionary<int, List<object>> mixIdComboCounts = new Dictionary<int, List<object>>();
        // Combo skills are grouped by skill ID, keeping each entry's comboCount in list order. For
        // example, entries (5, 3), (7, 2), (5, 10) give "5": [3, 10] and "7": [2].
        TreeData comboSkills = TreeData.Map;
        foreach (old_MstCardSkillData skillData in controller.skillMgr.comboSkillList)
        {
            if (!mixIdComboCounts.ContainsKey(skillData.skillId))
            {
                mixIdComboCounts.Add(skillData.skillId, new List<object>());
            }

            mixIdComboCounts[skillData.skillId].Add(skillData.comboCount);
        }

        foreach (KeyValuePair<int, List<object>> pair in mixIdComboCounts)
        {
            // Skill IDs are written as string keys of the tree.
            comboSkills[pair.Key.ToString()] = AppDataUtil.GetAppData(pair.Value);
        }

        //経過時間で発動するスキルの処理
        Dictionary<int, List<object>> mixIdStartTimes = new Dictionary<int, List<object>>();
        TreeData timeSkills = TreeData.Map;
        // Time skills are grouped the same way, keeping each entry's startTimeNow.
        foreach (old_MstCardSkillData skillData in controller.skillMgr.timeSkillList)
        {
            if (!mixIdStartTimes.ContainsKey(skillData.skillId))
            {
                mixIdStartTimes.Add(skillData.skillId, new List<object>());
            }

            mixIdStartTimes[skillData.skillId].Add(skillData.startTimeNow);
        }

        foreach (KeyValuePair<int, List<object>> pair in mixIdStartTimes)
        {
            timeSkills[pair.Key.ToString()] = AppDataUtil.GetAppData(pair.Value);
        }

        //発動中スキルの処理
        TreeData currentSkills = TreeData.Map;
        foreach(EffectData effectData in controller.skillMgr.currentEffectList)
        {
            // Each active effect becomes its own map, with bools stored as 1 or 0 and the effect
            // type as its int value.
            TreeData effectSkills = TreeData.Map;
            effectSkills["skill_id"] = effectData.mstSkillData.skillId;
            effectSkills["is_enable"] = effectData.isEnable ? 1 : 0;
            effectSkills["is_now_active"] = effectData.isNowActive ? 1 : 0;
            effectSkills["now_exec_count"] = effectData.nowExecCount;
            effectSkills["exec_finish_value"] = effectData.execFinishValue;
            effectSkills["end_time_now"] = effectData.endTimeNow;
            effectSkills["effect_end_time"] = effectData.effectEndtime;
            effectSkills["effect_type"] = (int)effectData.effectType;
            // Effects are keyed by their place in the list, so several effects of one skill are all
            // kept, in order; the skill ID is stored inside each.
            currentSkills[currentSkills.Count.ToString()] = effectSkills;
        }

        //重複してスキルを抽選していた場合の処理
        TreeData checkDuplicationDict = TreeData.Map;
        foreach(KeyValuePair<int, bool> pair in controller.skillMgr.checkDuplicationDict)
        {
            // Each flag is stored as 1 or 0 under its ID written as a string.
            checkDuplicationDict[pair.Key.ToString()] = pair.Value ? 1 : 0;
        }

        // The four trees go into the saved data under the keys MiniGameSkillManager.SetBreakData
        // reads.
        data["skill_combo_list"] = comboSkills;
        data["skill_time_list"] = timeSkills;
        data["current_effect_list"] = currentSkills;
        data["check_duplication_dict"] = checkDuplicationDict;
        return data;
    }
}
