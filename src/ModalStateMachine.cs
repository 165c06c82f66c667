/*
 * Two animator state behaviours pass the end of a modal's open or close animation state to the
 * ModalController on the animator's own GameObject; an animator without one is ignored.
 */
using UnityEngine;

/// <summary>
/// Closeアニメーター用
/// このStateがExitしたら、ModalのAnimExitCloseState()が発火する
/// </summary>
public class ModalCloseStateMachine : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        ModalController mView = animator.GetComponent<ModalController>();
        if (mView != null)
        {
            // Fires on leaving the state, so the controller learns that the close state has ended.
            mView.AnimExitCloseState();
        }

        base.OnStateExit(animator, stateInfo, layerIndex);
    }
}

/// <summary>
/// Openアニメーター用
/// このStateがExitしたら、ModalのOnOpened()が発火する
/// </summary>
public class ModalOpenStateMachine : StateMachineBehaviour
{

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        ModalController mView = animator.GetComponent<ModalController>();
        if (mView != null)
        {
            mView.OnOpened();
        }

        base.OnStateExit(animator, stateInfo, layerIndex);
    }
}
