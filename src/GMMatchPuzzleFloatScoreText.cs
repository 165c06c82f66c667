/*
 * Moves its object up 2 local units each frame and destroys it after 0.3 seconds.
 */
using UnityEngine;

public class GMMatchPuzzleFloatScoreText : MonoBehaviour
{
    float timer;
    void Start()
    {
    }

    void Update()
    {
        this.transform.localPosition += new Vector3(0, 2, 0);
        timer += Time.deltaTime;
        if (timer > 0.3)
        {
            Destroy(gameObject);
        }

    }
}
