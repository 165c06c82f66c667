/*
 * Drives the on-screen object for one puzzle unit. It places itself at the unit's grid cell scaled
 * by gridStep, takes its sprite from the unit's attribute, and runs a per-frame state machine.
 * RiftUp, FallDown and MoveTo start an eased or gravity motion toward the unit's current cell, but
 * only from WAIT; each motion reports back to the unit and returns to WAIT. Erase sends the object
 * through DIE, which kills the unit and plays a particle from the context's pool, and then FINISH,
 * which finishes the unit and destroys the object. Taps are counted on the context and passed to
 * the listener given to SetListener.
 */
using DG.Tweening;
using UnityEngine;
using System;

public class GMPzTouchUnitObj : MonoBehaviour
{

    /// <summary>
    /// Used in stepFall as drop = gravity * t * t * gridStep, with no half factor; at t = 0.2 s and
    /// gridStep 60 the drop is 9.80655 * 0.04 * 60, about 23.5 units.
    /// </summary>
    private const float gravity = 9.80655f;

    private GMPzTouchContext context;
    private GMPzTouchUnit itemUnit;

    [SerializeField]
    private SpriteAtlasUV imgPuzzleUnit;

    [SerializeField]
    private int timeLanding = 100;
    [SerializeField]
    public float gridStep = 60.0f;

    public delegate void OnFinishUnit();
    public delegate void OnTriggerErase(GMPzTouchUnit unit);
    /// <summary>
    /// Called by OnClickUnit; while it is null, taps are neither counted nor forwarded.
    /// </summary>
    OnTriggerErase callback;

    // animation vars
    private enum STEP
    {
        WAIT,
        MOVE,
        FALL,
        RIFTUP,
        LANDING,
        DIE,
        FINISH
    };

    private STEP step;
    private int beginTime;
    private Vector3 prevPos = Vector3.zero;

    /// <summary>
    /// Must run before Start, because Start reads itemUnit to place the object and choose its
    /// sprite.
    /// </summary>
    public void Initialize(GMPzTouchContext context, GMPzTouchUnit unit, GameObject effectBase)
    {
        this.context = context;
        this.itemUnit = unit;
    }

    public void SetListener(OnTriggerErase callback)
    {
        this.callback = callback;
    }

    private Vector3 getUnitPos()
    {
        Vector3 pos = new Vector3();
        pos.x = gridStep * itemUnit.posX;
        pos.y = gridStep * itemUnit.posY;
        pos.z = 0;
        return pos;
    }

    void Start()
    {
        // The sprite name is "puzzle_" followed by the unit's attrib. The object starts in WAIT so
        // that motions can be requested.
        int id = itemUnit.attrib;

        transform.localPosition = getUnitPos();
		imgPuzzleUnit.spriteName = string.Format("puzzle_{0}", id);
		AppDebug.LogError("name =="+ string.Format("puzzle_{0}", id), "Develop"); 
		transform.localPosition = getUnitPos();

        step = STEP.WAIT;
    }

    void Update()
    {
        switch (step)
        {
            case STEP.WAIT:
                stepWait();
                break;
            case STEP.MOVE:
                stepMove();
                break;
            case STEP.FALL:
                stepFall();
                break;
            case STEP.RIFTUP:
                stepRiftUp();
                break;
            case STEP.LANDING:
                stepLanding();
                break;
            case STEP.DIE:
                stepDie();
                break;
            case STEP.FINISH:
                stepFinish();
                break;
        }
    }

    private void stepWait()
    {
        // A move MoveTo could not start (busy, or no cell to go to) is reported once the unit waits.
        if (itemUnit.isMoving) itemUnit.FinishMove();
    }

    /// <summary>
    /// Only a waiting unit can start a new motion, and only if it is at least 0.5 units from its
    /// target; otherwise the step stays WAIT and no Finish callback fires (stepWait reports a refused
    /// MoveTo).
    /// </summary>
    private void setStep(STEP s)
    {
        if (step != STEP.WAIT)
            return;

        // A target less than 0.5 units away counts as already reached, so no motion starts.
        Vector3 v = getUnitPos() - transform.localPosition;
        float distance = Vector3.Distance(Vector3.zero, v);
        if (distance >= 0.5f)
        {
            step = s;
            // stepFall measures its free fall from this start position and start time.
            prevPos = transform.localPosition;
            this.beginTime = Environment.TickCount;
        }
        else
        {
            Debug.Log("NOT MOVE: src:" + transform.localPosition + " / dst:" + getUnitPos());
        }
    }

    public void RiftUp()
    {
        setStep(STEP.RIFTUP);
    }

