/*
 * On pickup, calls OnDamage on the colliding object's GMZigZagLocomotionPlayer, besides adding the
 * base score.
 */
using UnityEngine;

public class GMZigZagItemTrushCan : GMZigZagItem {
    protected override void OnStart () { }

    protected override void OnTake (Collision collision) {
        collision.gameObject.GetComponent<GMZigZagLocomotionPlayer> ().OnDamage ();
    }
}
