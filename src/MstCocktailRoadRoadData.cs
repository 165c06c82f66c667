using UnityEngine;

public class MstCocktailRoadRoadData : MstBaseData
{
	public MstCocktailRoadRoadData(AppData data) 
	{
		SetData(data);
	}

	/// <summary> ロードID. </summary>
	public int roadlId { get; private set; }

	/// <summary> ロード名. </summary>
	public string roadName { get; private set; }

	/// <summary> 背景画像URL. </summary>
	public string imageUrl { get; private set; }

	/// <summary>
	/// MstCocktailRoadRoadデータを詰める
	/// </summary>
	/// <param name="roadParam">AppData.</param>
	public override void SetData(AppData roadParam) 
	{
		// The property name keeps the extra 'l' (roadlId); callers depend on this spelling.
		roadlId = (int)roadParam["road_id"];
		roadName = (string)roadParam["road_name"];
		imageUrl = (string)roadParam["image_url"];
	}

}
