/*
 * Holds shared state for the cocktail road screens: the current and selected sheet, the card being
 * enhanced with its chosen panel effect and voices, and per-sheet release progress. Its two static
 * helpers map a panel's effect type to a short label and to an outline color. Both switch over the
 * same eight effect types and fall back to an empty string or to black for any other value.
 */
using System.Collections.Generic;
using UnityEngine;

public class CocktailRoadContext
{
    public int currentSheetId;
    public int currentSheetNum;
    public int selectedSheetNum;

    // 開放状態保持用のint - init 記載
    public int sidePanelsCount;

    // 強化演出用
    public UserCardData userCardData;
    public int growPanelId;
    public DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE selectedPanelEffectType;
    /// <summary>
    /// Starts null, so code reading it must cope with a missing voice dictionary.
    /// </summary>
    public Dictionary<string, List<MstCharaVoiceData>> availableVoice = null;

    // シートの解放状況把握用 （開放したParnelのindexが格納される）
    public Dictionary<int, List<int>> sheetReleasedPaneIndexesDic = new Dictionary<int, List<int>>();
    // シートの解放状況を保持する （ 0 = 未解放、1 = 完成）
    public Dictionary<int, int> sheetStatusDic = new Dictionary<int, int>();
    /// <summary>
    /// Builds the short label shown on a panel. The three parameter-up types show the effect value
    /// with a plus sign, so a value of 15 gives "+15". The other five known types show a fixed word
    /// and never read the value. An unknown type returns an empty string.
    /// </summary>
    public static string GetPanelEffectText(MstCocktailRoadPanelData panelData)
    {
        int effectValue = 0;
        string panelEffectTitle = string.Empty;
        // The stored effect type is an int cast to the enum, so values outside the enum fall into
        // default.
        switch ((DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE)panelData.panelEffectData.panelEffectType)
        {
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.SWEET_PARAM_UP:
                effectValue = panelData.panelEffectData.panelEffectValue;
                panelEffectTitle = string.Format("+{0}", effectValue);
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.BITTER_PARAM_UP:
                effectValue = panelData.panelEffectData.panelEffectValue;
                panelEffectTitle = string.Format("+{0}", effectValue);
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.FRESH_PARAM_UP:
                effectValue = panelData.panelEffectData.panelEffectValue;
                panelEffectTitle = string.Format("+{0}", effectValue);
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.EVOUTION:
                panelEffectTitle = "覚醒";
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.SKILL_MAX_LV_UP:
                panelEffectTitle = "スキルLv";
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.GET_EPISODE:
                panelEffectTitle = "ストーリー";
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.GET_ROOM_ITEM:
                panelEffectTitle = "家具";
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.GET_AVATAR_ITEM:
                panelEffectTitle = "衣装";
                break;
            default:
                break;
        }

        return panelEffectTitle;
    }

    /// <summary>
    /// Picks the label outline color for the same effect types. Parameter types use the matching
    /// attribute color, the other known types use per-effect road constants, and an unknown type
    /// stays black.
    /// </summary>
    public static Color GetPanelOutlineColor(MstCocktailRoadPanelData panelData)
    {
        Color titleBorderColor = Color.black;
        switch ((DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE)panelData.panelEffectData.panelEffectType)
        {
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.SWEET_PARAM_UP:
                titleBorderColor = DEFINE_APP.COLOR.attrSweet;
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.BITTER_PARAM_UP:
                titleBorderColor = DEFINE_APP.COLOR.attrBitter;
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.FRESH_PARAM_UP:
                titleBorderColor = DEFINE_APP.COLOR.attrFresh;
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.EVOUTION:
                titleBorderColor = DEFINE_APP.COCKTAILROAD.TEXT_OUTLINE_COLOR_EVOLUTION;
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.SKILL_MAX_LV_UP:
                titleBorderColor = DEFINE_APP.COCKTAILROAD.TEXT_OUTLINE_COLOR_SKILL;
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.GET_EPISODE:
                titleBorderColor = DEFINE_APP.COCKTAILROAD.TEXT_OUTLINE_COLOR_EPISODE;
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.GET_ROOM_ITEM:
                titleBorderColor = DEFINE_APP.COCKTAILROAD.TEXT_OUTLINE_COLOR_ROOM_ITEM;
                break;
            case DEFINE_APP.COCKTAILROAD.PANLE_EFFECT_TYPE.GET_AVATAR_ITEM:
                titleBorderColor = DEFINE_APP.COCKTAILROAD.TEXT_OUTLINE_COLOR_CLOTH;
                break;
            default:
                break;
        }
        return titleBorderColor;
    }

}
