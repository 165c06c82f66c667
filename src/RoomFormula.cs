/*
 * Works out card skill bonuses for room job objects. Each public getter passes an effect type and
 * an accumulator to CheckSkill. CheckSkill goes through every card in the user's main room deck,
 * keeps the cards whose unique skill has that effect type and whose target group contains the job
 * object, and then makes a random roll for each card. Every card that passes adds its own bonus,
 * so bonuses from several cards are summed.
 */
using System.Collections.Generic;
using UnityEngine;


public static class RoomFormula
{
    public static void Initialize()
    {
        Skill.JobObject.Initialize();
    }

    /// <summary>
    /// カードスキル関連
    /// </summary>
    public static class Skill
    {
        #region Private Methods

        private static bool IsHit(MstCardSkillData skill)
        {
            // This uses the integer overload, which draws from 0 to 9999. An activeRatio of 2500
            // hits on 2501 of the 10000 outcomes.
            return Random.Range(0, 10000) <= skill.activeRatio;
        }

        #endregion


        public static class JobObject
        {
            #region Private Variables

            private static List<string> skillLogs;

            #endregion


            public static void Initialize()
            {
            }

            public static int GetPopupAddRate(int jobObjectId)
            {
                var result = 0;

                RoomFormula.Skill.JobObject.CheckSkill(jobObjectId,
                    MstCardSkillData.EFFECT_TYPE.ROOM_JOB_OBJECT_DROP_UP, (skill) =>
                    {
                        // effectValue is added as a flat amount, truncated to an int.
                        var up = (int)skill.effectValue;

                        result += up;

                        RoomFormula.Skill.JobObject.AddSkillDebugLog(jobObjectId, skill, up);
                    });

                return result;
            }

            public static int GetRewardRatioUpCount(int jobObjectId, int baseCount)
            {
                var result = 0;

                RoomFormula.Skill.JobObject.CheckSkill(jobObjectId,
                    MstCardSkillData.EFFECT_TYPE.ROOM_JOBOBJ_REWARD_RATIO_UP, (skill) =>
                    {
                        // The bonus is a percentage of baseCount, truncated. For example,
                        // baseCount 30 with effectValue 15 gives 4.5, which becomes 4.
                        var up = (int)((float)baseCount * (skill.effectValue / 100f));

                        result += up;

                        RoomFormula.Skill.JobObject.AddSkillDebugLog(jobObjectId, skill, up);
                    });

                return result;
            }

            public static int GetRewardCountUpCount(int jobObjectId)
            {
                var result = 0;

                RoomFormula.Skill.JobObject.CheckSkill(jobObjectId,
                    MstCardSkillData.EFFECT_TYPE.ROOM_JOBOBJ_REWARD_COUNT_UP, (skill) =>
                    {
                        var up = (int)skill.effectValue;

                        result += up;

                        RoomFormula.Skill.JobObject.AddSkillDebugLog(jobObjectId, skill, up);
                    });

                return result;
            }


            private static void CheckSkill(int jobObjectId, MstCardSkillData.EFFECT_TYPE effectType, System.Action<MstCardSkillData> onEnabledSkill)
            {
                // If no deck exists for the main room, no callbacks run and callers return 0.
                if (Cache.user.userRoomDeck.ContainsKey(Cache.user.param.mainRoomId) == false)
                {
                    return;
                }

                var userRoomDeck = Cache.user.userRoomDeck[Cache.user.param.mainRoomId];

                foreach (UserCardData userCard in userRoomDeck.slotDic.Values)
                {
                    if (RoomFormula.Skill.JobObject.IsEnabledSkill(jobObjectId, userCard, effectType) == false)
                    {
                        continue;
                    }

                    // The roll comes after the other checks, so only matching cards use random
                    // draws, and each card rolls on its own.
                    if (!RoomFormula.Skill.IsHit(userCard.uniqueCardSkill))
                        continue;

                    onEnabledSkill(userCard.uniqueCardSkill);
                }
            }

            private static bool IsEnabledSkill(
                int jobOjbectId,
                UserCardData userCard,
                MstCardSkillData.EFFECT_TYPE skillType)
            {
                if (userCard == null || userCard.uniqueCardSkill == null)
                {
                    return false;
                }

                // The skill type is stored as an int and compared with the enum's numeric value.
                if (userCard.uniqueCardSkill.skillType != (int)skillType)
                {
                    return false;
                }

                // A target of zero or less never matches, even before the group lookup.
                if (userCard.uniqueCardSkill.skillTarget <= 0)
                {
                    return false;
                }

                if (Cache.mst.room.jobObjIdGroups.ContainsKey(userCard.uniqueCardSkill.skillTarget) == false)
                {
                    return false;
                }

                if (Cache.mst.room.jobObjIdGroups[userCard.uniqueCardSkill.skillTarget].Contains(jobOjbectId) == false)
                {
                    return false;
                }

                return true;
            }

            private static void AddSkillDebugLog(int jobObjectId, MstCardSkillData skill, object effectValue)
            {

            }

            public static void AddSkillDebugLog(string logText)
            {
            }

            public static string GetDebugLogText()
            {
                return string.Empty;
            }
        }
    }
}
