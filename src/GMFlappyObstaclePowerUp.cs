/*
 * A pickup at a random height that scrolls left at the base speed and, when touched, makes the
 * player invincible, plays a sound and removes itself.
 */
using UnityEngine;

public class GMFlappyObstaclePowerUp : GMFlappyObstacle
{

    private float speed;


    public override void InitObstacle()
    {
        SetRandomPosition();
    }

    // Update is called once per frame
    public override void MoveToLeft()
    {
        speed = context.baseSpeed;
        gameObject.transform.Translate(Vector2.left * speed);
    }

    public override void DoCollisionEvent()
    {
        GameObject player = mainGame.GetComponent<GMFlappyGameController>().player;
        // This sets the state directly, whatever state the player is in. The player's INVINSIBLE
        // step then runs the timer and returns the player to active.
        player.GetComponent<GMFlappyPlayer>().playerStatus = GMFlappyPlayer.PLAYER_STATUS.INVINSIBLE;

        mainGame.GetComponent<GMFlappySoundMgr>().PlayInvinsibleSound();
        Destroy(gameObject);
    }

}
