/*
 * Reads the top section of a reception result, where every key is optional. Missing numbers fall
 * back to 0, the grade to an empty string and flags to false; flags are true only when the server
 * sends exactly 1. Items from get_item_data become ReceptionResultItemInfo entries, and the list
 * is empty rather than null without that key.
 */
using System.Collections.Generic;

public class ReceptionResultTopInfo
{
    public ReceptionResultTopInfo(AppData action)
    {
        // Without rank_up_data both ranks equal the cached current user rank, so before equal to
        // after means no rank-up.
        beforeUserRank = Cache.user.param.rank;
		afterUserRank = Cache.user.param.rank;
		if (action.ContainsKey("rank_up_data"))
        {
            beforeUserRank = (int)action["rank_up_data"]["before_rank"];
            afterUserRank = (int)action["rank_up_data"]["after_rank"];
        }
        
        nowExp = 0;
        if (action.ContainsKey("now_exp"))
        {
            nowExp = (int)action["now_exp"];
        }

        getExp = 0;
        if (action.ContainsKey("get_exp"))
        {
            getExp = (int)action["get_exp"];
        }

        getGameCoin = 0;
        if (action.ContainsKey("get_game_coin"))
        {
            getGameCoin = (int)action["get_game_coin"];
        }

        // grade is the one string field; it stays empty rather than null when absent, so it can be
        // shown without a check.
        grade = string.Empty;
        if (action.ContainsKey("grade"))
        {
            grade = (string)action["grade"];
        }

        score = 0;
        if (action.ContainsKey("score"))
        {
            score = (int)action["score"];
        }

        maxScore = 0;
        if (action.ContainsKey("max_score"))
        {
            maxScore = (int)action["max_score"];
        }

        isNewMaxScore = false;
        if (action.ContainsKey("is_new_max_score"))
        {
            isNewMaxScore = ((int)action["is_new_max_score"]).Equals(1);
        }

        beforeCurrentHp = 0;
        if (action.ContainsKey("before_current_hp"))
        {
            beforeCurrentHp = (int)action["before_current_hp"];
        }

        afterCurrentHp = 0;
        if (action.ContainsKey("after_current_hp"))
        {
            afterCurrentHp = (int)action["after_current_hp"];
        }

        getItemList = new List<ReceptionResultItemInfo>();
        if (action.ContainsKey("get_item_data"))
        {
            var itemDataList = action["get_item_data"];
            // Each element is passed on as AppData, and the server's order is kept in getItemList.
            foreach (object data in itemDataList)
            {
                var itemInfo = new ReceptionResultItemInfo(data as AppData);
                getItemList.Add(itemInfo);
            }
        }

        isFinish = false;
        if (action.ContainsKey("finish_flg"))
        {
            isFinish = ((int)action["finish_flg"]).Equals(1);
        }
    }

    public int beforeUserRank { get; private set; } // 接客前のユーザーランク
    public int afterUserRank { get; private set; } // 接客後のユーザーランク
    public int nowExp { get; private set; } // 現在の経験値
    public int getExp { get; private set; } // 獲得した経験値
    public int getGameCoin { get; private set; } // 獲得したゲームコイン
    public string grade { get; private set; } // スコアランク
    public int score { get; private set; } // スコア
    public int maxScore { get; private set; } // 最大スコア
    public bool isNewMaxScore { get; private set; } // 新記録かどうか
    public int beforeCurrentHp { get; private set; } // 接客前の現在体力
    public int afterCurrentHp { get; private set; } // 接客後の現在体力
    public List<ReceptionResultItemInfo> getItemList { get; private set; } // 獲得したアイテムリスト
    public bool isFinish { get; private set; }
}
