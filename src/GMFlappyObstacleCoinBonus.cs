/*
 * A double-size coin that starts the controller's MANY_COINS event when picked up. The controller
 * then rains ordinary coins for a few seconds.
 */
using UnityEngine;

public class GMFlappyObstacleCoinBonus : GMFlappyObstacle
{
    private float speed;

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
        SetRandomPosition();
        // This is set after SetRandomPosition, which resets the scale to 1, so the doubled size is
        // the one that stays.
        transform.localScale = new Vector3(2.0f,2.0f,2.0f);
    }

    public override void DoCollisionEvent()
    {
        mainGame.GetComponent<GMFlappySoundMgr>().PlayCoinSound();
        // Setting this public field switches the spawner's Update into its coin-burst branch on
        // the next frame. The normal spawn timer does not run during the burst.
        mainGame.GetComponent<GMFlappyObstacleController>().obstacleStatus = GMFlappyObstacleController.OBSTACLE_STATUS.MANY_COINS;
        Destroy(gameObject);
    }
}
