/*
 * Master data for the order memory game, filled from one AppData record by SetData, which the
 * constructor calls. Scalar values are cast directly from their keys. stageGroup and
 * selectCocktailIds are parsed from comma-separated strings into int arrays.
 */
using System;
using MiniJSON;

/// <summary>
/// オーダーメモリゲームのマスターデータ
/// </summary>
public class MstOrderMemoryData : MstBaseData
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="data">AppData</param>
    public MstOrderMemoryData(AppData data)
    {
        // Every property is set here at construction; no defaults exist apart from what the record
        // provides.
        SetData(data);
    }
    
    /// <summary>
    /// バランスマスターのID
    /// </summary>
	public int balanceId { get; private set; }

    /// <summary>
    /// ステージ数
    /// </summary>
	public int stageCount { get; private set; }

	/// <summary>
	/// 最小接客リミット
	/// </summary>
	public int minCustomer { get; private set; }

	/// <summary>
	/// 最大接客リミット
	/// </summary>
	public int maxCustomer { get; private set; }
    
    /// <summary>
    /// メモリー表示時間（SEC）
    /// </summary>
	public float memoryTime { get; private set; }

    /// <summary>
    /// 回答表示時間（SEC）
    /// </summary>
	public int answerTime { get; private set; }

    /// <summary>
    /// 全体の制限時間（SEC）
    /// </summary>
	public int totalTimeLimit { get; private set; }

    /// <summary>
    /// ステージグループの配列
    /// </summary>
	public int[] stageGroup { get; private set; }

    /// <summary>
    /// 基礎務省ポイント
    /// </summary>
	public float basePoint { get; private set; }

    /// <summary>
    /// コンボごとの加算務省ポイント
    /// </summary>
	public float comboAddPoint { get; private set; }

    /// <summary>
    /// ゲームに使用するカクテルのリスト
    /// </summary>
	public int[] selectCocktailIds { get; private set; }

    /// <summary>
    /// ターン数に貢献する務省ポイント
    /// </summary>
	public int turnBonusPoint { get; private set; }		// totalTurn(ステージ数) * x

    /// <summary>
    /// ボーナスステージのステージ数
    /// </summary>
	public int bonusStageCount { get; private set; }

    /// <summary>
    /// ボーナスステージのメモリー表示時間
    /// </summary>
	public int bonusStageMemoryTime { get; private set; }

    /// <summary>
    /// ボーナスステージの回答表示時間
    /// </summary>
	public int bonusStageAnswerTime { get; private set; }

    /// <summary>
    /// ボーナスステージの項目倍算ポイント
    /// </summary>
	public float bonusStageAddPoint { get; private set; }

    /// <summary>
    /// タイムボーナスの基礎ポイント
    /// </summary>
	public int timeBonusBasePoint { get; private set; }

    /// <summary>
    /// データのセット
    /// </summary>
    /// <param name="array">AppData</param>
	public override void SetData (AppData array)
	{
        //データをセットする
        balanceId                   = (int)array["balance_id"];
        stageCount                  = (int)array["stage_count"];
        minCustomer                 = (int)array["min_customer"];
        maxCustomer                 = (int)array["max_customer"];
        // memoryTime is read as a float, while answerTime and both bonus-stage times are read as
        // ints.
        memoryTime                  = (float)array["memory_time"];
        answerTime                  = (int)array["answer_time"];
        basePoint                   = (float)array["base_point"];
        comboAddPoint               = (float)array["combo_add_point"];
        turnBonusPoint              = (int)array["turn_bonus_point"];
        bonusStageCount             = (int)array["bonus_stage_count"];
        bonusStageMemoryTime        = (int)array["bonus_stage_memory_time"];
        bonusStageAnswerTime        = (int)array["bonus_stage_answer_time"];
        bonusStageAddPoint          = (float)array["bonus_stage_add_point"];
        timeBonusBasePoint          = (int)array["time_bonus_base_point"];

        // Read from the key stage_group_count. For example, "3,4,5" becomes [3,4,5], and spaces
        // around a number are accepted by int.Parse.
        string strStageGroup        = (string)array["stage_group_count"];
        string[] arrStageGroup      = strStageGroup.Split(new char[] { ',' });
        // The array has one slot per comma-separated piece, in the same order.
        stageGroup                  = new int[arrStageGroup.Length];
        for (int i = 0; i < arrStageGroup.Length; ++i)
        {
            // int.Parse throws FormatException on any non-numeric piece, including the empty piece
            // from "1,,2" or an entirely empty string.
            stageGroup[i]           = int.Parse(arrStageGroup[i]);
        }

        // Parsed the same way as the stage groups, keeping the order of the IDs as listed.
        string strCocktailIds       = (string)array["select_cocktail_ids"];
        string[] arrCocktailIds     = strCocktailIds.Split(new char[] { ',' });
        selectCocktailIds           = new int[arrCocktailIds.Length];
        for (int i = 0; i < arrCocktailIds.Length; ++i)
        {
            selectCocktailIds[i]    = int.Parse(arrCocktailIds[i]);
        }
	}
}
