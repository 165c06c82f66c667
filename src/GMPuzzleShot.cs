using UnityEngine;

/// <summary>
/// Base for input methods that report aim and fire as vectors to a SlingListener.
/// </summary>
public abstract class GMPuzzleShot : MonoBehaviour
{
	public interface SlingListener
	{
		void OnMove(Vector2 pos);
		void OnShot(Vector2 pos);
	}

	protected SlingListener listener;

	/// <summary>
	/// 終了時の通知処理
	/// </summary>
	/// <param name="listener">Listener.</param>
	public void SetListener(SlingListener listener)
	{
		this.listener = listener;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
