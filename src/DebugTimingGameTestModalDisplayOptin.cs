/// <summary>
/// A modal option that only forwards the given prefab path to its base.
/// </summary>
public class DebugTimingGameTestModalDisplayOptin : ModalDisplayOption 
{
	public DebugTimingGameTestModalDisplayOptin(string prefabPath) : base (prefabPath)
	{
		
	}
}
