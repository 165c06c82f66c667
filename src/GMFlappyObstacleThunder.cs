/*
 * The hazard dropped by the thunder event. It appears at the upper base point and drifts left.
 * Contact damages the player without lowering the game speed.
 */
using UnityEngine;

public class GMFlappyObstacleThunder : GMFlappyObstacle
{
    private float killerSpeed;
    private float killerPosition;
    private float speed;
    private int damagePoint = 1;

    /// <summary>
    /// This only logs the name of whatever particle collider it hits. Damage comes only through the
    /// player's trigger calling DoCollisionEvent.
    /// </summary>
    private void OnParticleCollision(GameObject obj)
    {
        Debug.Log( "name " + obj.name );
    }

    void Start()
    {
    }

    public override void InitObstacle()
    {
        // The speed is captured once at spawn, so later changes to baseSpeed do not change how
        // fast this object moves.
        speed = context.baseSpeed;
        transform.position = obstacleUpperBasePosObj.transform.position;
    }

    // Update is called once per frame
    public override void MoveToLeft()
    {
        gameObject.transform.Translate(Vector2.left * speed);
    }

    public override void DoCollisionEvent()
    {
        DamagePlayer(damagePoint);
    }
}
