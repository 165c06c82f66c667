/*
 * Base for course pickups. On collision it marks itself dead, runs the subclass's OnTake, then
 * adds the inspector score to the context, and it is destroyed on the following Update. SetContext
 * must be called before any collision.
 */
using UnityEngine;

public abstract class GMZigZagItem : MonoBehaviour {
    [SerializeField]
    private int addScore;

    protected GMZigZagContext context;

    protected bool isDie;

    // ゲーム開始時に呼ばれる
    protected virtual void OnStart () { }

    // 待機中に呼ばれる
    protected virtual void UpdateWaiting () { }

    protected abstract void OnTake (Collision collision);



    // Use this for initialization
    void Start () {
        isDie = false;
        OnStart ();
    }

    // Update is called once per frame
    void Update () {
        if ( isDie )
            Destroy ( this.gameObject );

        UpdateWaiting ();
    }

    void OnCollisionEnter (Collision collision) {
        isDie = true;
        OnTake ( collision );
        context.AddScore ( addScore );
    }

    public void SetContext (GMZigZagContext context) {
        this.context = context;
    }
}
