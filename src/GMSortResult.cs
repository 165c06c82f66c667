/*
 * Results dialog. Start has the context aggregate its data, then fills text fields with the first
 * two per-type totals, the sum of all of them, the failure count and the score, so SetContext must
 * come first. OnClick sets a flag, and the next Update runs the listener and destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMSortResult : MonoBehaviour {

    public delegate void OnClickModal();

    [SerializeField]
    private Text journalGreenCount;

    [SerializeField]
    private Text journalBlueCount;

    [SerializeField]
    private Text journalTotalCount;

    [SerializeField]
    private Text mistakeCount;

    [SerializeField]
    private Text totalScoreCount;

    private OnClickModal callback;
    private GMSortContext context;

    bool isFinish;

    public void SetContext(GMSortContext context)
    {
        this.context = context;
    }

    public void SetListener(OnClickModal callback)
    {
        this.callback = callback;
    }

    void Start () {
        isFinish = false;

        Setup();
	}

    void Setup()
    {
        // Aggregate has to run before TotalCount and TotalFailed are read; TotalCount needs at
        // least two entries.
        context.Aggregate();
            
        journalGreenCount.text = context.TotalCount[0].ToString();
        journalBlueCount.text = context.TotalCount[1].ToString();
        int sum = 0;
        // The total covers every entry, not only the two shown, e.g. {3, 4, 2} displays 3, 4 and
        // 9.
        foreach(int count in context.TotalCount)
        {
            sum += count;
        }
        journalTotalCount.text = sum.ToString();
        mistakeCount.text = context.TotalFailed.ToString();
        totalScoreCount.text = context.Score.ToString();
    }

    void Update () {
        if(isFinish)
        {
            if(callback != null)
            {
                callback();
            }

            // Destroyed in the same frame the callback runs, so the callback fires once.
            Destroy(this.gameObject);
        }
    }

    public void OnClick()
    {
        isFinish = true;
    }
}
