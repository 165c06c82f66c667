/*
 * Title menu with three difficulty buttons. Each handler builds a three-stage setup, passes it to
 * context.InitGame and sets a start flag. The next Update then invokes the listener and destroys
 * the menu. SetContext must therefore be called before any button is pressed.
 */
using UnityEngine;

public class GMSortTitle : MonoBehaviour {
    
    public delegate void OnClickStart();

    private OnClickStart callback;
    private GMSortContext context;

    bool isStart;

    public void SetContext(GMSortContext context)
    {
        this.context = context;
    }

    public void SetListener(OnClickStart callback)
    {
        this.callback = callback;
    }

    void Start () {
        isStart = false;
	}
	
	void Update () {
        if(isStart)
        {
            if(callback != null)
            {
                callback();
            }

            // Destroyed right after the callback, so it fires only once.
            Destroy(this.gameObject);
        }
	}

    void OnClick()
    {
        isStart = true;
   }

    public void OnClickEasy()
    {
        // In every preset, only the third stage passes true and 0 with a four-element zero array;
        // the first two stages use two-element arrays.
        GMSortStageInfo[] info = new GMSortStageInfo[] {
                                                    new GMSortStageInfo(false, 30, 2, new int[] {5, 5}),
                                                    new GMSortStageInfo(false, 30, 2, new int[] {5, 5}),
                                                    new GMSortStageInfo(true, 0, 2, new int[4])
                                                            };
        context.InitGame(info);
        OnClick ();
    }

    public void OnClickNormal()
    {
        // Differs from Easy by {10, 10} in the first stage, 20 instead of 30 in the second stage,
        // and 4 instead of 2 in the last stage.
        GMSortStageInfo[] info = new GMSortStageInfo[] {
                                                    new GMSortStageInfo(false, 30, 2, new int[] {10, 10}),
                                                    new GMSortStageInfo(false, 20, 2, new int[] {5, 5}),
                                                    new GMSortStageInfo(true, 0, 4, new int[4])
                                                            };
        context.InitGame(info);
        OnClick ();
}

    public void OnClickHard()
    {
        // Uses 20 and 15 where Normal uses 30 and 20, and puts 4 in every stage's third argument.
        GMSortStageInfo[] info = new GMSortStageInfo[] {
                                                    new GMSortStageInfo(false, 20, 4, new int[] {10, 10}),
                                                    new GMSortStageInfo(false, 15, 4, new int[] {5, 5}),
                                                    new GMSortStageInfo(true, 0, 4, new int[4])
                                                            };
        context.InitGame(info);
        OnClick ();
    }
}
