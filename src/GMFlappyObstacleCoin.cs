/*
 * A coin that spawns at a random height, scrolls left at the base speed, and on pickup plays the
 * coin sound and adds plusScore (10) to the score before removing itself.
 */
using UnityEngine;

public class GMFlappyObstacleCoin : GMFlappyObstacle
{
    private float speed;
    [SerializeField] AudioClip coinSound;

    int plusScore = 10;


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
    }

    public override void DoCollisionEvent()
    {
        mainGame.GetComponent<GMFlappySoundMgr>().PlayCoinSound();
        context.UpdateScore(plusScore);
        // The coin is destroyed at once so that the same coin cannot trigger a second trigger
        // event and be scored twice.
        Destroy(gameObject);
    }
}
