/*
 * Holds one card series row (id and title) and reports whether the current user owns every card
 * listed for that series.
 */
using UnityEngine;
using System.Collections.Generic;

public class MstCardSeriesData : MstBaseData
{
	public MstCardSeriesData (AppData data)
	{
		SetData (data);		
	}

	public int	seriesId{ get; private set;}
	public string seriesTitle{ get; private set;}

	/// <summary>
	/// Scans all lineup entries in Cache.mst.cardSeriesLineup[seriesId] against the user's
	/// cardIdDic; one unowned card makes it false, and a series with no lineup entries counts as
	/// complete.
	/// </summary>
	public bool isComplete
	{
		get {
			bool result = true;
			foreach (KeyValuePair<int,MstCardSeriesLineupData> line in Cache.mst.cardSeriesLineup[seriesId]) {
				if (!Cache.user.cardIdDic.ContainsKey (line.Value.cardId)) {
					result = false;
				}
			}
			return result;
		}
	}

	override public void SetData (AppData cardParam)
	{
		seriesId = (int)cardParam ["series_id"];
		seriesTitle = (string)cardParam ["series_title"];
	}
}
