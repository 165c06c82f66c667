/*
 * Advances a per-object animation clock. Initialize sets the speed, adds a random 0–1 second start
 * offset and starts playback. Update then adds frame time only while playing, and StopAnimation
 * and StartAnimation pause and resume the clock without resetting it.
 */
using UnityEngine;

public class GameAnimationTimeManager : MonoBehaviour {

	/// <summary>
	/// オブジェクトの速度(1秒何相移動するのか、1秒何回回転するか)
	/// </summary>
	[SerializeField]
	float baseSpeed;

	public float time{ get; private set; }
	private float currentTime;

	/// <summary>
	/// アニメーションが再生されているかどうか
	/// </summary>
	public bool isPlaying{ get; private set; }

	/// デバッグ再生かどうか
	[SerializeField]
	bool isDebugPlay = false;

	void Awake()
	{
		if( !isDebugPlay )
			return;
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Initialize( float baseSpeed )
	{
		this.baseSpeed = baseSpeed;

		//アニメーションずれ対策（ズレがないと見づらいので）
		currentTime = Random.Range( 0f , 1f );
	
		isPlaying = true;
	}

	/// <summary>
	/// アニメーションを止める
	/// </summary>
	public void StopAnimation()
	{
		isPlaying = false;
	}

	/// <summary>
	/// アニメーションを再生する
	/// </summary>
	public void StartAnimation()
	{
		isPlaying = true;
	}

	void Update()
	{
		if( !isPlaying )
			return;

		currentTime += Time.deltaTime;
		// The clock is scaled by speed: with speed 2 and 0.75 s accumulated (random offset
		// included), time becomes 1.5.
		time = currentTime * baseSpeed;
	}
}
