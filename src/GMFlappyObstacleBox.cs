/*
 * A plain hazard that scrolls left at the base speed, stays at the spot where it spawned, and
 * hurts the player and slows the game on contact.
 */
using UnityEngine;

public class GMFlappyObstacleBox : GMFlappyObstacle
{
    private float speed;
    private int damagePoint = 1;
    // Use this for initialization
    void Start ()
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
        return;
    }

    public override void DoCollisionEvent()
    {
        // The box is not destroyed on contact. Repeated hits are held back only by the ACTIVE
        // check in DamagePlayer.
        DamagePlayer(damagePoint);
        context.DownSpeed();
    }
}
