/*
 * A pickup that scrolls toward the player. score and speedUp are set in the inspector and read by
 * the character on contact, and Play sets the item kind. While the game runs, the item spins and
 * moves through the base Move.
 */
using UnityEngine;

public class GMRunnerItem : GMRunnerAnimationBase
{

    [SerializeField]
    private int score;
    [SerializeField]
    private float speedUp;

    private GMRunnerContext context;
    public GMRunnerConstant.ITEM item;

    public int GetScore()
    {
        return score;
    }
    public float GetSpeedUP()
    {
        return speedUp;
    }


    public override void Play(GMRunnerContext context, GMRunnerConstant.ITEM item)
    {
        this.context = context;
        this.item = item;
    }

    private void Update()
    {

        if (context == null)
        {
            return;
        }

        if (!context.gameStatus.isStop)
        {
            ItemRotation();
            Move(context.gameStatus.speed);
        }
    }

    private void ItemRotation()
    {
        // Scaling x by -cos(4t) flips the sprite between -1 and 1, so it looks like it is turning;
        // at t = 0 the scale is -1.
        transform.localScale = new Vector3(-Mathf.Cos(Time.time * 4), 1, 1);
    }

   

    private void ItemMove()
    {
        Vector3 position = this.transform.localPosition;
        if (position.z >= -14)
        {
            position.z -= (context.gameStatus.speed + Time.deltaTime);
            this.transform.localPosition = position;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

}
