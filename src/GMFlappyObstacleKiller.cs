/*
 * A fast, double-size hazard that starts at the lower base point and moves left faster than the
 * other objects. On contact it hurts the player and slows the game.
 */
using UnityEngine;

public class GMFlappyObstacleKiller : GMFlappyObstacle
{
    private float killerSpeed;
    private float killerPosition; 
    private float speed;
    private int damagePoint = 1;


    void Start()
    {
    }

    public override void InitObstacle()
    {
        transform.position = obstacleUnderBasePosObj.transform.position;
        transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
    }

    // Update is called once per frame
    public override void MoveToLeft()
    {
        // A new speed is drawn every frame, so the motion jitters. For example, a baseSpeed of 0.1
        // gives 0.15 to 0.2 units per frame.
        speed = Random.Range( context.baseSpeed * 1.5f, context.baseSpeed * 2.0f);
        gameObject.transform.Translate(Vector2.left * speed);
    }

    public override void DoCollisionEvent()
    {
        DamagePlayer(damagePoint);
        context.DownSpeed();
    }
}
