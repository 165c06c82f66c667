/*
 * Shows a ranking row's rank and points with their suffixes; for example, ranking 3 and score 1200
 * become "3位" and "1200pt".
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingUserDataView : UserProfileDataView
{
    [SerializeField] Text txtRanking;
    [SerializeField] Text txtEventPoint;

    public void InitEventData(int ranking, int score)
    {
        txtRanking.text = string.Format("{0}{1}", ranking, "位");
        txtEventPoint.text = string.Format("{0}{1}", score, "pt");
    }
}
