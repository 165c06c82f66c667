/*
 * Animator state behaviour whose enter hook is empty, so entering the state changes nothing.
 */
using UnityEngine;

public class AdvSettingNewBackground : StateMachineBehaviour
{
    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
    }
}
