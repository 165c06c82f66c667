/*
 * Fills in the end-of-game result texts from the shared context and restarts by reloading the
 * first scene in the build.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GMFlappyResultWindow : MonoBehaviour
{
    [SerializeField] Text resultText1;
    [SerializeField] Text resultText2;

    public GMFlappyContext context {  get; set; }

    // Use this for initialization
    void Start ()
    {
        // context has a public setter and is read here, so it must be assigned before this
        // window's Start runs.
        resultText1.text = "Score: " + context.score + "  Mile: " + context.totalMile;

        resultText2.text = "POINT: " + GetPoint();
    }

    private int GetPoint()
    {
        // The mile is cast to int, which drops any fraction before multiplying. A score of 0 gives
        // 0 points whatever the distance.
        int point = context.score * (int)context.totalMile;
        return point;
    }

    public void TapRestartButton()
    {
        SceneManager.LoadScene(0);
    }
	
}
