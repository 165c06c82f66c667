/// <summary>
/// Running flag, true from construction, that the prefab phase coroutines clear.
/// </summary>
public class CoroutineChecker
{
	public CoroutineChecker() {
		isDoing = true;
	}

	public bool isDoing { get; private set; }

	public void Start() {
		isDoing = true;
	}
	public void End () {
		isDoing = false;
	}
}
