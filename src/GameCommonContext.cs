/*
 * Saves and restores a reception session. CreateSaveData flattens receptionContext, the chosen
 * customer, the support player's info and their leader card into nested TreeData maps under four
 * keys, plus customer_type. RestoreReceptionContextData reads those same keys back into a new
 * ReceptionContext. It then calls RestoreSupportUserCardData, which rebuilds the support card and
 * passes it to the controller and to supportInfo when each is present. The key names written and
 * read must stay in step for the round trip to work.
 */
using UnityEngine;

public class GameCommonContext
{
    /// <summary>
    /// Within this class only RestoreReceptionContextData assigns this, replacing any earlier
    /// context with a fresh one.
    /// </summary>
    public ReceptionContext receptionContext { get; protected set; }

    /// <summary>
    /// Not assigned within this class. While it is null, a restored support card reaches only
    /// receptionContext.supportInfo.
    /// </summary>
    public ReceptionGameBasePanelController controller { get; protected set; }

    /// <summary>
    /// Needs receptionContext, its selectedCustomer and supportInfo, and the argument's
    /// userCardData to be set. Each is dereferenced without a null check.
    /// </summary>
    public AppData CreateSaveData(UserCardGameData supportUserLeaderCardGameData)
    {
        // is_enable_SelectDouble is stored as a bool here and read back with a bool cast on
        // restore.
        TreeData receptionParam = TreeData.Map;
        receptionParam["stamina_rate"] = receptionContext.staminaRate;
        receptionParam["deck_index"] = receptionContext.deckIndex;
        receptionParam["is_enable_SelectDouble"] = receptionContext.isEnableSelectDouble;
        receptionParam["attribute_bonus"] = receptionContext.attributeBonus;
        TreeData customerParam = TreeData.Map;
        // leaveTime is written in its string form, unlike the other customer values.
        customerParam["time_limit"] = receptionContext.selectedCustomer.leaveTime.ToString();
        customerParam["battle_count"] = receptionContext.selectedCustomer.receptionCount;
        // When both a special and a normal customer param exist, the normal one is written second
        // and wins. With neither, customer_param_id is absent from the map.
        if (receptionContext.selectedCustomer.mstCustomerParamSpecial != null)
        {
            customerParam["customer_param_id"] = receptionContext.selectedCustomer.mstCustomerParamSpecial.customerParamId;
        }
        if (receptionContext.selectedCustomer.mstCustomerParam != null)
        {
            customerParam["customer_param_id"] = receptionContext.selectedCustomer.mstCustomerParam.customerParamId;
        }
        customerParam["current_hp"] = receptionContext.selectedCustomer.customerCurrentHp;
        customerParam["max_hp"] = receptionContext.selectedCustomer.customerMaxHp;
        TreeData supportInfoParam = TreeData.Map;
        // Flags in the support maps are written as 1 or 0 rather than as bools.
        supportInfoParam["is_follow"] = receptionContext.supportInfo.isFollow ? 1 : 0;
        supportInfoParam["user_id"] = receptionContext.supportInfo.userId;
        supportInfoParam["rank"] = receptionContext.supportInfo.rank;
        supportInfoParam["main_deck_no"] = receptionContext.supportInfo.mainDeckId;
        supportInfoParam["main_leader_card_unique_id"] = receptionContext.supportInfo.mainCenterCardUniqueId;
        supportInfoParam["main_leader_card_id"] = receptionContext.supportInfo.mainCenterCardId;
        supportInfoParam["main_leader_card_lv"] = receptionContext.supportInfo.mainCenterCardLevel;
        supportInfoParam["main_leader_card_is_evolved"] = receptionContext.supportInfo.mainCenterCardEvolCount;
        supportInfoParam["main_leader_card_leader_skill_id"] = receptionContext.supportInfo.mainCenterCardLeaderSkillId;
        supportInfoParam["main_leader_card_action_skill_id"] = receptionContext.supportInfo.mainCenterCardUniqueSkillId;
        supportInfoParam["main_leader_card_attr_value_red"] = receptionContext.supportInfo.mainCenterCardAttributeValueSmile;
        supportInfoParam["main_leader_card_attr_value_blue"] = receptionContext.supportInfo.mainCenterCardAttributeValueCool;
        supportInfoParam["main_leader_card_attr_value_yellow"] = receptionContext.supportInfo.mainCenterCardAttributeValuePassion;
        supportInfoParam["nickname"] = receptionContext.supportInfo.userName;
        supportInfoParam["comment"] = receptionContext.supportInfo.userComment;
        supportInfoParam["my_game_id"] = receptionContext.supportInfo.gameId;
        TreeData supportCardParam = TreeData.Map;
        // Only userCardData of the argument is read. RestoreSupportUserCardData rebuilds a
        // UserCardData from the map filled here.
        UserCardGameData userCardGameData = supportUserLeaderCardGameData;
        supportCardParam["card_unique_id"] = userCardGameData.userCardData.cardId;
        supportCardParam["user_id"] = userCardGameData.userCardData.userId;
        supportCardParam["card_id"] = userCardGameData.userCardData.cardId;
        supportCardParam["chara_id"] = userCardGameData.userCardData.charaId;
        supportCardParam["lv"] = userCardGameData.userCardData.level;
        supportCardParam["exp"] = userCardGameData.userCardData.exp;
        supportCardParam["attr_value_red"] = userCardGameData.userCardData.attributeValueRed;
        supportCardParam["attr_value_blue"] = userCardGameData.userCardData.attributeValueBlue;
        supportCardParam["attr_value_yellow"] = userCardGameData.userCardData.attributeValueYellow;
        supportCardParam["is_locked"] = userCardGameData.userCardData.isLocked ? 1 : 0;
        supportCardParam["overlimit_count"] = userCardGameData.userCardData.overlimitCount;
        supportCardParam["is_evolved"] = userCardGameData.userCardData.isEvolved ? 1 : 0;
        supportCardParam["illust_type"] = userCardGameData.userCardData.illustType;
        supportCardParam["max_lv"] = userCardGameData.userCardData.maxLevel;
        supportCardParam["up_attr_value_red"] = userCardGameData.userCardData.addAttributeValueRed;
        supportCardParam["up_attr_value_blue"] = userCardGameData.userCardData.addAttributeValueBlue;
        supportCardParam["up_attr_value_yellow"] = userCardGameData.userCardData.addAttributeValueYellow;
        supportCardParam["action_skill_lv"] = userCardGameData.userCardData.actionSkillLv;
        // deck_no is always saved as 0.
        supportCardParam["deck_no"] = 0;
        TreeData root = TreeData.Map;
        root["reception_context_param"] = receptionParam;
        root["selected_customer_param"] = customerParam;
        root["support_info_param"] = supportInfoParam;
        root["support_card_param"] = supportCardParam;
        // The customer type is saved as its integer value. Restore does not read this key itself;
        // it takes the type as a parameter, so the caller must supply it.
        root["customer_type"] = (int)receptionContext.selectedCustomer.customerType;
        AppDebug.LogError("データをSaveしましたよ", "Develop");
        return root;
    }

