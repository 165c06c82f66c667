/*
 * Shows the reached stage (Level minus one) and the score on Start. After OnClickRestart, it calls
 * the listener on the next frame and destroys itself. SetContext must run before Start.
 */
using UnityEngine;


public class GMPzTouchResult : MonoBehaviour {
    public delegate void OnFinishResult();

    [SerializeField]
    GameObject objStage;

    [SerializeField]
    GameObject objScore;

    GMPzTouchContext context;

    OnFinishResult callback;
    bool isDie;

    public void SetContext(GMPzTouchContext context) {
        this.context = context;
    }

    public void SetListener(OnFinishResult callback) {
        this.callback = callback;
    }
    // Use this for initialization
    void Start() {
        isDie = false;

        objStage.GetComponent<UnityEngine.UI.Text>().text = string.Format("{0}", context.Level - 1);
        objScore.GetComponent<UnityEngine.UI.Text>().text = string.Format("{0}", context.Score);
    }

    // Update is called once per frame
    void Update() {
        if (!isDie) { return; }

        // The callback is optional, and the object is destroyed either way.
        if (callback != null) {
            callback.Invoke();
        }
        Destroy(gameObject);
    }

    public void OnClickRestart() {
        isDie = true;
    }
}
