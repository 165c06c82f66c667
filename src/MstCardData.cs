/*
 * Holds one card row of the master data, copied field by field from an AppData record by SetData,
 * which the constructor calls once. Related rows come from the shared Cache.mst tables: the rarity
 * table supplies the experience cap, and the skill table supplies the leader, evolved leader and
 * unique skills, which are looked up on first use and kept in private fields. The class reports
 * itself as a CARD item with its name as the item name, and it also shuffles card ids, computes
 * the experience for a level, and maps slot numbers 1 to 4 onto the numbered episode, room item
 * and costume fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MstCardData : MstItemBase
{
	/// <summary>
	/// Skill objects cached by the getters below; each stays null until its id is first found in
	/// Cache.mst.cardSkill.
	/// </summary>
	private MstCardSkillData _leaderCardSkill;
	private MstCardSkillData _evolvedLeaderCardSkill;
	private MstCardSkillData _uniqueCardSkill;

	public MstCardData(AppData data)
	{
		SetData(data);		
	}

	// バリュー
	public int cardId{get; private set;}
	public string name{get; private set;}
	public int attribute{get; private set;}
	public int rarityId{get; private set;}
	public int maxLevel{get; private set;}
	/// <summary>
	/// Not stored on the card: every read indexes the rarity table by rarityId, so that rarity must
	/// already be loaded in Cache.mst.rare.
	/// </summary>
	public int maxExp{get{return Cache.mst.rare[rarityId].maxExp;}}
	public int defaultMaxLevel{get; private set;}
	public int growthType{get; private set;}
	public int startAttributeValueRed{get; private set;}
	public int startAttributeValueBlue{get; private set;}
	public int startAttributeValueYellow{get; private set;}
	public int maxAttributeValueRed{get; private set;}
	public int maxAttributeValueBlue{get; private set;}
	public int maxAttributeValueYellow{get; private set;}
	public int leaderCardSkillId{get; private set;}
	public int evolvedLeaderCardSkillId { get; private set; }
	public int uniqueCardSkillId{get; private set;}
	public int evolvedUpAttributeValueRed{get; private set;}
	public int evolvedUpAttributeValueBlue{get; private set;}
	public int evolvedUpAttributeValueYellow{get; private set;}
	public int salePrice{get; private set;}
	public int enchantPoint{get; private set;}
	public int enchantPrice{get; private set;}
	public int nextCharaId{get; private set;}
	public int charaId{get; private set;}
	public string comment{get; private set;}
	public string evolvedComment{get; private set;}
	public int convertitemGroupId{get; private set;}
	public int episodeId1{get; private set;}
	public int episodeId2{get; private set;}
	public int episodeId3{get; private set;}
	public int episodeId4{get; private set;}
	public int episodeId5{get; private set;}
	public int roomItemId1{get; private set;}
	public int roomItemId2{get; private set;}
	public int roomItemId3{get; private set;}
	public int costumeId1{get; private set;}
	public int costumeId2{get; private set;}
	public List<int> charaEpisodeIds{get; private set;}
	public int growPanelId{get; private set;}
	public string bgImagePath{get; private set;}
	public int bgImageCenterPosDefault{get; private set;}
	public int bgImageCenterPosEvolved{get; private set;}

	public override DEFINE_APP.ITEM_TYPE itemType
	{
		get {return DEFINE_APP.ITEM_TYPE.CARD;}
	}

	public override string itemName
	{
		get { return name; }
	}


	/// <summary>
	/// Returns null when leaderCardSkillId has no entry in the skill table; because the cache stays
	/// null in that case, each later read repeats the ContainsKey check.
	/// </summary>
	public MstCardSkillData leaderCardSkill
	{
		get
		{
			if ( _leaderCardSkill == null )
			{
				if ( Cache.mst.cardSkill.ContainsKey(leaderCardSkillId) )
				{
					_leaderCardSkill = Cache.mst.cardSkill[leaderCardSkillId];
				}
			}
			return _leaderCardSkill;
		}
	}

	/// <summary>
	/// Same lazy lookup as leaderCardSkill, keyed by evolvedLeaderCardSkillId, and also null when
	/// the id is absent.
	/// </summary>
	public MstCardSkillData evolvedLeaderCardSkill
	{
		get
		{
			if ( _evolvedLeaderCardSkill == null )
			{
				if ( Cache.mst.cardSkill.ContainsKey(evolvedLeaderCardSkillId) )
				{
					_evolvedLeaderCardSkill = Cache.mst.cardSkill[evolvedLeaderCardSkillId];
				}
			}
			return _evolvedLeaderCardSkill;
		}
	}

	/// <summary>
	/// Unlike the two getters above, there is no ContainsKey guard, so uniqueCardSkillId must be
	/// present in Cache.mst.cardSkill before the first read.
	/// </summary>
	public MstCardSkillData uniqueCardSkill
	{
		get
		{
			if ( _uniqueCardSkill == null )
			{
				_uniqueCardSkill = Cache.mst.cardSkill[uniqueCardSkillId];
			}
			return _uniqueCardSkill;
		}
		private set { _uniqueCardSkill = value; }
	}

	// 内部処理

	// データのセット
	public override void SetData(AppData cardParam)
	{
		// バリュー
		this.cardId = (int)cardParam["card_id"];
		this.name = (string)cardParam["name"];
		this.attribute = (int)cardParam["main_attr"];
		this.rarityId = (int)cardParam["rarity_id"];
		this.maxLevel = (int)cardParam["max_lv"];
		this.defaultMaxLevel = (int)cardParam["default_max_lv"];
		this.growthType = (int)cardParam["growth_type"];
		this.startAttributeValueRed = (int)cardParam["min_attr_value_red"];
		this.startAttributeValueBlue = (int)cardParam["min_attr_value_blue"];
		this.startAttributeValueYellow = (int)cardParam["min_attr_value_yellow"];
		this.maxAttributeValueRed = (int)cardParam["max_attr_value_red"];
		this.maxAttributeValueBlue = (int)cardParam["max_attr_value_blue"];
		this.maxAttributeValueYellow = (int)cardParam["max_attr_value_yellow"];
		this.leaderCardSkillId = (int)cardParam["leader_skill_id"];
		this.evolvedLeaderCardSkillId = (int)cardParam["evolved_leader_skill_id"];
		this.uniqueCardSkillId = (int)cardParam["action_skill_id"];
		this.evolvedUpAttributeValueRed = (int)cardParam["evolv_up_attr_value_red"];
		this.evolvedUpAttributeValueBlue = (int)cardParam["evolv_up_attr_value_red"];
		this.evolvedUpAttributeValueYellow = (int)cardParam["evolv_up_attr_value_red"];
		this.salePrice = (int)cardParam["sale_price"];
		this.enchantPoint = (int)cardParam["enchant_point"];
		this.enchantPrice = (int)cardParam["enchant_price"];
		this.nextCharaId = (int)cardParam["next_chara_id"];
		this.charaId = (int)cardParam["chara_id"];
		this.comment = (string)cardParam["comment"];
		this.evolvedComment = (string)cardParam["evolved_comment"];
		this.convertitemGroupId = (int)cardParam["convert_item_group_id"];
		this.episodeId1 = (int)cardParam["episode_id1"];
		this.episodeId2 = (int)cardParam["episode_id2"];
		this.episodeId3 = (int)cardParam["episode_id3"];
		this.episodeId4 = (int)cardParam["episode_id4"];
		this.roomItemId1 = (int)cardParam["room_item_id1"];
		this.roomItemId2 = (int)cardParam["room_item_id2"];
		this.roomItemId3 = (int)cardParam["room_item_id3"];
		this.costumeId1 = (int)cardParam["costume_id1"];
		this.costumeId2 = (int)cardParam["costume_id2"];
		this.growPanelId = (int)cardParam["grow_panel_id"];
		this.bgImagePath = (string)cardParam["bg_image_path"];
		// Both background positions are stored with the sign flipped, so a row value of 120
		// becomes -120 here.
		this.bgImageCenterPosDefault = -(int)cardParam["bg_image_center_pos"];
		this.bgImageCenterPosEvolved = -(int)cardParam["bg_image_center_pos_evolved"];

	}

	/// <summary>
	/// Builds the consecutive ids 1 to N, where N is the number of entries in Cache.mst.card, then
	/// shuffles them into a new list. With an empty card table the list is empty, and with one card
	/// it is just [1].
	/// </summary>
	public static List<int> GetRandomCardIdList()
	{
		int num = Cache.mst.card.Count;

		int[] tmpCardIdAry = new int[num];
		for (int i = 0; i < tmpCardIdAry.Length; i ++) {
			tmpCardIdAry [i] = i + 1;
		}

		System.Random random = new System.Random();
		int n = tmpCardIdAry.Length;
		// Fisher-Yates shuffle: walking n down from the last index, it swaps slot n with a random
		// slot k in 0..n, so every ordering is equally likely and each id appears exactly once.
		while (n > 1) {
			n--;
			int k = random.Next (n + 1);
			int value = tmpCardIdAry [k];
			tmpCardIdAry [k] = tmpCardIdAry [n];
			tmpCardIdAry [n] = value;
		}

		List<int> tmpCardIdList = new List<int>();
		tmpCardIdList.AddRange (tmpCardIdAry);

		return tmpCardIdList;
	}

	// 次のLvアップに必要な経験値
	public int NeedExp(int toLv)
	{
		// Scales maxExp by (toLv ^ LVUP_EXP_CONST_2) / (maxLevel ^ LVUP_EXP_CONST_1) and truncates
		// to int. When the two exponents are equal, toLv == maxLevel yields maxExp itself; for
		// illustration, with both exponents 2, maxExp 10000, maxLevel 50 and toLv 10, the result
		// is 10000 / 2500 * 100 = 400.
		return (int)((float)maxExp/Mathf.Pow(maxLevel,MST_CONFIG.LVUP_EXP_CONST_1)*Mathf.Pow(toLv,MST_CONFIG.LVUP_EXP_CONST_2));
	}

	public int GetCardEpisodeId(int id)
	{
		// Slots 1 to 4 map to episodeId1 to episodeId4; any other number returns -1.
		if(id == 1)
		{
			return episodeId1;
		}
		else if(id == 2)
		{
			return episodeId2;
		}
		else if(id == 3)
		{
			return episodeId3;
		}
		else if(id == 4)
		{
			return episodeId4;
		}
		else
		{
			return -1;
		}
	}


	public int GetCardRoomItemId(int id)
	{
		// Slots 1 to 3 map to the room item fields; any other number returns 0.
		if(id == 1)
		{
			return roomItemId1;
		}
		else if(id == 2)
		{
			return roomItemId2;
		}
		else if(id == 3)
		{
			return roomItemId3;
		}
		return 0;
	}

	public int GetCostumeId(int id)
	{
		// Slots 1 and 2 map to the costume fields; any other number returns 0.
		if(id == 1)
		{
			return costumeId1;
		}
		else if(id == 2)
		{
			return costumeId2;
		}
		return 0;
	}



}
