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
        TreeData treeData = (TreeData)TreeData.Map;
        treeData["stamina_rate"] = (AppData)(TreeData)receptionContext.staminaRate;
        treeData["deck_index"] = (AppData)(TreeData)receptionContext.deckIndex;
        treeData["is_enable_SelectDouble"] = (AppData)(TreeData)receptionContext.isEnableSelectDouble;
        treeData["attribute_bonus"] = (AppData)(TreeData)receptionContext.attributeBonus;
        TreeData treeData2 = (TreeData)TreeData.Map;
        // leaveTime is stored as a string, not a number.
        treeData2["time_limit"] = (AppData)(TreeData)receptionContext.selectedCustomer.leaveTime.ToString();
        treeData2["battle_count"] = (AppData)(TreeData)receptionContext.selectedCustomer.receptionCount;
        if (receptionContext.selectedCustomer.mstCustomerParamSpecial != null)
        {
            treeData2["customer_param_id"] = (AppData)(TreeData)receptionContext.selectedCustomer.mstCustomerParamSpecial.customerParamId;
        }
        // If both params are set, mstCustomerParam wins because it is written second.
        if (receptionContext.selectedCustomer.mstCustomerParam != null)
        {
            treeData2["customer_param_id"] = (AppData)(TreeData)receptionContext.selectedCustomer.mstCustomerParam.customerParamId;
        }
        treeData2["current_hp"] = (AppData)(TreeData)receptionContext.selectedCustomer.customerCurrentHp;
        treeData2["max_hp"] = (AppData)(TreeData)receptionContext.selectedCustomer.customerMaxHp;
        TreeData treeData3 = (TreeData)TreeData.Map;
        // The support info and card maps store bools as 1 or 0. The reception map stores its bool
        // directly, and restore reads it back as bool.
        int num = receptionContext.supportInfo.isFollow ? 1 : 0;
        treeData3["is_follow"] = (AppData)(TreeData)num;
        treeData3["user_id"] = (AppData)(TreeData)receptionContext.supportInfo.userId;
        treeData3["rank"] = (AppData)(TreeData)receptionContext.supportInfo.rank;
        treeData3["main_deck_no"] = (AppData)(TreeData)receptionContext.supportInfo.mainDeckId;
        treeData3["main_leader_card_unique_id"] = (AppData)(TreeData)receptionContext.supportInfo.mainCenterCardUniqueId;
        treeData3["main_leader_card_id"] = (AppData)(TreeData)receptionContext.supportInfo.mainCenterCardId;
        treeData3["main_leader_card_lv"] = (AppData)(TreeData)receptionContext.supportInfo.mainCenterCardLevel;
        treeData3["main_leader_card_is_evolved"] = (AppData)(TreeData)receptionContext.supportInfo.mainCenterCardEvolCount;
        treeData3["main_leader_card_leader_skill_id"] = (AppData)(TreeData)receptionContext.supportInfo.mainCenterCardLeaderSkillId;
        treeData3["main_leader_card_action_skill_id"] = (AppData)(TreeData)receptionContext.supportInfo.mainCenterCardUniqueSkillId;
        treeData3["main_leader_card_attr_value_red"] = (AppData)(TreeData)receptionContext.supportInfo.mainCenterCardAttributeValueSmile;
        treeData3["main_leader_card_attr_value_blue"] = (AppData)(TreeData)receptionContext.supportInfo.mainCenterCardAttributeValueCool;
        treeData3["main_leader_card_attr_value_yellow"] = (AppData)(TreeData)receptionContext.supportInfo.mainCenterCardAttributeValuePassion;
        treeData3["nickname"] = (AppData)(TreeData)receptionContext.supportInfo.userName;
        treeData3["comment"] = (AppData)(TreeData)receptionContext.supportInfo.userComment;
        treeData3["my_game_id"] = (AppData)(TreeData)receptionContext.supportInfo.gameId;
        TreeData treeData4 = (TreeData)TreeData.Map;
        UserCardGameData userCardGameData = supportUserLeaderCardGameData;
        // card_unique_id holds the same cardId as card_id.
        treeData4["card_unique_id"] = (AppData)(TreeData)userCardGameData.userCardData.cardId;
        treeData4["user_id"] = (AppData)(TreeData)userCardGameData.userCardData.userId;
        treeData4["card_id"] = (AppData)(TreeData)userCardGameData.userCardData.cardId;
        treeData4["chara_id"] = (AppData)(TreeData)userCardGameData.userCardData.charaId;
        treeData4["lv"] = (AppData)(TreeData)userCardGameData.userCardData.level;
        treeData4["exp"] = (AppData)(TreeData)userCardGameData.userCardData.exp;
        treeData4["attr_value_red"] = (AppData)(TreeData)userCardGameData.userCardData.attributeValueRed;
        treeData4["attr_value_blue"] = (AppData)(TreeData)userCardGameData.userCardData.attributeValueBlue;
        treeData4["attr_value_yellow"] = (AppData)(TreeData)userCardGameData.userCardData.attributeValueYellow;
        int num2 = userCardGameData.userCardData.isLocked ? 1 : 0;
        treeData4["is_locked"] = (AppData)(TreeData)num2;
        treeData4["overlimit_count"] = (AppData)(TreeData)userCardGameData.userCardData.overlimitCount;
        int num3 = userCardGameData.userCardData.isEvolved ? 1 : 0;
        treeData4["is_evolved"] = (AppData)(TreeData)num3;
        treeData4["illust_type"] = (AppData)(TreeData)userCardGameData.userCardData.illustType;
        treeData4["max_lv"] = (AppData)(TreeData)userCardGameData.userCardData.maxLevel;
        treeData4["up_attr_value_red"] = (AppData)(TreeData)userCardGameData.userCardData.addAttributeValueRed;
        treeData4["up_attr_value_blue"] = (AppData)(TreeData)userCardGameData.userCardData.addAttributeValueBlue;
        treeData4["up_attr_value_yellow"] = (AppData)(TreeData)userCardGameData.userCardData.addAttributeValueYellow;
        treeData4["action_skill_lv"] = (AppData)(TreeData)userCardGameData.userCardData.actionSkillLv;
        // deck_no is always saved as 0.
        treeData4["deck_no"] = (AppData)(TreeData)0;
        TreeData treeData5 = (TreeData)TreeData.Map;
        treeData5["reception_context_param"] = (AppData)treeData;
        treeData5["selected_customer_param"] = (AppData)treeData2;
        treeData5["support_info_param"] = (AppData)treeData3;
        treeData5["support_card_param"] = (AppData)treeData4;
        // The customer type is saved as an int. Restore receives it as a parameter instead of
        // reading this key.
        treeData5["customer_type"] = (AppData)(TreeData)(int)receptionContext.selectedCustomer.customerType;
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
