/*
 * Runs one cocktail-game pattern: sprites moving along paths, the reaction when they stop, and the
 * tutorial hint objects. Awake gathers the path movers. StopAnimation disables the movers and
 * records why they stopped, and Update acts on those flags each frame. A success fades the
 * cocktail sprites from gray to white. A miss tints and shakes the targets for about a second and
 * then restarts the movers. A time-over or pause leaves everything still until RestartAnimation is
 * called.
 */
using System.Collections.Generic;
using UnityEngine;
using WhiteCat.Paths;


public class ReceptionGamePattern : MonoBehaviour
{
    public SpriteRenderer[] spriteRangeArray;
    public SpriteRenderer[] spriteTargetArray;
    public SpriteRenderer[] spriteCocktailArray;

    [SerializeField] private GameObject objTutorialTargetInstruction = null;
    [SerializeField] private GameObject objTutorialRangeInstruction = null;
    [SerializeField] private GameObject objTutorialTapInstruction = null;

    public GameObject objTarget;
    public GameObject objRange;

    /// <summary>
    /// Filled once in Awake from the range and target sprites. Range sprites without a mover are
    /// skipped.
    /// </summary>
    List<MoveAlongPathWithSpeed> rangeMoveAlongPathList = new List<MoveAlongPathWithSpeed>();
    List<MoveAlongPathWithSpeed> targetMoveAlongPathList = new List<MoveAlongPathWithSpeed>();

    /// <summary>
    /// Set only by a stop that is neither a success nor a time-over or pause. Update uses it to run
    /// the miss shake.
    /// </summary>
    private bool isStopByMiss = false;
    private bool isTimeOverOrPause = false;
    private bool isSuccess = false;

    /// <summary>
    /// Seconds of miss shake run so far. It goes back to zero when the shake ends.
    /// </summary>
    private float totalShakeTimer;

    private enum COLOR_STEP
    {
        WAIT,
        CHANGE,
        DONE,
    }

    private COLOR_STEP step;
    /// <summary>
    /// Brightness added on top of the gray cocktail color. It grows by 0.05 on each fade step.
    /// </summary>
    private float plusValue;

	private void Awake()
	{
        for (int i = 0; i < this.spriteRangeArray.Length; i++)
        {
            MoveAlongPathWithSpeed com = this.spriteRangeArray[i].GetComponent<MoveAlongPathWithSpeed>();
            if (com == null)
            {
                continue;
            }
            this.rangeMoveAlongPathList.Add(com);
        }

        for (int i = 0; i < this.spriteTargetArray.Length; i++)
        {
            MoveAlongPathWithSpeed com = this.spriteTargetArray[i].GetComponent<MoveAlongPathWithSpeed>();
            this.targetMoveAlongPathList.Add(com);
        }
    }

    /// <summary>
    /// Both flags are stored before the early returns, so Update sees them on a success or
    /// time-over too. A success arms the color fade. Only a call with both flags false marks a
    /// miss.
    /// </summary>
    public void StopAnimation(bool isTimeOverOrPause = false, bool isSuccess = false)
    {
        this.isTimeOverOrPause = isTimeOverOrPause;
        this.isSuccess = isSuccess;

        foreach (MoveAlongPathWithSpeed rangeMove in this.rangeMoveAlongPathList)
        {
            if(rangeMove != null)
            {
                rangeMove.enabled = false;
            }
        }

        foreach(MoveAlongPathWithSpeed targetMove in this.targetMoveAlongPathList)
        {
            if(targetMove != null)
            {
                targetMove.enabled = false;
            }
        }

        if (isSuccess)
        {
            this.step = COLOR_STEP.CHANGE;
        }

        if (isTimeOverOrPause)
        {
            return;
        }

        if(isSuccess)
        {
            return;
        }

        this.isStopByMiss = true;
    }