    public void FallDown()
    {
        setStep(STEP.FALL);
    }

    /// <summary>
    /// Logs when setStep refused the move, because the unit was busy or already on its target cell;
    /// stepWait then reports the move finished.
    /// </summary>
    public void MoveTo()
    {
        setStep(STEP.MOVE);

        if (step != STEP.MOVE)
        {
            Debug.Log("Unset moveTo");
        }
    }

    private void stepRiftUp()
    {
        // Each frame covers a third of the remaining gap. The motion ends on the first frame whose
        // step is 0.1 or less (a gap of at most 0.3), so the object can stop about 0.2 short of
        // the exact cell.
        Vector3 vector = (getUnitPos() - transform.localPosition) / 3;
        transform.localPosition = transform.localPosition + vector;

        if (Vector3.Distance(Vector3.zero, vector) <= 0.1f)
        {
            step = STEP.WAIT;
            itemUnit.FinishRiftUp();
        }
    }

    private void stepMove()
    {
        // Uses the same one-third easing and end test as stepRiftUp, but reports FinishMove.
        Vector3 vector = (getUnitPos() - transform.localPosition) / 3;
        transform.localPosition = transform.localPosition + vector;

        if (Vector3.Distance(Vector3.zero, vector) <= 0.1f)
        {
            step = STEP.WAIT;
            itemUnit.FinishMove();
        }
    }

    private void stepFall()
    {
        // Seconds since setStep started the fall.
        float nowTime = (Environment.TickCount - this.beginTime) / 1000.0f;
        float v = gravity * nowTime * nowTime * gridStep;

        Vector3 pos = getUnitPos();
        Vector3 vector = pos - transform.localPosition;

        // Once within 0.1 of the cell, switches to LANDING and restarts the clock for timeLanding;
        // the position below is still applied this frame.
        if (Vector3.Distance(Vector3.zero, vector) <= 0.1f)
        {
            this.beginTime = Environment.TickCount;
            step = STEP.LANDING;
        }

        // Follows the fall curve from the y where the fall began. Starting at y 180 with gridStep
        // 60, at t = 0.3 s the drop is about 53, giving y of about 127.
        float prev_y = prevPos.y - v;

        // Takes the higher of the curve and the target y, so the unit never sinks below its cell.
        vector.y = pos.y < prev_y ? prev_y : pos.y;

        Vector3 oldPos = transform.localPosition;
        // x eases by thirds while y is set to an absolute value, not an offset.
        oldPos.x += vector.x / 3;
        oldPos.y = vector.y;
        transform.localPosition = oldPos;
    }

    private void stepLanding()
    {
        int interval = Environment.TickCount - this.beginTime;

        // Once timeLanding milliseconds have passed, the unit returns to WAIT and the fall is
        // reported finished.
        if (interval >= timeLanding)
        {
            interval = timeLanding;
            step = STEP.WAIT;
            itemUnit.FinishFalldown();
        }
    }

    private void stepDie()
    {

        // The unit dies and the particle plays on the same frame; FINISH runs on the next frame.
        itemUnit.Die();
        PlayParticle();
        step = STEP.FINISH;
    }

    private void PlayParticle()
    {
        bool reCreate = false;

        // Reuses the first inactive particle in the context's pool: it is activated, moved to this
        // unit's world position and initialised with the unit's attribute.
        for(int i = 0; i < context.particleList.Count; i++){
            if(context.particleList[i].gameObject.activeSelf)
                continue;

            context.particleList[i].gameObject.SetActive(true);
            context.particleList[i].gameObject.transform.position = this.gameObject.transform.position;

            context.particleList [i].Init (itemUnit.attrib);
            reCreate = true;
            break;
        }

        // If every pooled particle is active, a new copy of the first pool entry is loaded as a
        // child of this object.
        if (!reCreate) {

            GMPzTouchDeleteParticle particle = PrefabBehaviour.Load<GMPzTouchDeleteParticle> (context.particleList [0].gameObject, this.gameObject.transform);

            particle.gameObject.transform.position = this.gameObject.transform.position;

            particle.Init (itemUnit.attrib);
        }



    }

    private void stepFinish()
    {

        // The unit is finished before the GameObject is destroyed.
        itemUnit.Finish();
        Destroy(gameObject);

    }

    public void Erase()
    {
        // Unlike setStep, this sets the step directly and interrupts any motion in progress.
        step = STEP.DIE;
    }

    public void OnClickUnit() {
        if (callback != null) {
            
            context.AddTapCount ();
            callback (this.itemUnit);
        }

    }

}
