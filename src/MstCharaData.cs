/*
 * Holds a character's profile row and derives three values while loading it. When the row lacks a
 * positive integer for the default actor id or the default pose id, SetData fills in a computed
 * actor id or pose 1. isNew is fixed when the row is read, by comparing created_at plus ten days
 * with the device's local clock.
 */
using UnityEngine;
using System;


public class MstCharaData : MstBaseData
{
	//--------------------------------------------------------------------------------
	/* 
	 * @param	AppData	character_master_param   マスタパラメータ
	 */
	public MstCharaData(AppData data)
	{
		SetData(data);		
	}

	public int charaId {get; private set;}
	public int charaType {get; private set;}
	public string charaName {get; private set;}
	public string voiceActor {get; private set;}
	public string profileText {get; private set;}
	public string baseCocktail {get; private set;}
	public string cocktailType {get; private set;}
	public string columnCocktail {get; private set;}
	public string birthday {get; private set;}
	public string height {get; private set;}
	public string weight {get; private set;}
	public string hobby {get; private set;}
	public string like {get; private set;}
	public string dislike {get; private set;}
	public string speciality {get; private set;}
	public string daytimeWork {get; private set;}
	public float avatarScale {get; private set;}
	/// <summary>
	/// Computed once in SetData and not updated afterwards, so an object kept past the ten-day mark
	/// keeps its old value.
	/// </summary>
	public bool  isNew {get; private set;}
	public int defaultCharaActorId { get; private set; }
	public int defaultCharaActorPoseId { get; private set; }



	// IDからSetData
	override public void SetData(AppData appData)
	{	
		charaId = (int)appData["chara_id"];
		charaType = (int)appData["chara_type"];
		charaName = (string)appData["chara_name"];
		voiceActor = (string)appData["voice_actor"];
		profileText = (string)appData["profile_text"];
		baseCocktail = (string)appData["base_cocktail"];
		cocktailType = (string)appData["type_cocktail"];
		columnCocktail = (string)appData["column_cocktail"];	
		birthday = (string)appData["birthday"];
		height = (string)appData["height"];
		weight = (string)appData["weight"];
		hobby = (string)appData["hobby"];
		like = (string)appData["like"];
		dislike = (string)appData["dislike"];
		speciality = (string)appData["speciality"];
		daytimeWork = (string)appData["daytime_work"];
		avatarScale = (float)appData["avatar_scale"];

		// The column may be absent, non-integer or zero; any of these falls through to the derived
		// id.
		if (appData.IsInt ("default_chara_actor_id") && (int)appData ["default_chara_actor_id"] > 0) {
			defaultCharaActorId = (int)appData ["default_chara_actor_id"];
		} else {
			// Example: charaId 3 gives 100001 + 300 = 100301.
			defaultCharaActorId = 100001 + charaId * 100;
		}

		if (appData.IsInt ("default_chara_actor_pose_id") && (int)appData ["default_chara_actor_pose_id"] > 0) {
			defaultCharaActorPoseId = (int)appData ["default_chara_actor_pose_id"];
		} else {
			defaultCharaActorPoseId = 1;
		}

		DateTime created_at = (DateTime)appData["created_at"];
		DateTime after = created_at.AddDays(10);
		// True while created_at + 10 days is still after DateTime.Now; a row created on day 1
		// counts as new until day 11.
		isNew = after.CompareTo(System.DateTime.Now) > 0 ? true : false;

	}

}
