/// <summary>
/// Holds a grow panel's five sheet ids, both as separate properties and as an array for lookup by
/// sheet number.
/// </summary>
public class MstGrowPanel : MstBaseData
{
    public MstGrowPanel(AppData data)
    {
        SetData(data);
    }

    public int id { get; private set; }
    public int sheet1 { get; private set; }
    public int sheet2 { get; private set; }
    public int sheet3 { get; private set; }
    public int sheet4 { get; private set; }
    public int sheet5 { get; private set; }

    public int[] sheetIdArray { get; private set; }

    public override void SetData(AppData appData)
    {
        this.id = (int)appData["grow_panel_id"];
        this.sheet1 = (int)appData["sheet1"];
        this.sheet2 = (int)appData["sheet2"];
        this.sheet3 = (int)appData["sheet3"];
        this.sheet4 = (int)appData["sheet4"];
        this.sheet5 = (int)appData["sheet5"];

        // The array keeps sheet order, so index 0 is sheet1 and index 4 is sheet5.
        this.sheetIdArray = new int[]
        {
            sheet1, sheet2, sheet3, sheet4, sheet5
        };
    }

    public int GetSheetIdBySheetNum(int sheetNum)
    {
        // sheetNum is 1-based: 1 returns sheet1 and 5 returns sheet5. A value of 0 or 6 throws
        // IndexOutOfRangeException.
        return sheetIdArray[sheetNum - 1];
    }
}
