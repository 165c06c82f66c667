/*
 * Looks up and plays a mini-game voice for a card's character. PlayCharaVoice walks every outer
 * entry of the voice map. In each entry it looks for the given action type and takes the first
 * voice whose generalParam1 equals the target string and whose charaId matches the card. It plays
 * that voice's cue with the PANEL cache type. The wrappers only differ in how they build the
 * target string: from rarity, from a random roll, from the combo count, or from the result kind.
 * If no voice matches, nothing plays.
 */
using System.Collections.Generic;
using static DEFINE_APP.RECEPTION_GAME;
using UnityEngine;

public class GameVoiceManager
{
	public static void PlayCharaVoice(UserCardData userCardData, string actionType, string targetGeneralParam, Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice)
	{
		// A null map plays nothing. userCardData is read only after a candidate voice's parameter
		// matches.
		if (availableMiniGameVoice == null)
		{
			return;
		}
		MstCharaVoiceData mstCharaVoiceData = null;
		using (Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>>.Enumerator enumerator = availableMiniGameVoice.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Dictionary<string, List<MstCharaVoiceData>> value = enumerator.Current.Value;
				List<MstCharaVoiceData> value2;
				if (value.ContainsKey(actionType))
				{
					value2 = value[actionType];
				}
				else
				{
					// An entry without this action type yields an empty list, so the search moves
					// on to the next outer entry.
					value2 = new List<MstCharaVoiceData>();
				}
				for (int i = 0; i < value2.Count; i++)
				{
					if (value2[i].generalParam1 == targetGeneralParam && value2[i].charaId == userCardData.charaId)
					{
						mstCharaVoiceData = value2[i];
						break;
					}
				}
				// The first match in dictionary enumeration order wins and ends the search.
				if (mstCharaVoiceData != null)
				{
					break;
				}
			}
		}
		if (mstCharaVoiceData != null)
		{
			AppMgrs.audio.PlayVoice(mstCharaVoiceData.cueName, null, Cache.CACHE_TYPE.PANEL);
		}
	}

	public static void PlayGameStartVoice(UserCardData userCardData, Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice)
	{
		PlayCharaVoice(userCardData, VOICE.GAMESTART, "0", availableMiniGameVoice);
	}

	public static void PlayLeaderSkillVoice(UserCardData userCardData, Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice)
	{
		// Rarity 3 or higher uses the rarity as the parameter, so rarity 4 gives "4". Lower
		// rarities share "0".
		string targetGeneralParam = ((userCardData.mstCardData.rarityId >= 3) ? userCardData.mstCardData.rarityId.ToString() : "0");
		PlayCharaVoice(userCardData, VOICE.LEADER_SKILL, targetGeneralParam, availableMiniGameVoice);
	}

	public static void PlayTimingGameCutInVoice(UserCardData userCardData, Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice)
	{
		int rarityId = userCardData.mstCardData.rarityId;
		string targetGeneralParam = ((rarityId < 3) ? "0" : userCardData.mstCardData.rarityId.ToString());
		PlayCharaVoice(userCardData, VOICE.TIMINGGAME_CUTIN, targetGeneralParam, availableMiniGameVoice);
	}

	public static void PlaySuccessVoice(UserCardData userCardData, Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice)
	{
		// The integer Random.Range excludes its upper bound, so the parameter is "2", "3" or "4".
		int num = Random.Range(2, 5);
		PlayCharaVoice(userCardData, VOICE.SUCCESS, num.ToString(), availableMiniGameVoice);
	}

	public static void PlayComboVoice(UserCardData userCardData, int comboCount, Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice)
	{
		// Combo counts above 6 share the "6" voice; for example, 9 becomes "6". There is no lower
		// bound.
		if (comboCount > 6)
		{
			comboCount = 6;
		}
		PlayCharaVoice(userCardData, VOICE.COMBO, comboCount.ToString(), availableMiniGameVoice);
	}

	public static void PlayCommonGameResultCharaVoice(UserCardData userCardData, bool isOverSgrade, Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice)
	{
		// "4" is used when over S grade and "3" otherwise.
		int num = isOverSgrade ? 4 : 3;
		PlayCharaVoice(userCardData, VOICE.RANK, num.ToString(), availableMiniGameVoice);
	}

	public static void PlaySpecialGameResultCharaVoice(UserCardData userCardData, bool isContinue, Dictionary<int, Dictionary<string, List<MstCharaVoiceData>>> availableMiniGameVoice)
	{
		// "2" is used when continuing and "5" otherwise.
		int num = isContinue ? 2 : 5;
		PlayCharaVoice(userCardData, VOICE.RANK, num.ToString(), availableMiniGameVoice);
	}
}
