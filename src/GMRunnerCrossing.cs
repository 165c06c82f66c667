/*
 * Moves a crossing diagonally across the field while isPlay is set and the game is not stopped;
 * Play only stores the context. Past x of -18 it snaps back to its local origin, clears
 * isMoveCrossingObject so ChoiceObstacle stops forcing single lanes, and stops playing.
 */
using UnityEngine;

public class GMRunnerCrossing : GMRunnerAnimationBase
{

    private GMRunnerContext context;

    public bool isLeft { private get; set; }
    public bool isPlay { private get; set; }

    public override void Play(GMRunnerContext context)
    {
        this.context = context;
    }

    private void Start()
    {
    }

    private void Update()
    {

        if (context == null)
        {
            return;
        }

        if (!isPlay){
            return;
        }

        if (!context.gameStatus.isStop)
        {
            CrossingMove();
        }
    }




    private void CrossingMove()
    {
        Vector3 position = this.transform.localPosition;
        // Each frame x falls by 0.025 plus deltaTime and z by about 0.0139 plus deltaTime.
        position.x -= (0.025f + Time.deltaTime);
        position.z -= (0.01388889f + Time.deltaTime);
        if (position.x <= -18)
        {
            this.transform.localPosition = Vector3.zero;
            context.gameStatus.isMoveCrossingObject = false;
            this.isPlay = false;
        }
        else
        {
            this.transform.localPosition = position;
        }
    }

}
