/*
 * Holds one cocktail-road panel condition row, filled by SetData from the constructor.
 * MstCocktailRoadPanelData looks these records up by id in Cache.mst.cocktailRoadPanelCondition.
 * It compares panelConditionType with the UNLOCK and EFFECT values to decide whether a condition
 * locks the panel or drives its effect.
 */
using UnityEngine;

public class MstCocktailRoadPanelConditionData : MstBaseData
{
	public MstCocktailRoadPanelConditionData(AppData data) 
	{
		SetData(data);
	}

	/// <summary> パネル条件ID. </summary>
	public int panelConditionId { get; private set; }

	/// <summary> パネル条件タイプ. </summary>
	public int panelConditionType { get; private set; }

	/// <summary> 条件対象ID. </summary>
	public int panelConditionTargetId { get; private set; }

	/// <summary> 条件値. </summary>
	public int panelConditionValue { get; private set; }

	/// <summary> テキスト. </summary>
	public string panelConditionText { get; private set; }


	/// <summary>
	/// MstCocktailRoadPanelConditionデータを詰める
	/// </summary>
	/// <param name="panelConditionParam">AppData.</param>
	public override void SetData(AppData panelConditionParam) 
	{
		panelConditionId = (int)panelConditionParam["panel_condition_id"];
		// Column names drop the panel_ prefix, so condition_type maps to panelConditionType, and
		// the same holds for target, value and text.
		panelConditionType = (int)panelConditionParam["condition_type"];
		panelConditionTargetId = (int)panelConditionParam["condition_target_id"];
		panelConditionValue = (int)panelConditionParam["condition_value"];
		panelConditionText = (string)panelConditionParam["condition_text"];
	}

}