    /// <summary>
    /// Builds a new ReceptionContext from the keys CreateSaveData writes. A key renamed on only one
    /// side breaks the round trip.
    /// </summary>
    public void RestoreReceptionContextData(AppData loadData, DEFINE_APP.RECEPTION.CUSTOMER customerType)
    {
        AppData receptionParam = loadData["reception_context_param"];
        receptionContext = new ReceptionContext();
        receptionContext.staminaRate = (int)receptionParam["stamina_rate"];
        receptionContext.deckIndex = (int)receptionParam["deck_index"];
        receptionContext.isEnableSelectDouble = (bool)receptionParam["is_enable_SelectDouble"];
        receptionContext.attributeBonus = (int)receptionParam["attribute_bonus"];
        AppData customerParam = loadData["selected_customer_param"];
        // ReceptionCustomerData and ReceptionSupportInfo parse their own sub-maps, with
        // customerType coming from the caller.
        ReceptionCustomerData selectedCustomer = new ReceptionCustomerData(customerParam, customerType);
        AppData supportInfoParam = loadData["support_info_param"];
        ReceptionSupportInfo supportInfo = new ReceptionSupportInfo(supportInfoParam);
        receptionContext.selectedCustomer = selectedCustomer;
        receptionContext.supportInfo = supportInfo;
        // Must run after supportInfo is assigned above, since it writes the restored card into
        // receptionContext.supportInfo.
        RestoreSupportUserCardData(loadData);
    }

    private void RestoreSupportUserCardData(AppData loadData)
    {
        AppData supportCardParam = loadData["support_card_param"];
        // Built from the support_card_param map that CreateSaveData filled.
        UserCardData userCardData = new UserCardData(supportCardParam);
        AppDebug.LogError("SupportCardData = " + userCardData, "Develop");
        if (controller != null)
        {
            controller.supportUserCardData = userCardData;
        }
        // Always true when reached from RestoreReceptionContextData, which assigns
        // receptionContext first.
        if (receptionContext != null)
        {
            receptionContext.supportInfo.SetUserLeaderCardData(userCardData);
        }
    }
}
