/*
 * Holds one gacha's master row: its id, order, type, description texts and image, name, start-dash
 * flag and availability window. A null open date or null close date means that side is unbounded.
 * SetData records this case in two flags and substitutes DateTime.MinValue or DateTime.MaxValue.
 * IsOpen uses those flags to pick the check against the current app time.
 */
using System;

public class MstGachaData : MstBaseData
{
    public MstGachaData(AppData data)
    {
        SetData(data);
    }

    public int gachaId { get; private set; }

    public int index { get; private set; }

    public DEFINE_APP.GACHA.GACHA_TYPE gachaType { get; private set; }

    public string descriptionTitle { get; private set; }

    public string descriptionBody { get; private set; }

    public string descriptionImageName { get; private set; }

    public string descriptionNotice { get; private set; }

    public string name { get; private set; }

    public DateTime openDate { get; private set; }
    private bool isAlreadyOpen = false;

    public DateTime closeDate { get; private set; }
    private bool isNeverClose = false;

    public bool isStartdash { get; private set; }

    public override void SetData(AppData mst)
    {
        gachaId = (int)mst["gacha_id"];
        index = (int)mst["index"];
        gachaType = (DEFINE_APP.GACHA.GACHA_TYPE)(int)mst["gacha_type"];
        descriptionTitle = (string)mst["description_title"];
        descriptionBody = (string)mst["description_body"];
        //多言語対応のためのキー名付変更
        descriptionImageName = (string)mst["description_image"];
        // With a non-empty description_image_name the path becomes "gacha/" plus that name, so
        // "abc" gives "gacha/abc". If that column is empty, or absent, the description_image value
        // stays.
        if (mst.ContainsKey("description_image_name"))
        {
            if (!string.IsNullOrEmpty((string)mst["description_image_name"]))
                descriptionImageName = "gacha/" + (string)mst["description_image_name"];
        }
        else
            descriptionImageName = (string)mst["description_image"];

        descriptionNotice = (string)mst["notice"];
        name = (string)mst["name"];

        // The open and close dates must be assigned after their flags, because the flags choose
        // between the sentinel dates and parsing.
        isAlreadyOpen = mst["open_date"].isNull;
        openDate = (isAlreadyOpen) ? DateTime.MinValue : GetMinDate(mst, "open_date");
        isNeverClose = mst["close_date"].isNull;
        closeDate = (isNeverClose) ? DateTime.MaxValue : GetMaxDate(mst, "close_date");

        // Only exactly 1 marks a start-dash gacha.
        isStartdash = ((int)mst["is_startdash"]).Equals(1);
    }

    public bool IsOpen()
    {
        // If both ends are unbounded, the gacha is always open. If only the close date is
        // unbounded, it is open once openDate is past. If only the open date is unbounded, it
        // stays open until closeDate passes.
        if (isAlreadyOpen && isNeverClose)
            return true;
        if (isNeverClose)
            return AppDateTime.IsPast(openDate);
        if (isAlreadyOpen)
            return !AppDateTime.IsPast(closeDate);
        // With both ends set, the result depends on AppDateTime.IsWithIn for the pair.
        return AppDateTime.IsWithIn(openDate, closeDate);
    }
}
