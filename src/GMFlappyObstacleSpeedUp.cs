/*
 * A double-size pickup at a random height that scrolls left at the base speed and, when touched,
 * puts the game into its SPEED_UP status and removes itself.
 */
using UnityEngine;

public class GMFlappyObstacleSpeedUp : GMFlappyObstacle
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
        // Set after SetRandomPosition, which resets the scale to 1, so this is the scale that
        // stays.
        transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);

    }

    public override void DoCollisionEvent()
    {
        GMFlappyGameController controller = mainGame.GetComponent<GMFlappyGameController>();
        controller.SetGameStatus(GMFlappyGameController.GAME_STATUS.SPEED_UP);
        mainGame.GetComponent<GMFlappySoundMgr>().PlayInvinsibleSound();
        Destroy(gameObject);
    }
}