	private void Update()
	{
        // Advances the fade one step per frame while step is CHANGE. This runs regardless of the
        // pause and miss checks below it.
        if (this.isSuccess)
        {
            switch (this.step)
            {
                case COLOR_STEP.CHANGE:
                    this.SetCocktailImageColorDefault();
                    break;
                default:
                    break;
            }
        }

        if (this.isTimeOverOrPause)
        {
            return;
        }

        if (this.isStopByMiss == false)
        {
            return;
        }

        // The timer is checked before it is increased, so the shake lasts until more than one
        // second has built up. The miss flag is cleared before RestartAnimation so that the movers
        // are re-enabled.
        if (this.totalShakeTimer > 1f)
        {
            this.SetTargetSpriteColor(UnityEngine.Color.white);
            this.isStopByMiss = false;
            this.totalShakeTimer = 0f;
            this.RestartAnimation();
            return;
        }

        //Miss時エフェクト
        this.SetTargetSpriteColor(Util.ConvertColor(255, 113, 51, 255));

        this.totalShakeTimer += Time.deltaTime;
        for (int i = 0; i < this.spriteTargetArray.Length; i++)
        {
            // Each frame adds sin(Time.time * 50) to x, a jitter of up to one unit either way, and
            // sets z to 1.
            this.spriteTargetArray[i].transform.localPosition = new Vector3(this.spriteTargetArray[i].transform.localPosition.x + Mathf.Sin(Time.time * 50), this.spriteTargetArray[i].transform.localPosition.y, 1);
        }
    }

    private void SetTargetSpriteColor(Color color)
    {
        for (int i = 0; i < this.spriteTargetArray.Length; i++)
        {
            spriteTargetArray[i].color = color;
        }
    }

    /// <summary>
    /// Clears the pause state but keeps the movers disabled while a miss shake is running. Update
    /// calls this method again when the shake ends.
    /// </summary>
    public void RestartAnimation()
    {
        this.isTimeOverOrPause = false;
        if (this.isStopByMiss == false)
        {
            foreach (MoveAlongPathWithSpeed rangeMove in this.rangeMoveAlongPathList)
            {
                rangeMove.enabled = true;
            }
            foreach (MoveAlongPathWithSpeed targetMove in this.targetMoveAlongPathList)
            {
                targetMove.enabled = true;
            }
        }
    }

    /// <summary>
    /// Gray starts at 90/255, about 0.353, so after n calls each channel is 0.353 + 0.05n. It
    /// reaches 1 on the 13th call, where it is clamped to opaque white and step becomes DONE, which
    /// stops the fade. A null or empty array ends the fade at once.
    /// </summary>
    public void SetCocktailImageColorDefault()
    {
        this.plusValue += 0.05f;
        if (this.spriteCocktailArray == null || this.spriteCocktailArray.Length == 0)
        {
            this.step = COLOR_STEP.DONE;
            return;
        }
        Color nextColor = Color.clear;
        nextColor.r = 90 / 255f + this.plusValue;
        nextColor.g = 90 / 255f + this.plusValue;
        nextColor.b = 90 / 255f + this.plusValue;
        nextColor.a = 255 / 255f;

        if (nextColor.r >= 1)
        {
            nextColor.r = 1;
            nextColor.g = 1;
            nextColor.b = 1;
            nextColor.a = 1;
            this.step = COLOR_STEP.DONE;
        }

        for (int i = 0; i < this.spriteCocktailArray.Length; i++)
        {
            this.spriteCocktailArray[i].color = nextColor;
        }

    }

    /** チュートリアル **/

    public void HideTutorialInstruction()
    {
        this.objTutorialTargetInstruction.SetActive(false);
        this.objTutorialRangeInstruction.SetActive(false);
        this.objTutorialTapInstruction.SetActive(false);
    }

    public void ShowTutorialRangeInstruction()
    {
        // Turning the object off and then on restarts it even when it is already shown, which
        // re-runs its OnEnable logic.
        this.objTutorialRangeInstruction.SetActive(false);
        this.objTutorialRangeInstruction.SetActive(true);
    }

    public void ShowTutorialTargetInstruction()
    {
        this.objTutorialTargetInstruction.SetActive(false);
        this.objTutorialTargetInstruction.SetActive(true);
    }

    /// <summary>
    /// Replaces the range and target hints with the tap hint.
    /// </summary>
    public void ShowTapInstruction()
    {
        this.objTutorialRangeInstruction.SetActive(false);
        this.objTutorialTargetInstruction.SetActive(false);
        this.objTutorialTapInstruction.SetActive(true);
    }
}
