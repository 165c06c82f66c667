/*
 * A pickup that scrolls left at the base speed and restores one hit point, up to a maximum of 3.
 */
using UnityEngine;

public class GMFlappyObstacleHPRecovery : GMFlappyObstacle
{
    private float speed;
    private int plusHP = 1;

    

    public override void InitObstacle()
    {
        SetRandomPosition();
    }

    // Update is called once per frame
    public override void MoveToLeft()
    {
        speed = context.baseSpeed;
        transform.Translate(Vector2.left * speed);
    }

    public override void DoCollisionEvent()
    {
        // At 3 HP or more the pickup is still used up, but no sound plays and HP does not change.
        // For example, 2 HP becomes 3, while 3 stays at 3.
        if (context.playerHP < 3)
        {
            mainGame.GetComponent<GMFlappySoundMgr>().PlayHPRecoverSound();
            context.playerHP += plusHP;
        }
        GameObject.Destroy(this.gameObject);
    }
}
