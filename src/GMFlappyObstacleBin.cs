/*
 * A hazard that drifts left at the shared base speed and, on contact, hurts the player and lowers
 * the game speed.
 */
using UnityEngine;

public class GMFlappyObstacleBin : GMFlappyObstacle
{
    private float speed;
    private int damagePoint = 1;
    [SerializeField] GameObject pencile2Pref;

    void Start()
    {
    }

    public override void InitObstacle()
    {
        // The offset is added to the local y that was reset just before InitObstacle was called,
        // so the bin spawns within ±1 of its parent's height.
        float yPos = Random.Range(-1.0f, 1.0f);
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + yPos, transform.localPosition.z);
    }

    // Update is called once per frame
    public override void MoveToLeft()
    {
        speed = context.baseSpeed;
        // The object moves baseSpeed units per call. The step is not multiplied by frame time.
        transform.Translate(Vector2.left * speed);
    }

    public override void DoCollisionEvent()
    {
        DamagePlayer(damagePoint);
        context.DownSpeed();
    }
}
