/*
 * Maps one special customer-challenge row to typed fields, including the comments shown during the
 * challenge, a float weight and the list of reward icons. The constructor calls SetData, which
 * assigns every property each time it runs.
 */
using System;

/// <summary>
/// 接客チャレンジ、顧客パラメーターテーブル（特別接客）
/// </summary>
public class MstBattleCustomerParamSpecialData : MstBaseData
{
    public MstBattleCustomerParamSpecialData(AppData data) { SetData(data); }

    /// <summary>
    /// 顧客パラメーターID
    /// </summary>
    public int customerParamId { get; private set; }

    /// <summary>
    /// 顧客ID
    /// </summary>
    public int customerId { get; private set; }

    /// <summary>
    /// 属性ID
    /// </summary>
    public DEFINE_APP.COMMON.ATTRIBUTE attributeId { get; private set; }

    /// <summary>
    /// ミニゲームID
    /// </summary>
    public int minigameId { get; private set; }

    /// <summary>
    /// HP消費
    /// </summary>
    public int needStamina { get; private set; }

    /// <summary>
    /// 顧客HP
    /// </summary>
    public int customerHp { get; private set; }

    /// <summary>
    /// 顧客レベル
    /// </summary>
    public int customerLevel { get; private set; }

    /// <summary>
    /// 推奨値
    /// </summary>
    public int recommendValue { get; private set; }

    /// <summary>
    /// 目標値
    /// </summary>
    public int targetValue { get; private set; }

    /// <summary>
    /// 接客前コメント（顧客吹き出し）
    /// </summary>
    public string commentTop { get; private set; }

    /// <summary>
    /// 接客ラウンド成功時コメント
    /// </summary>
    public string commentSuccess { get; private set; }

    /// <summary>
    /// 接客ラウンド継続コメント
    /// </summary>
    public string commentContinue { get; private set; }

    /// <summary>
    /// 出現率
    /// </summary>
    public float weight { get; private set; }

    /// <summary>
    /// 報酬アイコン名 ,区切り
    /// </summary>
    public string[] rewardIconName { get; private set; }

    public override void SetData(AppData param)
    {
        customerParamId = (int)param["customer_param_id"];
        customerId = (int)param["customer_id"];
        attributeId = (DEFINE_APP.COMMON.ATTRIBUTE)((int)param["attribute_id"]);
        minigameId = (int)param["minigame_id"];
        needStamina = (int)param["lost_hp"];
        customerHp = (int)param["customer_hp"];
        // customerLevel is read from the difficulty_id column and kept as a plain int, not as the
        // difficulty enum.
        customerLevel = (int)param["difficulty_id"];
        recommendValue = (int)param["recommend_value"];
        targetValue = (int)param["target_value"];
        commentTop = (string)param["comment_top"];
        commentSuccess = (string)param["comment_success"];
        commentContinue = (string)param["comment_continue"];
        weight = (float)param["weight"];
        // The property is set to null first, so a row whose reward_icon_name is null or empty
        // leaves it null rather than an array, and callers must check for null.
        rewardIconName = null;
        string strReward = (string)param["reward_icon_name"];
        if (!string.IsNullOrEmpty(strReward))
        {
            // Example: "icon_a,icon_b" gives two names; no trimming is done, so "a, b" keeps a
            // leading space on "b".
            rewardIconName = strReward.Split(','); 
        }
    }
}
