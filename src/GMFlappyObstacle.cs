/*
 * Base class for everything that scrolls toward the player: items, hazards and the thunder. Each
 * frame, unless the context is paused, it calls the subclass's MoveToLeft and destroys the object
 * once it is left of the border object. The spawner fills in the scene references and context and
 * then calls InitObstacle. The player calls DoCollisionEvent on contact. DamagePlayer applies a
 * hit through the shared context and player state.
 */
using UnityEngine;

public abstract class GMFlappyObstacle : MonoBehaviour
{
    public GameObject frameBorderObj;
    public GameObject obstacleUnderBasePosObj;
    public GameObject obstacleUpperBasePosObj;
    public GameObject mainGame;
    public GMFlappyContext context;


    private void Update()
    {
        // context is assigned by the spawner right after Instantiate, so it is already set when
        // Update first runs.
        if (context.isPause)
        {
            return;
        }
        MoveToLeft();

        //  画面外にでたら消す
        if (isOutofScreen())
        {
            Destroy(gameObject);
        }
    }

    public abstract void MoveToLeft();
        
    private bool isOutofScreen()
    {
        // This compares world x, not local x, so it still works for obstacles that are parented
        // under a moving or offset object.
        float borderPosition = frameBorderObj.transform.position.x;

        if (gameObject.transform.position.x < borderPosition)
        {
            return true;
        }

        return false;
    }

    public void SetRandomPosition()
    {
        // Places the object at local x 0 with a random y from -5 to 5 and scale 1. Subclasses call
        // this from InitObstacle, and some then change the scale.
        float yPos = Random.Range(-5.0f, 5.0f);
        transform.localPosition = new Vector3(0.0f, yPos, 0.0f);
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public void DamagePlayer(int damagePoint)
    {
        GameObject player = mainGame.GetComponent<GMFlappyGameController>().player;
        GMFlappyPlayer.PLAYER_STATUS playerStatus = player.GetComponent<GMFlappyPlayer>().playerStatus;
        // A hit counts only while the player is ACTIVE. Switching to DAMAGED at once makes further
        // hits from the same or other obstacles do nothing until the player recovers, and an
        // INVINSIBLE player takes no damage at all.
        if (playerStatus == GMFlappyPlayer.PLAYER_STATUS.ACTIVE)
        {
            player.GetComponent<GMFlappyPlayer>().playerStatus = GMFlappyPlayer.PLAYER_STATUS.DAMAGED;
            context.playerHP -= damagePoint;

            mainGame.GetComponent<GMFlappySoundMgr>().PlayDamagedSound();
        }
    }



    public abstract void InitObstacle();
    public abstract void DoCollisionEvent();
    
}
