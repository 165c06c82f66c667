/*
 * Renders one present row on top of ItemInfoView: it chooses which date, alert and button parts
 * are visible, fills the text labels, and adds an overlimit rank to card names.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PresentDataView : ItemInfoView
{
    [SerializeField]
    Text txtMessage;

    [SerializeField]
    Text txtGetDate;

    /// <summary>期限</summary>
    [SerializeField]
    Text txtExpiryDate;

    /// <summary>受取日時</summary>
    [SerializeField]
    Text txtReceivedDate;

    [SerializeField]
    GameObject objAlertWrap;

    /// <summary>受取アラート表示</summary>
    [SerializeField]
    GameObject[] objAlerts;

    [SerializeField]
    Text txtAlert;

    [SerializeField]
    GameObject objGetDateParent;

    [SerializeField]
    GameObject objReceivedDateParent;

    [SerializeField]
    ButtonComponent receiveBtn;

    public virtual void Init(PresentData data, Action<object> callback = null, bool isNew = false, bool canReceieve = true, bool canDisplayAlert = true)
    {
        // An alert hides the receive button and the received date. canReceieve false turns the row
        // into a history view, showing the received date in place of the expiry and get date.
        bool isAlert = !string.IsNullOrEmpty(data.alert);
        UtilComponent.SetActive(txtExpiryDate, canReceieve);
        UtilComponent.SetActive(objGetDateParent, canReceieve);
        UtilComponent.SetActive(receiveBtn, canReceieve && !isAlert);
        UtilComponent.SetActive(objAlertWrap, canDisplayAlert && isAlert);
        UtilComponent.SetActive(objAlerts, canDisplayAlert && isAlert);
        UtilComponent.SetActive(objReceivedDateParent, !canReceieve && !isAlert);
        if (canReceieve) { receiveBtn.BtnInit(data, callback); }

        SetLabel(data);

        // A card at overlimit status 1 is always shown as new.
        isNew = isNew || (data.itemInfo.isCard && data.overlimitStatus == 1);
        base.Init(data.itemInfo, isNew);

        //限界突破ランク
        if (data.itemInfo.isCard && data.overlimitStatus > 0)
        {
            // Runs after base.Init so this label replaces the item detail text. Status 1 to 3
            // shows n/4 (2 gives 2/4), and 4 or more shows MAX.
            string rankText = "MAX";
            if (data.overlimitStatus < 4)
            {
                rankText = string.Format("{0}/{1}", data.overlimitStatus, 4);
            }

            string name = string.Format("{0} (限界突破{1})", data.itemInfo.itemName, rankText);
            UtilComponent.SetLabel(txtItemDetail, ITEM.GetDisplayCount(name, data.itemInfo.item, data.itemInfo.itemQty, itemDetailDisplayType, isDetailItemNameBreak));
        }
    }

    void SetLabel(PresentData data)
    {
        UtilComponent.SetLabel(txtMessage, data.message);
        UtilComponent.SetLabel(txtGetDate, data.createdDateStr);
        UtilComponent.SetLabel(txtExpiryDate, GetExpireSpan(data.expireDateStr));
        UtilComponent.SetLabel(txtReceivedDate, data.receivedAt);
        UtilComponent.SetLabel(txtAlert, data.alert);
        UtilComponent.SetLabelColor(txtAlert, DEFINE_APP.COLOR.emphasisRed);
    }

    string GetExpireSpan(string time)
    {
        // Empty or unparseable input returns null.
        if (string.IsNullOrEmpty(time)) { return null; }
        var val = new DateTime();
        if (!DateTime.TryParse(time, out val)) { return null; }
        var diffTime = val - DateTime.Now;

        const string format = "あと{0}{1}";
        // Shows only the largest nonzero unit of the remaining time: 1 day 5 hours gives 1 日, and
        // 3 hours 40 minutes gives 3 時間.
        if (diffTime.Days > 0)
        {
            return string.Format(format, diffTime.Days, "日");
        }
        else if (diffTime.Hours > 0)
        {
            return string.Format(format, diffTime.Hours, "時間");
        }
        else if (diffTime.Minutes > 0)
        {
            return string.Format(format, diffTime.Minutes, "分");
        }

        // Less than a minute left, or an already expired date, still shows one minute.
        return string.Format(format, 1, "分");
    }
}
