/*
 * Handles the time-up choice: the finish and replay handlers pass false or true to the optional
 * listener callback and mark the object to be destroyed on its next Update.
 */
using UnityEngine;

public class GMZigZagTimeUp : MonoBehaviour {

    public delegate void OnFinish (bool is_replay);

    OnFinish callback;

    bool isDie;

    public void SetListener (OnFinish callback) {
        this.callback = callback;
    }

	// Use this for initialization
	void Start () {
        isDie = false;
    }

    // Update is called once per frame
    void Update () {
        if (isDie)
            Destroy (this.gameObject);
    }

    public void OnClickFinish () {
        isDie = true;
        if (callback != null)
            callback (false);
    }

    public void OnClickReplay () {
        isDie = true;
        if (callback != null)
            callback (true);
    }
}
