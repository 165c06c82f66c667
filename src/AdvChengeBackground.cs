/*
 * On entering its animator state, sets the background from the current scene, hides all listed
 * actors, resets any latest message and empties the actor dictionary.
 */
using UnityEngine;
public class AdvChengeBackground : StateMachineBehaviour
{
    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        AdvCommand command = animator.GetComponent<AdvCommand>( );

        command.adventureUi.SetBackground( command.currentMstScene );

        foreach ( var actorChara in command.advInfoMgr.actorCharaDic )
        {
            actorChara.Value.ActorHide( null );
        }

        if ( command.advInfoMgr.latestMessage != null )
        {
            command.advInfoMgr.latestMessage.Reset( );
        }

        // Emptied only after the loop, since hiding needs the entries.
        command.advInfoMgr.actorCharaDic.Clear( );
    }

}
