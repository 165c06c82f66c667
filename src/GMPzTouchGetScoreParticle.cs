/*
 * Moves a score particle from startPos to endPos over about one second of frame time, because
 * Vector3.Lerp clamps its factor at 1, then destroys it once it reaches endPos.
 */
using UnityEngine;

public class GMPzTouchGetScoreParticle : PrefabBehaviour {

    private Vector3 startPos;
    private Vector3 endPos;
    private float timer = 0;

    public void Init(Vector3 startPos, Vector3 endPos) {
        this.startPos = startPos;
        this.endPos = endPos;
    }

    private void Update() {
        this.timer += Time.deltaTime;
        this.transform.position = Vector3.Lerp(this.startPos, this.endPos, this.timer);

        if (this.transform.position == this.endPos) {
            Destroy(this.gameObject);
        }
    }
}
