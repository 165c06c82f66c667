/*
 * Animates one fruit sprite with a per-frame state machine over STEP, where each Update runs the
 * handler for the current step. Rising eases toward the target cell, falling speeds up like
 * gravity and stops at the target, landing plays a short squash, and dying removes the fruit and
 * destroys the object one frame later. Targets come from the linked GMPzTouchFruit's posX and
 * posY, so SetContext must run before any movement.
 */
using System.Collections.Generic;
using UnityEngine;

public class GMPzTouchFruitObj : MonoBehaviour {
    const float gravity = 9.80655f;

    GMPzTouchFruit fruitUnit;
    int beginTime;
    [SerializeField]
    int timeLanding = 100;

    [SerializeField]
    float gridStep = 64.0f;

    [SerializeField]
    int gridWidth = 1;

    [SerializeField]
    int gridHeight = 1;

    [SerializeField]
    bool isBounce = true;

    // 獲得
    public int Width {
        get { return this.gridWidth; }
    }

    // 獲得
    public int Height {
        get { return this.gridHeight; }
    }

    public STEP step { get; private set; }
    Vector3 prevPos = Vector3.zero;

    // 設定
    public void SetContext(GMPzTouchContext context, GMPzTouchFruit fruit) {
        fruitUnit = fruit;
    }

    // 指定位置のワールド座標を取得
    Vector3 CalcPosition(int gx, int gy) {
        float mapW = gridStep * gridWidth;
        float mapH = gridStep * gridHeight;

        float mapCX = (mapW - gridStep) / 2.0f;
        float mapCY = (mapH - gridStep) / 2.0f;

        float x = gridStep * gx + mapCX;
        float y = gridStep * gy - mapCY;

        return new Vector3(x, y, 0.0f);
    }

    void Start() {
        step = STEP.WAIT;
    }

    void Update() {
        switch (step) {
            case STEP.WAIT:
                stepWait();
                break;

            case STEP.RIFTUP:
                stepRiftUp();
                break;

            case STEP.FALL:
                stepFall();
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

    Vector3 getTargetPosition() {
        return CalcPosition(fruitUnit.posX, fruitUnit.posY);
    }

    void stepWait() {
    }

    /// <summary>
    /// prevPos and beginTime are the start point and start time for the fall curve in stepFall.
    /// </summary>
    void setStep(STEP s) {
        step = s;
        prevPos = transform.localPosition;
        beginTime = System.Environment.TickCount;
    }

    public void RiftUp() {
        setStep(STEP.RIFTUP);
    }

    public void Falldown() {
        setStep(STEP.FALL);
    }

    public void PutOn() {
        Vector3 pos = getTargetPosition();
        transform.localPosition = pos;
    }

    void stepRiftUp() {
        Vector3 targetPos = getTargetPosition();

        Vector3 moveVec = targetPos - transform.localPosition;

        if (Vector3.Distance(Vector3.zero, moveVec) <= 0.1f) {
            step = STEP.WAIT;
            fruitUnit.FinishRiftUp();

        }

        transform.localPosition += moveVec / 3.0f;
    }

    void stepFall() {
        // Seconds since Falldown. The drop below prevPos is 9.80655 * t² * gridStep, so after 0.5
        // s with gridStep 64 the fruit is about 157 units lower.
        float time = (System.Environment.TickCount - beginTime) / 1000.0f;

        float diff = (gravity * time * time) * gridStep;

        Vector3 targetPos = getTargetPosition();

        Vector3 moveVec = targetPos - transform.localPosition;

        if (Vector3.Distance(Vector3.zero, moveVec) <= 0.1f) {
            beginTime = System.Environment.TickCount;
            // Once the fruit is close enough to the target, the clock restarts for landing, or the
            // step becomes DIE when posY is below the fruit's own height in cells.
            step = fruitUnit.posY < fruitUnit.height ? STEP.DIE : STEP.LANDING;
            return;
        }

        float yy2 = prevPos.y - diff;

        // Takes the higher of the free-fall height and the target, so the fruit never drops past
        // its cell, while x closes only a third of the gap each frame.
        moveVec.y = targetPos.y < yy2 ? yy2 : targetPos.y;

        Vector3 vv = transform.localPosition;

        vv.x += moveVec.x / 3.0f;
        vv.y = moveVec.y;

        transform.localPosition = vv;
    }

    void stepLanding() {
        int time = System.Environment.TickCount - beginTime;

        // 最大時間を超えている場合はクランプする
        if (time >= timeLanding) {
            time = timeLanding;

            // 処理を戻す
            step = STEP.WAIT;
            // WAIT is set just before this call, so FinishFalldown is reported only once per
            // landing.
            fruitUnit.FinishFalldown();
        }

        // ラジアンを計算
        float radian = (2.0f * Mathf.PI) * time / timeLanding;

        // sin波を計算
        float scle = Mathf.Sin(radian);
        float scle1 = 1.0f + 0.1f * scle;
        float scle2 = 1.0f - 0.2f * scle;

        if (isBounce) {
            transform.localScale = new Vector3(scle1, scle2, 1.0f);
        }
    }

    void stepDie() {
        // FINISH is set before the callbacks, so the fruit is counted and unlinked now and this
        // object is destroyed on the next frame.
        step = STEP.FINISH;
        fruitUnit.FinishFalldown();
        fruitUnit.Remove();
    }

    void stepFinish() {
        GameObject.Destroy(gameObject);
    }

    public enum STEP {
        WAIT,

        RIFTUP,
        FALL,
        LANDING,
        DIE,

        FINISH,
    }
}
