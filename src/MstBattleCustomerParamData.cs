/// <summary>
/// 接客チャレンジ、顧客パラメーターテーブル
/// </summary>
public class MstBattleCustomerParamData : MstBaseData
{
    public MstBattleCustomerParamData(AppData data) { SetData(data); }

    /// <summary>
    /// 顧客パラメーターID
    /// </summary>
    public int customerParamId { get; private set; }

    /// <summary>
    /// 顧客ID
    /// </summary>
    public int customerId { get; private set; }

    /// <summary>
    /// 難易度ID
    /// </summary>
    public DEFINE_APP.RECEPTION.DIFFICULTY difficultyId { get; private set; }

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
    /// 推奨値
    /// </summary>
    public int recommendValue { get; private set; }

    /// <summary>
    /// 目標値
    /// </summary>
    public int targetValue { get; private set; }

    /// <summary>
    /// 評価E
    /// </summary>
    public int scoreGradeE { get; private set; }

    /// <summary>
    /// 評価D
    /// </summary>
    public int scoreGradeD { get; private set; }

    /// <summary>
    /// 評価C
    /// </summary>
    public int scoreGradeC { get; private set; }

    /// <summary>
    /// 評価B
    /// </summary>
    public int scoreGradeB { get; private set; }

    /// <summary>
    /// 評価A
    /// </summary>
    public int scoreGradeA { get; private set; }

    /// <summary>
    /// 評価S
    /// </summary>
    public int scoreGradeS { get; private set; }

    /// <summary>
    /// 評価SS
    /// </summary>
    public int scoreGradeSS { get; private set; }

    /// <summary>
    /// 報酬アイコン名 ,区切り
    /// </summary>
    public string[] rewardIconName { get; private set; }

    public override void SetData(AppData param)
    {
        customerParamId = (int)param["customer_param_id"];
        customerId = (int)param["customer_id"];
        // Ints are cast to the enums unchecked, so unknown ids pass through as undefined enum
        // values.
        difficultyId = (DEFINE_APP.RECEPTION.DIFFICULTY)((int)param["difficulty_id"]);
        attributeId = (DEFINE_APP.COMMON.ATTRIBUTE)((int)param["attribute_id"]);
        minigameId = (int)param["minigame_id"];
        // needStamina is read from the lost_hp column.
        needStamina = (int)param["lost_hp"];
        recommendValue = (int)param["recommend_value"];
        targetValue = (int)param["target_value"];
        // Grade thresholds are copied as stored; no ordering between E and SS is enforced here.
        scoreGradeE = (int)param["score_grade_e"];
        scoreGradeD = (int)param["score_grade_d"];
        scoreGradeC = (int)param["score_grade_c"];
        scoreGradeB = (int)param["score_grade_b"];
        scoreGradeA = (int)param["score_grade_a"];
        scoreGradeS = (int)param["score_grade_s"];
        scoreGradeSS = (int)param["score_grade_ss"];
        // The column is split on commas, as in the special table.
        rewardIconName = ((string)param["reward_icon_name"]).Split(',');
    }
}
