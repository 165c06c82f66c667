/*
 * Holds the settings for one gacha draw. The door effect type comes from the server data and is
 * WHITE when the key is absent. An order counts as platinum when it is paid with CRYSTAL or
 * ONLY_PAID_CRYSTAL. The class also holds the list of drawn units. On its first call,
 * GetCutInIconIndex builds a map from card id to a sorted list of icons, and each later call takes
 * the smallest remaining icon for that card. All units should be added before that first call,
 * because the map is never rebuilt.
 */
using MiniJSON;
using System.Collections.Generic;

public class GachaAnimationData
{
    public GachaAnimationData(GachaShopInfo gachaShopInfo, AppData data)
    {
        this.doorEffectType = DEFINE_APP.GACHA.DOOR_EFFECT_TYPE.WHITE;
        if (data.ContainsKey("door_effect_type"))
        {
            this.doorEffectType = (DEFINE_APP.GACHA.DOOR_EFFECT_TYPE)((int)data["door_effect_type"]);
        }
        DEFINE_APP.GACHA.GACHA_CONSUME_TYPE consumeType = gachaShopInfo.mstGachaShopData.consumeType;

        this.isPlatinumOrder = 
            consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.CRYSTAL) ||
            consumeType.Equals(DEFINE_APP.GACHA.GACHA_CONSUME_TYPE.ONLY_PAID_CRYSTAL);

        this.unitList = new List<GachaAnimationUnitData>();
    }

    public List<GachaAnimationUnitData> unitList { get; private set; }

    public bool isPlatinumOrder { get; private set; }

    /// <summary>
    /// An empty unit list also counts as a single draw.
    /// </summary>
    public bool isSingleGacha { get { return this.unitList.Count <= 1; } }

    public DEFINE_APP.GACHA.DOOR_EFFECT_TYPE doorEffectType { get; private set; }

    public void AddGachaAnimationUnit(GachaAnimationUnitData unit)
    {
        // GachaAnimationUnitData does not override Equals, so only the same instance is skipped;
        // separate units with identical data are both added.
        if (this.unitList.Contains(unit))
        {
            return;
        }

        this.unitList.Add(unit);
    }

    Dictionary<int, List<int>> cutInIconDict = null;

    public int GetCutInIconIndex(int cardId)
    {
        if (this.cutInIconDict == null) 
        {
            InitializeCutInDictionary();
        }

        if (!this.cutInIconDict.ContainsKey(cardId))
        {
            return 0;
        }

        if (this.cutInIconDict[cardId].Count.Equals(0))
        {
            AppDebug.LogError("ERROR", "Develop");
            return 0;
        }

        int returnIcon = this.cutInIconDict[cardId][0];
        this.cutInIconDict[cardId].RemoveAt(0);
        return returnIcon;
    }

    private void InitializeCutInDictionary()
    {
        this.cutInIconDict = new Dictionary<int, List<int>>();

        for (int i = 0; i < this.unitList.Count; i++)
        {
            // Only CARD units get cut-in icons; other item types never enter the map.
            if (!this.unitList[i].itemType.Equals(DEFINE_APP.ITEM_TYPE.CARD))   { continue; }

            if (!this.cutInIconDict.ContainsKey(this.unitList[i].itemId))
            {
                this.cutInIconDict.Add(this.unitList[i].itemId, new List<int>());
            }

            this.cutInIconDict[this.unitList[i].itemId].Add((int)this.unitList[i].cutInIcon); 
        }

        foreach (var pair in this.cutInIconDict)
        {
            pair.Value.Sort();
        }
    }
}
