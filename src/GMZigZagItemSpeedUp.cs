/*
 * On pickup, raises the context's speed level by one, besides adding the base score.
 */
using UnityEngine;

public class GMZigZagItemSpeedUp : GMZigZagItem {
    protected override void OnStart () { }

    protected override void OnTake (Collision collision) {
        context.SetSpeedLevel ( context.lvSpeed + 1 );
    }
}
