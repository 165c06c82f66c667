/*
 * Holds the descriptive details of one cocktail recipe, all as text, and links to its ingredient
 * list through baseId.
 */
using UnityEngine;

public class MstCharaRecipeData : MstBaseData
{
	//--------------------------------------------------------------------------------
	/* 
	 * @param	AppData	massage_master_param   マスタパラメータ
	 */
	public MstCharaRecipeData(AppData data)
	{
		SetData(data);		
	}
	public int recipeId {get; private set;}
	public string description {get; private set;}
	public string cocktailType {get; private set;}
	public string glass {get; private set;}
	public string taste {get; private set;}
	public string color {get; private set;}
	/// <summary>
	/// Stored as a string, so it is shown as written and never used in arithmetic.
	/// </summary>
	public string alcoholPercentage {get; private set;}
	public string technique {get; private set;}
	public int baseId {get; private set;}

	override public void SetData(AppData appData)
	{		
		recipeId = (int)appData["recipe_id"];
		description = (string)appData["description"];
		cocktailType = (string)appData["cocktail_type"];
		glass = (string)appData["glass"];
		taste = (string)appData["taste"];
		color = (string)appData["color"];
		alcoholPercentage = (string)appData["alcohol_percentage"];
		technique = (string)appData["technique"];
		baseId = (int)appData["base_id"];
	}

	/// <summary>
	/// Looked up in Cache.mst.charaRecipeBase on every read with no presence check, so the
	/// referenced base row must already be loaded.
	/// </summary>
	public MstCharaRecipeBaseData baseData
	{
		get{ return Cache.mst.charaRecipeBase[baseId]; }
	}
}
