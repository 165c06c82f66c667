/*
 * Scrolls a fever-field decoration toward the camera at the current game speed through the base
 * Move. It stays idle until Play supplies a context, and while the game is stopped.
 */
using UnityEngine;

public class GMRunnerFever : GMRunnerAnimationBase
{

    GMRunnerContext context;

    public override void Play(GMRunnerContext context)
    {
        this.context = context;
    }


    private void Update()
    {

        if (context == null)
        {
            return;
        }

        if (!context.gameStatus.isStop)
        {
            Move(context.gameStatus.speed);
        }
    }

}
