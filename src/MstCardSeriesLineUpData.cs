/*
 * Holds one row linking a card to a series with a sort position, plus getters that resolve both
 * ids through Cache.mst.
 */
using UnityEngine;

public class MstCardSeriesLineupData : MstBaseData
{
	public MstCardSeriesLineupData (AppData data)
	{
		SetData (data);		
	}

	public int id{get; private set;}
	public int seriesId{get; private set;}
	public int cardId{get; private set;}
	public int sortNo{get; private set;}

	/// <summary>
	/// Both getters index the cache on every read, so seriesId and cardId must exist in their
	/// tables.
	/// </summary>
	public MstCardSeriesData mstCardSeriesData{get{ return Cache.mst.cardSeries [seriesId];}}
	public MstCardData mstCardData{get{ return Cache.mst.card [cardId];}}

	override public void SetData (AppData cardParam)
	{
		id = (int)cardParam ["id"];
		seriesId = (int)cardParam ["series_id"];
		cardId = (int)cardParam ["card_id"];
		sortNo = (int)cardParam ["sort_no"];
	}
}
