/// <summary>
/// Sceneが持つMonoBehaviorを持つ
/// </summary>
public class OtoGameSceneMonoManager : SceneMonoManager
{
	/// <summary>
	/// Not read or written by any code in this class.
	/// </summary>
	private ResourceAccess access = null;
}
