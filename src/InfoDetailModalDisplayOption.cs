/// <summary>
/// Carries a notice ID to the detail modal and fetches that notice's master data from the cache
/// when constructed.
/// </summary>
public class InfoDetailModalDisplayOption : ModalDisplayOption
{
	public long infoID{get; private set;}
	
	public MstInfoData mstInfoData{get; private set;}
	
	//情報をIDで保存する
	public InfoDetailModalDisplayOption(string prefabPath, long infoId)
	:base(prefabPath)
	{
		infoID = infoId;
		
		//cacheから取りだしておく
		mstInfoData = Cache.mst.info[infoID];
	}	
}
