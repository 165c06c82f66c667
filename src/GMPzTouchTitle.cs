/*
 * Lets the player pick a difficulty. On the frame after a button press, it passes that level's
 * grid width, unit pattern and fruit count to the listener, then destroys itself.
 */
using UnityEngine;

public class GMPzTouchTitle : MonoBehaviour {
    public delegate void OnFinishTitleSelect(int gridWidth, int unitPattern, int numFruitMax);

    enum LEVEL {
        EASY = 0,
        NORMAL,
        HARD,
    };

    OnFinishTitleSelect callback;
    bool isDie;

    int selIdx;

    /// <summary>
    /// Each array is indexed by LEVEL, so each needs at least three entries. For example, Normal
    /// gives width 10, pattern 4 and 3 fruits.
    /// </summary>
    [SerializeField]
    private int[] gridWidth = new int[] { 8, 10, 12 };

    [SerializeField]
    private int[] unitPattern = new int[] { 3, 4, 4, };

    [SerializeField]
    private int[] numFruitMax = new int[] { 3, 3, 4 };

    public void SetListener(OnFinishTitleSelect callback) {
        this.callback = callback;
    }

    // Use this for initialization
    void Start() {
        isDie = false;
    }

    // Update is called once per frame
    void Update() {
        if (!isDie) { return; }
        if (callback != null) {
            callback.Invoke(this.gridWidth[selIdx], this.unitPattern[selIdx], numFruitMax[selIdx]);
        }

        Destroy(gameObject);
    }

    void callFinish(int idx) {
        isDie = true;
        selIdx = idx;
    }

    #region Button Callback

    public void OnClickEasy() {
        callFinish((int) LEVEL.EASY);
    }
    public void OnClickNormal() {
        callFinish((int) LEVEL.NORMAL);
    }
    public void OnCLickHard() {
        callFinish((int) LEVEL.HARD);
    }

    #endregion
}
