/*
 * A spinning star that, when taken, turns on invincible mode, raises the speed level by one and
 * plays the invincibility particle of the colliding object's GMZigZagLocomotionPlayer, which that
 * object must carry.
 */
using UnityEngine;

public class GMZigZagItemStar : GMZigZagItem {
    protected override void OnStart () { }

    protected override void UpdateWaiting () {
        transform.eulerAngles += new Vector3 ( 0, -5, 0 );
    }

    protected override void OnTake (Collision collision) {

        //  無敵にする
        context.SetInvinsibleMode ( true );

		GMZigZagLocomotionPlayer player = collision.gameObject.GetComponent<GMZigZagLocomotionPlayer>();
        // スピードを1段階あげる
        context.SetSpeedLevel ( context.lvSpeed+1 );
		player.invinsibleParticle.Play();
    }
}
