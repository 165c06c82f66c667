/*
 * Spawns a batch of coin objects that fly along a shared curved path from a start point to the
 * header's coin slot. Set computes one random control point for the whole batch and loads one
 * prefab per coin. Prepare gives each coin its own jitter, delay and duration, then starts the
 * Move coroutine. Move keeps the coin hidden through its delay, steps a quadratic Bezier each
 * frame, snaps to the target, fires the callback and destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;

/*
 * コイン取得エフェクト
 */
public class GetCoinFlyEffect : PrefabBehaviour {
	[SerializeField] GameObject objCoin;

    private Vector3 targetPosition;
    private Vector3 startPosition;
    private Vector3 controlPosition;
    private Action  onCompleted;

    private bool  isStarted;
    private int   delayFrame;
    private float duration;

    /* ============================================================
	 * Public Functions
	 * ============================================================ */
    public static void Set(Vector3 startPosition, int count, Action onCompleted) {
        Vector3 headerPosition = AppMgrs.scene.headerCtrl.currentHeader.trCoinPlace.position;
        
        //コントロールポイントを作るための座標
        Vector2 basePosition = new Vector2((headerPosition.x + startPosition.x) * 0.5f, (headerPosition.y + startPosition.y) * 0.5f);
        // The control point lies on a circle around the start–header midpoint, with a radius of
        // half the start–header distance, at a random angle. For example, start (0,0) and header
        // (4,0) give midpoint (2,0) and radius 2, so an angle of π/2 puts the point at (2,2).
        float   length       = Mathf.Sqrt(Mathf.Pow(basePosition.x - startPosition.x, 2) + Mathf.Pow(basePosition.y - startPosition.y, 2));
        float   angle        = UnityEngine.Random.Range(0, Mathf.PI * 2);
        Vector3 baseControlPoint = new Vector3(basePosition.x + Mathf.Cos(angle) * length, basePosition.y + Mathf.Sin(angle) * length, 0);

        for(int i=0; i<count; i++) {
            var effect = PrefabBehaviour.Load<GetCoinFlyEffect>("Prefabs/Parts/Room/GetCoinFlyEffect", AppMgrs.scene.parentFront);
            // Coins are staggered by two frames each, so coin i = 3 waits 6 frames. onCompleted
            // runs once per coin, and a count of 0 spawns nothing and never calls it.
            effect.Prepare(startPosition, headerPosition, baseControlPoint, i * 2, onCompleted);
        }
    }

    private void Prepare(Vector3 startPosition, Vector3 targetPosition, Vector3 baseControlPoint, int delayFrame, Action onCompleted) {
        this.targetPosition = targetPosition;
        this.startPosition  = startPosition;

        this.controlPosition.x  = baseControlPoint.x + UnityEngine.Random.Range(-0.1f, 0.1f);
        this.controlPosition.y  = baseControlPoint.y + UnityEngine.Random.Range(-0.1f, 0.1f);
        this.controlPosition.z  = 0f;

        this.isStarted   = false;
        this.delayFrame  = delayFrame;
        // Flight time is half the distance in seconds, with a 0.5 s floor: 3 units takes 1.5 s and
        // 0.4 units takes 0.5 s.
        this.duration    = Mathf.Max(0.5f, Vector3.Distance(this.startPosition, this.targetPosition) * 0.5f);

        this.onCompleted = onCompleted;
        this.transform.position = this.startPosition;
        UtilComponent.SetActive(this.objCoin, false);

        StartCoroutine(this.Move());
    }

    /* ============================================================
     * Coroutines
     * ============================================================ */
    private IEnumerator Move() {
        while(this.delayFrame > 0) {
            this.delayFrame -= 1;
            yield return null;
        }

        UtilComponent.SetActive(this.objCoin, true);

        float timer = 0f;
        float t     = 0f;

        while(timer < this.duration) {
            timer += Time.deltaTime;
            // t is clamped to 1 so that the last frame, whose timer overshoots duration, lands
            // exactly on the end point. z is held at 0 throughout the flight.
            t = Mathf.Min(1.0f, timer / this.duration);

            Vector3 position;
            position.x = this.SplinePoint(this.startPosition.x, this.targetPosition.x, this.controlPosition.x, t);
            position.y = this.SplinePoint(this.startPosition.y, this.targetPosition.y, this.controlPosition.y, t);
            position.z = 0f;
            this.transform.position = position;

            yield return null;
        }

        // The final snap takes the target's own z, unlike the flight frames.
        this.transform.position = this.targetPosition;

        if (this.onCompleted != null) this.onCompleted();
        UtilComponent.DestroyObj(this.gameObject);
    }

    private float SplinePoint(float start, float end, float control, float t) {
        // Quadratic Bezier on one axis: at t = 0.5 with start 0, control 2 and end 0, it gives
        // 0.25·0 + 0.5·2 + 0.25·0 = 1.
        return Mathf.Pow((1f - t), 2f) * start 
            + 2f * t * (1f - t) * control 
            + Mathf.Pow(t, 2f) * end;
    }
}
