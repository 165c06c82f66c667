/*
 * When its animator state exits, clears the AdvCommand's busy and background-change flags on the
 * same GameObject.
 */
using UnityEngine;
public class AdvOpenBackground : StateMachineBehaviour
{
    public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        AdvCommand advCmd = animator.GetComponent<AdvCommand>( );
        advCmd.isDoing = false;
        advCmd.isChengeBg = false;
    }
}
