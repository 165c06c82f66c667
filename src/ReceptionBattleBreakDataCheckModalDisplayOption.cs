/// <summary>
/// Carries the interrupted game's ID to the reception battle check modal. The prefab path is fixed
/// in the constructor.
/// </summary>
public class ReceptionBattleBreakDataCheckModalDisplayOption : ModalDisplayOption
{
	public int minigameId{get; private set;}
	
	public ReceptionBattleBreakDataCheckModalDisplayOption(int minigameId)
	:base("Prefabs/Modal/Common/ReceptionBattleBreakDataCheckModal")
	{
		this.minigameId = minigameId;
	}
}
