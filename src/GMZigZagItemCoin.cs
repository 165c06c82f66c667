/*
 * A coin that spins 5 degrees per frame about the y axis while waiting; taking it only adds the
 * base score.
 */
using UnityEngine;

public class GMZigZagItemCoin : GMZigZagItem {
    protected override void OnStart () { }

    protected override void UpdateWaiting () {
        transform.eulerAngles += new Vector3 ( 0, -5, 0 );
    }

    protected override void OnTake (Collision collision) {
    }
}
