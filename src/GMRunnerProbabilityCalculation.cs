/*
 * Picks an index at random with a chance proportional to its weight.
 */
using System.Collections;

using UnityEngine;

/*
 * 確率計算処理
 * */
public class GMRunnerProbabilityCalculation : MonoBehaviour {


    public int DetermineFromDict(ArrayList probabilityArray)
    {

        float totalProbab = 0;
        for (int i = 0; i < probabilityArray.Count; i++)
        {
            totalProbab += (int)probabilityArray[i];
        }

        // With weights 60, 30, 10, a draw of 75 drops by 60 to 15, then by 30 to -15, so index 1
        // wins. An empty list returns 0.
        float rand = Random.Range(0, totalProbab);

        //当選抽選

        for (int i = 0; i < probabilityArray.Count; i++)
        {
            rand -= (int)probabilityArray[i];
            if (rand <= 0)
            {
                return i;
            }
        }

        //当選なし
        return 0;
    }
}
