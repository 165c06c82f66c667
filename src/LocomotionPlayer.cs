using UnityEngine;

/// <summary>
/// ロコモーションプレイヤー
/// </summary>
[RequireComponent(typeof(Animator))]
public class LocomotionPlayer : MonoBehaviour {
    
    /// <summary>
    /// アニメーター
    /// </summary>
    protected  Animator animator;

    /// <summary>
    /// スピード
    /// </summary>
    float speed;

    /// <summary>
    /// 傾き
    /// </summary>
    float direction;

    /// <summary>
    /// 移動数値変化
    /// </summary>
    private Locomotion locomotion;                                         

	// Use this for initialization
	void Start () {
        animator = GetComponent<Animator>();
        locomotion = new Locomotion(animator);
	}
	
	// Update is called once per frame
	void Update () {
        // Skipped when there is no animator or no camera tagged MainCamera.
        if (animator && Camera.main) {
            JoystickToEvents.Do(transform, Camera.main.transform, ref speed, ref direction);

            // Scales back out: speed 0..1 becomes 0..6, and direction -1..1 becomes -180..180
            // degrees.
            locomotion.Do(speed * 6, direction * 180);
        }
	}
}
