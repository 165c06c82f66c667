using UnityEngine;

public class Jump : MonoBehaviour {

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {

		Animator animator = gameObject.GetComponent<Animator>();
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);

		//ジャンプのアニメーション
		if (Input.GetKeyDown("space")){
			animator.SetBool("Jump",true);
		}
		// The flag is cleared once the state is entered, so a single key press plays the animation
		// just once.
		if (info.IsName("Locomotion0.JUMP00")){
			animator.SetBool("Jump",false);
		}

		//ダメージのアニメーション
		if (Input.GetKeyDown("z")){
			animator.SetBool("Motion",true);
		}
		// The same one-shot reset, applied to the damage motion.
		if (info.IsName("Locomotion0.DAMAGED00")){
			animator.SetBool("Motion",false);
		}

	}
}
