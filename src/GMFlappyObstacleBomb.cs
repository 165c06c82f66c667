/*
 * A hazard that is thrown by physics instead of scrolling. After a short random delay it turns on
 * gravity and is pushed left and upward. Contact hurts the player and slows the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GMFlappyObstacleBomb : GMFlappyObstacle
{

    private int damagePoint = 1;
    private float bombPowerToLeft  = -300.0f;
    private float bombPowerToUp = 700.0f;
    
    public override void InitObstacle()
    {
        return;
    }

    void Start ()
    {
        // The coroutine is started by its name as a string, so renaming shoot without changing
        // this string stops the bomb from ever being launched.
        StartCoroutine("shoot");
    }

    private IEnumerator shoot()
    {
        float shootWaitTime = Random.Range(0.2f, 0.8f );
        yield return new WaitForSeconds(shootWaitTime);

        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 1.0f;
        // bombPowerToLeft is negative, so the push along transform.right sends the bomb leftward.
        // With no rotation it is a force of 300 to the left and 700 upward.
        rb.AddForce(transform.right * bombPowerToLeft);
        rb.AddForce(transform.up * bombPowerToUp);
    }

    public override void DoCollisionEvent()
    {
        DamagePlayer(damagePoint);
        context.DownSpeed();
    }

    /// <summary>
    /// The body is left empty, so the base Update moves nothing by hand. The off-screen check still
    /// destroys the bomb once the force carries it past the border.
    /// </summary>
    public override void MoveToLeft()
    {
        // Addforce で見た目の挙動を制御する
    }
    
}
