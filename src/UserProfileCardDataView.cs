/*
 * Shows a card in a profile. After the base card setup it either shows the max-level marker with
 * an empty level label, or fills the level label from FORMAT_CARD_LEVEL with the current level and
 * the max level, in that order.
 */
using System;

public class UserProfileCardDataView : CardDataView
{
    public void Init(MstCardData mstCardData, Action<BaseDataView> callbackOnTap, Action<BaseDataView> callbackOnLongTap,
        int cardLevel, bool isLevelMax = false)
    {
        base.Init(mstCardData, callbackOnTap, callbackOnLongTap);

        string[] charaArgs = new string[] { cardLevel.ToString(), mstCardData.maxLevel.ToString() };

        if (isLevelMax)
        {
            UtilComponent.SetLabel(this.txtCardLevel, string.Empty);
            UtilComponent.SetActive(objCardLevelMax, true);
        }
        else
        {
            UtilComponent.SetLabel(this.txtCardLevel, string.Format(this.FORMAT_CARD_LEVEL, charaArgs));
            UtilComponent.SetActive(objCardLevelMax, false);
        }
    }
}
