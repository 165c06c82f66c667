using UnityEngine;

public class MstCocktailRoadPanelEffectData : MstBaseData
{
	public MstCocktailRoadPanelEffectData(AppData data) 
	{
		SetData(data);
	}

	/// <summary> パネルエフェクトID. </summary>
	public int panelEffectId { get; private set; }

	/// <summary> パネルエフェクトタイプ. </summary>
	public int panelEffectType { get; private set; }

	/// <summary> 計算タイプ. </summary>
	public int calcType { get; private set; }

	/// <summary> パネルエフェクト値. </summary>
	public int panelEffectValue { get; private set; }

	/// <summary> 効果関連ID. </summary>
	public int effectRelationalId { get; private set; }

	/// <summary> エフェクト表示内容. </summary>
	public string panelEffectDescription { get; private set; }

	/// <summary>
	/// MstCocktailRoadPanelEffectデータを詰める
	/// </summary>
	/// <param name="panelEffectParam">AppData.</param>
	public override void SetData(AppData panelEffectParam) 
	{
		// Direct casts; a missing column throws rather than defaulting.
		panelEffectId = (int)panelEffectParam["panel_effect_id"];
		panelEffectType = (int)panelEffectParam["panel_effect_type"];
		// calcType decides how panelEffectValue is applied.
		calcType = (int)panelEffectParam["calc_type"];
		panelEffectValue = (int)panelEffectParam["panel_effect_value"];
		effectRelationalId = (int)panelEffectParam["effect_relational_id"];
		panelEffectDescription = (string)panelEffectParam["panel_effect_description"];
	}

}
