/// <summary>
/// Sceneが持つMonoBehaviorを持つ
/// </summary>
public class MainSceneMonoManager : SceneMonoManager
{
	
}
