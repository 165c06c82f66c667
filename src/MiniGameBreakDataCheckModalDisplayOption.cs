/// <summary>
/// Carries the interrupted mini game's ID to the check modal. The modal's prefab path is fixed in
/// the constructor.
/// </summary>
public class MiniGameBreakDataCheckModalDisplayOption : ModalDisplayOption
{
	public int minigameId{get; private set;}
	
	public MiniGameBreakDataCheckModalDisplayOption(int minigameId)
	:base("Prefabs/Modal/Common/MiniGameBreakDataCheckModal")
	{
		this.minigameId = minigameId;
	}
}
