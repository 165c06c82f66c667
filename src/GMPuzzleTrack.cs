using UnityEngine;

/// <summary>
/// 移動ルート
/// </summary>
public abstract class GMPuzzleTrack
{
	public delegate void Goal();

	private Goal callback;

	public GMPuzzleTrack(Goal callback)
	{
		this.callback = callback;
	}

	/// <summary>
	/// Called by subclasses when the stream reaches the end of the track.
	/// </summary>
	protected void GoalTrack()
	{
		if(callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// 指定進捗の位置座標を返す
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="progress">進捗 ワールド座標</param>
	/// <param name="stream">進行方向</param>
	abstract public Vector3 GetPosition(float progress, out Vector3 stream);

	abstract public Vector3 GetStartPosition(out Vector3 dir);
	abstract public Vector3 GetGoalPosition();

	/// <summary>
	/// 進捗値
	/// </summary>
	abstract public float Length();
}
