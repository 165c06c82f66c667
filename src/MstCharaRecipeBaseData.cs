/*
 * Holds the ingredient list for a cocktail recipe base: up to nine ingredient name and quantity
 * pairs under one baseId. MstCharaRecipeData reaches this row through its baseId, and
 * Cache.mst.charaRecipeBase is keyed by that id.
 */
using UnityEngine;

public class MstCharaRecipeBaseData : MstBaseData
{
	//--------------------------------------------------------------------------------
	/* 
	 * @param	AppData	massage_master_param   マスタパラメータ
	 */
	public MstCharaRecipeBaseData(AppData data)
	{
		SetData(data);		
	}
	public int baseId { get; private set; }
	/// <summary>
	/// Quantities are kept as text exactly as stored, with no parsing into numbers. The nine pairs
	/// are separate properties, so callers must read each pair by name.
	/// </summary>
	public string base1Name { get; private set; }
	public string base1Qty { get; private set; }
	public string base2Name { get; private set; }
	public string base2Qty { get; private set; }
	public string base3Name { get; private set; }
	public string base3Qty { get; private set; }
	public string base4Name { get; private set; }
	public string base4Qty { get; private set; }
	public string base5Name { get; private set; }
	public string base5Qty { get; private set; }
	public string base6Name { get; private set; }
	public string base6Qty { get; private set; }
	public string base7Name { get; private set; }
	public string base7Qty { get; private set; }
	public string base8Name { get; private set; }
	public string base8Qty { get; private set; }
	public string base9Name { get; private set; }
	public string base9Qty { get; private set; }

	override public void SetData(AppData appData)
	{		
		// Every base name and quantity column is read unconditionally, so each row must carry all
		// eighteen columns. An empty slot therefore has to be represented by whatever string value
		// the row stores, rather than by a missing column.
		baseId = (int)appData["base_id"];
		base1Name = (string)appData["base1_name"];
		base1Qty = (string)appData["base1_qty"];
		base2Name = (string)appData["base2_name"];
		base2Qty = (string)appData["base2_qty"];
		base3Name = (string)appData["base3_name"];
		base3Qty = (string)appData["base3_qty"];
		base4Name = (string)appData["base4_name"];
		base4Qty = (string)appData["base4_qty"];
		base5Name = (string)appData["base5_name"];
		base5Qty = (string)appData["base5_qty"];
		base6Name = (string)appData["base6_name"];
		base6Qty = (string)appData["base6_qty"];
		base7Name = (string)appData["base7_name"];
		base7Qty = (string)appData["base7_qty"];
		base8Name = (string)appData["base8_name"];
		base8Qty = (string)appData["base8_qty"];
		base9Name = (string)appData["base9_name"];
		base9Qty = (string)appData["base9_qty"];
	}
}
