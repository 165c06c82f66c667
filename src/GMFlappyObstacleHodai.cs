/*
 * A hazard that starts at the lower base point, scrolls left at the base speed, and on contact
 * hurts the player and slows the game.
 */
using UnityEngine;

public class GMFlappyObstacleHodai : GMFlappyObstacle
{
    private float speed;

    private int damagePoint = 1;

    void Start()
    {
    }

    // Update is called once per frame
    public override void MoveToLeft()
    {
        speed = context.baseSpeed;
        gameObject.transform.Translate(Vector2.left * speed);
    }

    public override void InitObstacle()
    {
        // The world position overrides the local reset done by the spawner, so the prefab always
        // starts exactly on the lower base marker.
        transform.position = obstacleUnderBasePosObj.transform.position;
    }

    public override void DoCollisionEvent()
    {
        DamagePlayer(damagePoint);
        context.DownSpeed();
    }
}
