/*
 * Holds one trust rank row for a character, pairing the rank with its experience value and a typed
 * target id.
 */
using UnityEngine;

public class MstCharaTrustRankData : MstBaseData
{
	//--------------------------------------------------------------------------------
	/* 
	 * @param	AppData	massage_master_param   マスタパラメータ
	 */
	public MstCharaTrustRankData(AppData data)
	{
		SetData(data);		
	}

	public int id {get; private set;}
	public int charaId {get; private set;}
	public int trustRank {get; private set;}
	public int trustExp {get; private set;}
	/// <summary>
	/// Free-form string type read as is; together with targetId it identifies what this rank entry
	/// refers to.
	/// </summary>
	public string type {get; private set;}
	public int targetId {get; private set;}

	override public void SetData(AppData appData)
	{		
		id = (int)appData["id"];
		charaId = (int)appData["chara_id"];
		trustRank = (int)appData["trust_rank"];
		trustExp = (int)appData["trust_exp"];
		type = (string)appData["type"];
		targetId = (int)appData["target_id"];
	}
}
