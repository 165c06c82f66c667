/*
 * Runs the player's state machine and the feedback it shows. Obstacles move the player into
 * DAMAGED or INVINSIBLE. Each state's step advances its own timer and returns the player through
 * BECOME_ACTIVE to ACTIVE. Every frame, the sprite colour is then tinted by speed level. Trigger
 * contacts are handed to the obstacle's DoCollisionEvent, and the obstacle decides what happens.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMFlappyPlayer : MonoBehaviour
{
    [SerializeField] GameObject mainGame;
    /// <summary>
    /// Used only by the DAMAGED step. It is reset when that step ends, so each hit starts a fresh
    /// 3-second recovery.
    /// </summary>
    private float timer;
    private float damageRecoverWaitingTime = 3.0f;
    private float invinsibleColorTimer;

    public bool isFloating = false; //  ふるまい２の　Floating

    public PLAYER_STATUS playerStatus = PLAYER_STATUS.ACTIVE;
    
    GMFlappyContext context;

    public enum PLAYER_STATUS
    {
        BECOME_ACTIVE,
        ACTIVE,
        FLOAT,              //  ふるまい２の　Floating
        DAMAGED,
        DEATH,               //  落下死
        INVINSIBLE
    }

    private void Awake()
    {
        // FLOAT has no case in the switch below, so a player in FLOAT only gets the colour update
        // each frame.
        playerStatus = PLAYER_STATUS.ACTIVE;
    }

    // Use this for initialization
    void Start ()
    {
        context = mainGame.GetComponent<GMFlappyGameController>().gmContext;
    }
	
	// Update is called once per frame
	void Update ()
    {
        switch( playerStatus)
        {
            case PLAYER_STATUS.BECOME_ACTIVE:
                StepBecomeActive();

                break;
            case PLAYER_STATUS.ACTIVE:
                StepActive();
                break;
            case PLAYER_STATUS.DAMAGED:
                StepDamaged();
                break;
            case PLAYER_STATUS.DEATH:
                StepDeath();
                break;
            case PLAYER_STATUS.INVINSIBLE:
                StepInvinsible();
                break;
        }

        // This runs after the state step every frame, so outside INVINSIBLE the speed colour
        // replaces the RGB the step set, keeping its alpha.
        UpdatePlayerColorAsSpeed();
    }

    private void StepBecomeActive()
    {
        UpdatePlayerAlpha(1.0f);
        GetComponent<SpriteRenderer>().color = Color.white;
        playerStatus = PLAYER_STATUS.ACTIVE;
    }

    private void StepActive()
    {
    }

    private void StepDamaged()
    {
        GMFlappyGameController controller = mainGame.GetComponent<GMFlappyGameController>();
        // The game status is set again on every frame the player stays damaged, not only once when
        // the hit lands.
        controller.SetGameStatus(GMFlappyGameController.GAME_STATUS.DAMAGED);
        UpdatePlayerAlpha(0.5f);
        timer += Time.deltaTime;
        // With the 3-second wait, the player stays half-transparent and immune to further hits for
        // just over 3 seconds. After that, BECOME_ACTIVE restores full opacity.
        if (timer > damageRecoverWaitingTime)
        {
            playerStatus = PLAYER_STATUS.BECOME_ACTIVE;
            timer = 0.0f;
        }
    }

    private void StepDeath()
    {
        // The rotation is assigned again on every frame spent in DEATH.
        transform.rotation = new Quaternion(0.0f, 0.0f, -80.0f, 0.0f);
    }

    private void StepInvinsible()
    {
        MakePlayerAppearanceInvinsible();
        // The invincibility timer is kept in the shared context and not here. That is why it is
        // cleared through the context when invincibility ends.
        context.UpdateInvinsibleTimer();
        if (context.invinsibleTimer > context.invinsibleTimeLimit)
        {
            playerStatus = PLAYER_STATUS.BECOME_ACTIVE;
            context.MakeInvinsibleTimerZero();
        }
    }

    private void UpdatePlayerColorAsSpeed()
    {
        if (playerStatus != PLAYER_STATUS.INVINSIBLE)
        {
            Color[] colorList = new Color[]{ Color.white, Color.yellow, Color.green, Color.cyan };
            // speedLevel indexes a four-colour table, so it must be 0 to 3. For example, level 2
            // gives green, and the alpha set by the state step (0.5 while damaged) is kept.
            Color speedColor = colorList[context.speedLevel];
            speedColor.a = GetComponent<SpriteRenderer>().color.a;
            GetComponent<SpriteRenderer>().color = speedColor;
        }
    }

    public void OnTriggerEnter2D(Collider2D collisionTarget)
    {

        // Every trigger the player touches is expected to carry a GMFlappyObstacle. The player's
        // state is not checked here, because damage is filtered in DamagePlayer.
        collisionTarget.GetComponent<GMFlappyObstacle>().DoCollisionEvent();
    }

    private void MakePlayerAppearanceInvinsible()
    {
        UpdatePlayerAlpha(1.0f);
        invinsibleColorTimer += Time.deltaTime;
        // The flicker cycle is just over 0.2 s: white for the first 0.1 s and cyan for the rest.
        // The timer then wraps to 0.
        if( invinsibleColorTimer < 0.1f)
        {
            GetComponent<SpriteRenderer>().color = Color.white;
        }
        else
        {
            GetComponent<SpriteRenderer>().color = Color.cyan;
        }

        if (invinsibleColorTimer > 0.2f)
        {
            invinsibleColorTimer = 0.0f;
        }
    }

    private void UpdatePlayerAlpha( float alpha )
    {
        // Only alpha is replaced and the current RGB is kept, so the speed tint or flicker colour
        // survives a change in transparency.
        gameObject.GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r
            , GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, alpha);
    }

}
