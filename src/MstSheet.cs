/*
 * Holds a sheet's sixteen panel ids. GetPanelDataList resolves each id to its cocktail road panel
 * master from Cache.mst.cocktailRoadPanel, keeping the position order. Any id of zero or less
 * becomes null instead of being looked up.
 */
using UnityEngine;

public class MstSheet : MstBaseData
{
    public MstSheet(AppData data)
    {
        SetData(data);
    }

    public int id { get; private set; }
    /// <summary>
    /// panel1 to panel16 are read in SetData and mapped in this same order by GetPanelDataList.
    /// </summary>
    public int panel1 { get; private set; }
    public int panel2 { get; private set; }
    public int panel3 { get; private set; }
    public int panel4 { get; private set; }
    public int panel5 { get; private set; }
    public int panel6 { get; private set; }
    public int panel7 { get; private set; }
    public int panel8 { get; private set; }
    public int panel9 { get; private set; }
    public int panel10 { get; private set; }
    public int panel11 { get; private set; }
    public int panel12 { get; private set; }
    public int panel13 { get; private set; }
    public int panel14 { get; private set; }
    public int panel15 { get; private set; }
    public int panel16 { get; private set; }

    public override void SetData(AppData appData)
    {
        this.id = (int)appData["sheet_id"];
        this.panel1 = (int)appData["panel1"];
        this.panel2 = (int)appData["panel2"];
        this.panel3 = (int)appData["panel3"];
        this.panel4 = (int)appData["panel4"];
        this.panel5 = (int)appData["panel5"];
        this.panel6 = (int)appData["panel6"];
        this.panel7 = (int)appData["panel7"];
        this.panel8 = (int)appData["panel8"];
        this.panel9 = (int)appData["panel9"];
        this.panel10 = (int)appData["panel10"];
        this.panel11 = (int)appData["panel11"];
        this.panel12 = (int)appData["panel12"];
        this.panel13 = (int)appData["panel13"];
        this.panel14 = (int)appData["panel14"];
        this.panel15 = (int)appData["panel15"];
        this.panel16 = (int)appData["panel16"];
    }

    /// <summary>
    /// Returns a new array of 16 entries, where index i holds the master for panel(i+1). For
    /// example, panel1=12 and panel2=0 give [cocktailRoadPanel[12], null, ...].
    /// </summary>
    public MstCocktailRoadPanelData[] GetPanelDataList()
    {
        // Only ids greater than 0 are looked up; 0 or a negative id skips the cache and yields
        // null.
        var mstPanelData1 = this.panel1 > 0 ? Cache.mst.cocktailRoadPanel[this.panel1] : null;
        var mstPanelData2 = this.panel2 > 0 ? Cache.mst.cocktailRoadPanel[this.panel2] : null;
        var mstPanelData3 = this.panel3 > 0 ? Cache.mst.cocktailRoadPanel[this.panel3] : null;
        var mstPanelData4 = this.panel4 > 0 ? Cache.mst.cocktailRoadPanel[this.panel4] : null;
        var mstPanelData5 = this.panel5 > 0 ? Cache.mst.cocktailRoadPanel[this.panel5] : null;
        var mstPanelData6 = this.panel6 > 0 ? Cache.mst.cocktailRoadPanel[this.panel6] : null;
        var mstPanelData7 = this.panel7 > 0 ? Cache.mst.cocktailRoadPanel[this.panel7] : null;
        var mstPanelData8 = this.panel8 > 0 ? Cache.mst.cocktailRoadPanel[this.panel8] : null;
        var mstPanelData9 = this.panel9 > 0 ? Cache.mst.cocktailRoadPanel[this.panel9] : null;
        var mstPanelData10 = this.panel10 > 0 ? Cache.mst.cocktailRoadPanel[this.panel10] : null;
        var mstPanelData11 = this.panel11 > 0 ? Cache.mst.cocktailRoadPanel[this.panel11] : null;
        var mstPanelData12 = this.panel12 > 0 ? Cache.mst.cocktailRoadPanel[this.panel12] : null;
        var mstPanelData13 = this.panel13 > 0 ? Cache.mst.cocktailRoadPanel[this.panel13] : null;
        var mstPanelData14 = this.panel14 > 0 ? Cache.mst.cocktailRoadPanel[this.panel14] : null;
        var mstPanelData15 = this.panel15 > 0 ? Cache.mst.cocktailRoadPanel[this.panel15] : null;
        var mstPanelData16 = this.panel16 > 0 ? Cache.mst.cocktailRoadPanel[this.panel16] : null;

        // Empty slots stay in the array as nulls, so callers get 16 entries and must check each
        // one for null.
        var arr = new MstCocktailRoadPanelData[] {
            mstPanelData1, mstPanelData2, mstPanelData3, mstPanelData4,
            mstPanelData5, mstPanelData6, mstPanelData7, mstPanelData8,
            mstPanelData9, mstPanelData10, mstPanelData11, mstPanelData12,
            mstPanelData13, mstPanelData14, mstPanelData15, mstPanelData16
        };

        return arr;
    }
}
