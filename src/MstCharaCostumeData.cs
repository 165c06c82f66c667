/*
 * Holds one costume row for a character, including the animation clip names the avatar uses while
 * wearing it. It acts both as an item (type CHARA_COSTUME, named by costumeName) and as unlock
 * information with the type "chara_costume". SetData copies the row and then replaces the release
 * message with one built by UtilApp.GetUnlockCharaReleaseMessage. The two animation methods turn
 * the per-action clip names into either a compact list or a single name for a requested animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class MstCharaCostumeData : MstItemBase, IMstUnlockInfo
{
	public MstCharaCostumeData(AppData data)
	{
		SetData(data);		
	}
	public int charaCostumeId { get; private set; }
	public string costumeName { get; private set; }
	public int charaId { get; private set; }
	public int costumeNo { get; private set; }	//衣装管理用No
	public int avatarTextId { get; private set; }
	public string motionName { get; private set; }

	/// <summary>
	/// One clip name for each avatar action; an empty value means the costume has no clip for that
	/// action.
	/// </summary>
	public string stand_action1_name { get; private set; }
	public string stand_action2_name { get; private set; }
	public string stand_action3_name { get; private set; }
	public string walk_action_name { get; private set; }
	public string bow_action_name { get; private set; }
	public string hold_action_name { get; private set; }
	public string release_action_name { get; private set; }
	public string trust_action_name { get; private set; }
	public string achievement_action_name { get; private set; }
	public string rank_up_action_name { get; private set; }
	public string applause_action_name { get; private set; }
	public string high_five_action_name { get; private set; }
	public string glare_action_name { get; private set; }
	public string greeting_action_name { get; private set; }
	public string waiting_action_name { get; private set; }


	public override DEFINE_APP.ITEM_TYPE itemType
	{
		get {return DEFINE_APP.ITEM_TYPE.CHARA_COSTUME;}
	}

	public override string itemName
	{
		get {return costumeName;}
	}
	/// <summary>
	/// Reuses costumeName, so the unlock description matches itemName.
	/// </summary>
	public string description
	{
		get {return costumeName;}
	}
	public string releaseCondition { get; private set; }
	public string releaseMessage { get; private set; }
	public string unlockType
	{
		get { return "chara_costume"; }
	}
	
	public override void SetData(AppData appData)
	{	
		charaCostumeId = (int)appData["chara_costume_id"];
		costumeName = (string)appData["costume_name"];
		charaId = (int)appData["chara_id"];
		costumeNo = (int)appData["costume_no"];
		avatarTextId = (int)appData["avatar_text_id"];
		motionName = (string)appData["motion_name"];
		releaseCondition = (string)appData["release_condition"];
		releaseMessage = (string)appData["release_message"];
		// The message read just above is overwritten at once. The helper receives this object
		// before any animation names are assigned, so only the id, name, character, number, text
		// id, motion name and release fields are set at that point.
		releaseMessage = UtilApp.GetUnlockCharaReleaseMessage (this, charaId);

		stand_action1_name = (string)appData["stand_action1_name"];
		stand_action2_name = (string)appData["stand_action2_name"];
		stand_action3_name = (string)appData["stand_action3_name"];
		walk_action_name = (string)appData["walk_action_name"];
		bow_action_name = (string)appData["bow_action_name"];
		hold_action_name = (string)appData["hold_action_name"];
		release_action_name = (string)appData["release_action_name"];
		trust_action_name = (string)appData["trust_action_name"];
		achievement_action_name = (string)appData["achievement_action_name"];
		rank_up_action_name = (string)appData["rank_up_action_name"];
		applause_action_name = (string)appData["applause_action_name"];
		high_five_action_name = (string)appData["high_five_action_name"];
		glare_action_name = (string)appData["glare_action_name"];
		greeting_action_name = (string)appData["greeting_action_name"];
		waiting_action_name = (string)appData["waiting_action_name"];


	}

	/// <summary>
	/// Collects the non-empty clip names in a fixed order: the three stand poses, then walk, bow,
	/// hold, release, trust, achievement, rank up, applause, high five, glare, greeting and
	/// waiting. For example, a costume with only stand_action1_name and walk_action_name set yields
	/// a two-element array; with none set it yields an empty array.
	/// </summary>
	public string[] GetAnimationNames()
	{
		List<string> anim_name_list = new List<string>();
		if(!string.IsNullOrEmpty(stand_action1_name))
		{
			anim_name_list.Add(stand_action1_name);
		}
		if(!string.IsNullOrEmpty(stand_action2_name))
		{
			anim_name_list.Add(stand_action2_name);
		}
		if(!string.IsNullOrEmpty(stand_action3_name))
		{
			anim_name_list.Add(stand_action3_name);
		}
		if(!string.IsNullOrEmpty(walk_action_name))
		{
			anim_name_list.Add(walk_action_name);
		}
		if(!string.IsNullOrEmpty(bow_action_name))
		{
			anim_name_list.Add(bow_action_name);
		}
		if(!string.IsNullOrEmpty(hold_action_name))
		{
			anim_name_list.Add(hold_action_name);
		}
		if(!string.IsNullOrEmpty(release_action_name))
		{
			anim_name_list.Add(release_action_name);
		}
		if(!string.IsNullOrEmpty(trust_action_name))
		{
			anim_name_list.Add(trust_action_name);
		}
		if(!string.IsNullOrEmpty(achievement_action_name))
		{
			anim_name_list.Add(achievement_action_name);
		}
		if(!string.IsNullOrEmpty(rank_up_action_name))
		{
			anim_name_list.Add(rank_up_action_name);
		}
		if(!string.IsNullOrEmpty(applause_action_name))
		{
			anim_name_list.Add(applause_action_name);
		}
		if(!string.IsNullOrEmpty(high_five_action_name))
		{
			anim_name_list.Add(high_five_action_name);
		}
		if(!string.IsNullOrEmpty(glare_action_name))
		{
			anim_name_list.Add(glare_action_name);
		}
		if(!string.IsNullOrEmpty(greeting_action_name))
		{
			anim_name_list.Add(greeting_action_name);
		}
		if(!string.IsNullOrEmpty(waiting_action_name))
		{
			anim_name_list.Add(waiting_action_name);
		}
		return anim_name_list.ToArray();
	}

	/// <summary>
	/// Maps each avatar animation type to its stored clip name; any type not listed returns
	/// string.Empty.
	/// </summary>
	public string GetAnimationName(DEFINE_APP.AVATAR.ANIMATION in_animationType)
	{
		switch(in_animationType)
		{
		case DEFINE_APP.AVATAR.ANIMATION.WALK:
			return walk_action_name;
		case DEFINE_APP.AVATAR.ANIMATION.POSE_1:
			return stand_action1_name;
		case DEFINE_APP.AVATAR.ANIMATION.POSE_2:
			return stand_action2_name;
		case DEFINE_APP.AVATAR.ANIMATION.POSE_3:
			return stand_action3_name;
		case DEFINE_APP.AVATAR.ANIMATION.HOLDING:
			return hold_action_name;
		case DEFINE_APP.AVATAR.ANIMATION.RELEASE:
			return release_action_name;
		case DEFINE_APP.AVATAR.ANIMATION.BOW:
			return bow_action_name;
		case DEFINE_APP.AVATAR.ANIMATION.TRUST:
			return trust_action_name;
		case DEFINE_APP.AVATAR.ANIMATION.ACHIEVEMENT:
			return achievement_action_name;
		case DEFINE_APP.AVATAR.ANIMATION.RANK_UP:
			return rank_up_action_name;
		case DEFINE_APP.AVATAR.ANIMATION.APPLAUSE:
			return applause_action_name;
		case DEFINE_APP.AVATAR.ANIMATION.HIGH_FIVE:
			return high_five_action_name;
		case DEFINE_APP.AVATAR.ANIMATION.GLARE:
			return glare_action_name;
		case DEFINE_APP.AVATAR.ANIMATION.GREETING:
			return greeting_action_name;
		case DEFINE_APP.AVATAR.ANIMATION.WAITING:
			return waiting_action_name;
		default:
			return string.Empty;

		}
	}

}
