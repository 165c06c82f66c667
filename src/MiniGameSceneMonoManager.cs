/// <summary>
/// Sceneが持つMonoBehaviorを持つ
/// </summary>
public class MiniGameSceneMonoManager : SceneMonoManager
{
	
}
