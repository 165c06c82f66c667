/*
 * Builds one drawn result from server data, casting the item type, id, glass effect pattern and
 * cut-in icon from integer fields. For ITEM results the id is replaced by the first entry of that
 * master item group. Rarity and the SSR and UR flags read the card master table and apply only to
 * cards. Voice setup is separate: SetAvailableVoice picks a random "cutin" voice, and
 * PlayVoiceCutin plays it if one was chosen.
 */
using System;
using System.Collections.Generic;

public class GachaAnimationUnitData
{
    public GachaAnimationUnitData(GachaAnimationData gachaAnimationData, AppData data, int index)
    {
        this.index = index;
        this.gachaAnimationData = gachaAnimationData;
        // These four keys are read directly without a ContainsKey check.
        this.itemType = (DEFINE_APP.ITEM_TYPE)((int)data["item_type"]);
        this.itemId = (int)data["item_id"];
        this.glassStatus = (DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN)((int)data["glass_effect_type"]);
        this.cutInIcon = (DEFINE_APP.GACHA.CUT_IN_CARD_ICON)((int)data["icon_status"]);

        if (this.IsItem())
        {
            // The loop breaks after one pass, so only the first entry in the group's enumeration
            // order is used; an empty group leaves itemId as the group id.
            foreach(var item in Cache.mst.itemGroup[this.itemId])
            {
                this.itemId = item.Value.itemId;
                break;
            }
        }

    }

    public DEFINE_APP.ITEM_TYPE itemType { get; private set; }

    public int index { get; private set; }

    public int itemId { get; private set; }
    public DEFINE_APP.GACHA.GLASS_EFFECT_PATTERN glassStatus { get; private set; }
    public DEFINE_APP.GACHA.CUT_IN_CARD_ICON cutInIcon { get; private set; }
    public Dictionary<string, List<MstCharaVoiceData>> availableVoice { get; private set; }
    public MstCharaVoiceData charaVoice { get; private set; }

    public DEFINE_APP.CARD.RARITY rarity 
    { 
        get
        {
            if (!this.IsCard()) 
            {
                // Reading rarity on a non-card throws, so isOverSSR and isOverUR call IsCard first
                // and the && stops before rarity is read.
                throw new Exception(); 
            }
            return (DEFINE_APP.CARD.RARITY)Cache.mst.card[this.itemId].rarityId;
        }
    }
    
    /// <summary>
    /// Compares the underlying int values, so any rarity numbered at or above SSR counts.
    /// </summary>
    public bool isOverSSR { get { return this.IsCard() && (int)this.rarity >= (int)DEFINE_APP.CARD.RARITY.SSR; } }
    public bool isOverUR { get { return this.IsCard() && (int)this.rarity >= (int)DEFINE_APP.CARD.RARITY.UR; } }

    public GachaAnimationData gachaAnimationData { get; private set; }

    public bool IsCard()
    {
        return this.itemType.Equals(DEFINE_APP.ITEM_TYPE.CARD);
    }

    public bool IsItem()
    {
        return this.itemType.Equals(DEFINE_APP.ITEM_TYPE.ITEM);
    }

    public void SetAvailableVoice(Dictionary<string, List<MstCharaVoiceData>> availableVoice)
    {
        this.availableVoice = availableVoice;
        this.charaVoice = AppMgrs.voice.Random(this.availableVoice, "cutin");
    }

    public void PlayVoiceCutin()
    {
        // charaVoice stays null until SetAvailableVoice runs, or if no voice was picked, and then
        // nothing plays.
        if (this.charaVoice != null)
        {
            AppMgrs.audio.PlayVoice(this.charaVoice.cueName, null, Cache.CACHE_TYPE.PANEL);
        }
    }
}
