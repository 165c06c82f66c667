/*
 * Builds one present-box entry from a server AppData record, reads each optional key only when it
 * is present, and formats dates for display. Entries flagged as other items keep just the item,
 * type, message and received flag.
 */
using UnityEngine;
using System;

public class PresentData
{
    string _receivedAt;
    /// <summary>プレゼントボックスのユニークID</summary>
    public long presentUniqueId { get; private set; }
    /// <summary>アイテムタイプ</summary>
    public int itemType { get; private set; }
    /// <summary>プレゼントボックスに表示するメッセージ</summary>
    public string message { get; private set; }
    /// <summary>受け取り済みかどうか</summary>
    public int isReceived { get; private set; }
    /// <summary>限界突破状態(-1:対象外、カード以外の種別の限界突破状態でセットされる) </summary>
    public int overlimitStatus { get; private set; }
    /// <summary>受取日時 表示用変換済み</summary>
    public string receivedAt { get { return string.IsNullOrEmpty(_receivedAt) ? GetFormatedDate(DateTime.Now.ToString()) : _receivedAt; } }
    /// <summary>有効期限</summary>
    public string expireDateStr { get; private set; }

    public string logExpireDate { get; private set; }

    /// <summary>取得日時</summary>
    public DateTime createdDate { get; private set; }
    /// <summary>取得日時, 表示用文字列</summary>
    public string createdDateStr { get; private set; }

    /// <summary>受け取り可能かどうか</summary>
    public bool isReceivable { get; private set; }
    /// <summary>受け取り不可のときのダイアログ用alert</summary>
    public string alert { get; private set; }

    /// <summary>プレゼント受け渡し成功 or 失敗</summary>
    public bool isReceiveSuccess { get; private set; }

    public string prefabPath
    {
        get
        {
            return "Prefabs/Parts/PresentBox/PresentDataView";
        }
    }

    public ItemInfo itemInfo { get; private set; }

    /// <summary>
    /// item_type is read without a key check, so it must be present; the other fields keep their
    /// defaults when their keys are missing.
    /// </summary>
    public PresentData(AppData appData, bool isReceiveSuccess = true, bool isOtherItem = false)
    {
        itemInfo = new ItemInfo(appData);
        itemType = (int)appData["item_type"];
        if (appData.ContainsKey("message"))
        {
            message = (string)appData["message"];
        }
        if (appData.ContainsKey("is_received"))
        {
            isReceived = (int)appData["is_received"];
        }

        this.isReceiveSuccess = isReceiveSuccess;
        // Other items stop here, so their overlimitStatus stays 0 instead of the -1 set when the
        // key is missing.
        if (isOtherItem) return;

        if (appData.ContainsKey("id"))
        {
            presentUniqueId = (long)appData["id"];
        }
        if (appData.ContainsKey("is_receivable"))
        {
            // Only the value 1 counts as receivable; 0 or any other number gives false.
            isReceivable = (int)appData["is_receivable"] == 1;
        }
        if (appData.ContainsKey("alert"))
        {
            alert = (string)appData["alert"];
        }
        if (appData.ContainsKey("overlimit_status"))
        {
            overlimitStatus = (int)appData["overlimit_status"];
        }
        else
        {
            overlimitStatus = -1;
        }
        if (appData.ContainsKey("expired_at"))
        {
            expireDateStr = (string)appData["expired_at"];
        }
        if (appData.ContainsKey("created_at"))
        {
            createdDate = (DateTime)appData["created_at"];
            // The format gives month and day without leading zeros and a 24-hour time.
            createdDateStr = createdDate.ToString("yyyy/M/d HH:mm");
        }
        if (appData.ContainsKey("received_at"))
        {
            _receivedAt = GetFormatedDate((string)appData["received_at"]);
        }
    }

    private string GetFormatedDate(string time)
    {
        // Null or empty input gives an empty string; any other input must parse as a date, or
        // DateTime.Parse throws.
        if (string.IsNullOrEmpty(time))
        {
            return string.Empty;
        }
        return DateTime.Parse(time).ToString("yyyy/M/d HH:mm");
    }
}
