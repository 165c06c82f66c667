using UnityEngine;

public class GameCommonContext
{
    public ReceptionContext receptionContext { get; protected set; }

    public ReceptionGameBasePanelController controller { get; protected set; }

    /// <summary>
    /// Builds one map with four sub-maps plus customer_type. The keys must match those read in
    /// RestoreReceptionContextData and by the ReceptionCustomerData, ReceptionSupportInfo and
    /// UserCardData constructors.
    /// </summary>
    public AppData CreateSaveData(UserCardGameData supportUserLeaderCardGameData)
    {
        TreeData treeData = TreeData.Map;
        treeData["stamina_rate"] = receptionContext.staminaRate;
        treeData["deck_index"] = receptionContext.deckIndex;
        treeData["is_enable_SelectDouble"] = receptionContext.isEnableSelectDouble;
        treeData["attribute_bonus"] = receptionContext.attributeBonus;
        TreeData treeData2 = TreeData.Map;
        // leaveTime is stored as a string, not a number.
        treeData2["time_limit"] = receptionContext.selectedCustomer.leaveTime.ToString();
        treeData2["battle_count"] = receptionContext.selectedCustomer.receptionCount;
        if (receptionContext.selectedCustomer.mstCustomerParamSpecial != null)
        {
            treeData2["customer_param_id"] = receptionContext.selectedCustomer.mstCustomerParamSpecial.customerParamId;
        }
        // If both params are set, mstCustomerParam wins because it is written second.
        if (receptionContext.selectedCustomer.mstCustomerParam != null)
        {
            treeData2["customer_param_id"] = receptionContext.selectedCustomer.mstCustomerParam.customerParamId;
        }
        treeData2["current_hp"] = receptionContext.selectedCustomer.customerCurrentHp;
        treeData2["max_hp"] = receptionContext.selectedCustomer.customerMaxHp;
        TreeData treeData3 = TreeData.Map;
        // The support info and card maps store bools as 1 or 0. The reception map stores its bool
        // directly, and restore reads it back as bool.
        treeData3["is_follow"] = receptionContext.supportInfo.isFollow ? 1 : 0;
        treeData3["user_id"] = receptionContext.supportInfo.userId;
        treeData3["rank"] = receptionContext.supportInfo.rank;
        treeData3["main_deck_no"] = receptionContext.supportInfo.mainDeckId;
        treeData3["main_leader_card_unique_id"] = receptionContext.supportInfo.mainCenterCardUniqueId;
        treeData3["main_leader_card_id"] = receptionContext.supportInfo.mainCenterCardId;
        treeData3["main_leader_card_lv"] = receptionContext.supportInfo.mainCenterCardLevel;
        treeData3["main_leader_card_is_evolved"] = receptionContext.supportInfo.mainCenterCardEvolCount;
        treeData3["main_leader_card_leader_skill_id"] = receptionContext.supportInfo.mainCenterCardLeaderSkillId;
        treeData3["main_leader_card_action_skill_id"] = receptionContext.supportInfo.mainCenterCardUniqueSkillId;
        treeData3["main_leader_card_attr_value_red"] = receptionContext.supportInfo.mainCenterCardAttributeValueSmile;
        treeData3["main_leader_card_attr_value_blue"] = receptionContext.supportInfo.mainCenterCardAttributeValueCool;
        treeData3["main_leader_card_attr_value_yellow"] = receptionContext.supportInfo.mainCenterCardAttributeValuePassion;
        treeData3["nickname"] = receptionContext.supportInfo.userName;
        treeData3["comment"] = receptionContext.supportInfo.userComment;
        treeData3["my_game_id"] = receptionContext.supportInfo.gameId;
        TreeData treeData4 = TreeData.Map;
        UserCardGameData userCardGameData = supportUserLeaderCardGameData;
        // card_unique_id holds the same cardId as card_id.
        treeData4["card_unique_id"] = userCardGameData.userCardData.cardId;
        treeData4["user_id"] = userCardGameData.userCardData.userId;
        treeData4["card_id"] = userCardGameData.userCardData.cardId;
        treeData4["chara_id"] = userCardGameData.userCardData.charaId;
        treeData4["lv"] = userCardGameData.userCardData.level;
        treeData4["exp"] = userCardGameData.userCardData.exp;
        treeData4["attr_value_red"] = userCardGameData.userCardData.attributeValueRed;
        treeData4["attr_value_blue"] = userCardGameData.userCardData.attributeValueBlue;
        treeData4["attr_value_yellow"] = userCardGameData.userCardData.attributeValueYellow;
        treeData4["is_locked"] = userCardGameData.userCardData.isLocked ? 1 : 0;
        treeData4["overlimit_count"] = userCardGameData.userCardData.overlimitCount;
        treeData4["is_evolved"] = userCardGameData.userCardData.isEvolved ? 1 : 0;
        treeData4["illust_type"] = userCardGameData.userCardData.illustType;
        treeData4["max_lv"] = userCardGameData.userCardData.maxLevel;
        treeData4["up_attr_value_red"] = userCardGameData.userCardData.addAttributeValueRed;
        treeData4["up_attr_value_blue"] = userCardGameData.userCardData.addAttributeValueBlue;
        treeData4["up_attr_value_yellow"] = userCardGameData.userCardData.addAttributeValueYellow;
        treeData4["action_skill_lv"] = userCardGameData.userCardData.actionSkillLv;
        // deck_no is always saved as 0.
        treeData4["deck_no"] = 0;
        TreeData treeData5 = TreeData.Map;
        treeData5["reception_context_param"] = treeData;
        treeData5["selected_customer_param"] = treeData2;
        treeData5["support_info_param"] = treeData3;
        treeData5["support_card_param"] = treeData4;
        // The customer type is saved as an int. Restore receives it as a parameter instead of
        // reading this key.
        treeData5["customer_type"] = (int)receptionContext.selectedCustomer.customerType;
        AppDebug.LogError("データをSaveしましたよ", "Develop");
        return treeData5;
    }

    public void RestoreReceptionContextData(AppData loadData, DEFINE_APP.RECEPTION.CUSTOMER customerType)
    {
        AppData appData = loadData["reception_context_param"];
        // Replaces the whole context; no earlier state is kept.
        receptionContext = new ReceptionContext();
        receptionContext.staminaRate = (int)appData["stamina_rate"];
        receptionContext.deckIndex = (int)appData["deck_index"];
        receptionContext.isEnableSelectDouble = (bool)appData["is_enable_SelectDouble"];
        receptionContext.attributeBonus = (int)appData["attribute_bonus"];
        AppData param = loadData["selected_customer_param"];
        ReceptionCustomerData selectedCustomer = new ReceptionCustomerData(param, customerType);
        AppData param2 = loadData["support_info_param"];
        ReceptionSupportInfo supportInfo = new ReceptionSupportInfo(param2);
        receptionContext.selectedCustomer = selectedCustomer;
        receptionContext.supportInfo = supportInfo;
        // Must run after supportInfo is assigned, because it writes the card into supportInfo.
        RestoreSupportUserCardData(loadData);
    }

    private void RestoreSupportUserCardData(AppData loadData)
    {
        AppData param = loadData["support_card_param"];
        UserCardData userCardData = new UserCardData(param);
        AppDebug.LogError("SupportCardData = " + userCardData, "Develop");
        // controller can be null here; the card is then only attached to supportInfo.
        if (controller != null)
        {
            controller.supportUserCardData = userCardData;
        }
        if (receptionContext != null)
        {
            receptionContext.supportInfo.SetUserLeaderCardData(userCardData);
        }
    }
}
