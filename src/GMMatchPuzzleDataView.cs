/*
 * Refreshes one text display each frame from the game controller's context, and which value it
 * shows depends on which inspector references are set. Score, max combo, remaining time and level
 * all write into the same label, so when several title labels are assigned, the last matching
 * block in Update sets the final text. levelUpText makes the object a short-lived pop-up,
 * quotaText builds a message from the remaining quotas, and each puzzleNCountText shows GetQuota
 * for attribute N-1. gameController must be set, because context is read from it only in Start.
 */
using UnityEngine;

public class GMMatchPuzzleDataView : MonoBehaviour
{
    [SerializeField] GMMatchPuzzleGameController gameController;
    [SerializeField] UnityEngine.UI.Text scoreTitleLabel;
    [SerializeField] UnityEngine.UI.Text comboTitleLabel;
    [SerializeField] UnityEngine.UI.Text timeTitleLabel;
    [SerializeField] UnityEngine.UI.Text levelTitleLabel;
    [SerializeField] UnityEngine.UI.Text levelUpText;
    [SerializeField] UnityEngine.UI.Text label;
    [SerializeField] UnityEngine.UI.Text quotaText;
    [SerializeField] UnityEngine.UI.Text puzzle1CountText;
    [SerializeField] UnityEngine.UI.Text puzzle2CountText;
    [SerializeField] UnityEngine.UI.Text puzzle3CountText;
    [SerializeField] UnityEngine.UI.Text puzzle4CountText;
    [SerializeField] UnityEngine.UI.Text puzzle5CountText;
    GMMatchPuzzleContext context;
    float timer;

    void Start()
    {
        if (gameController != null)
        {
            context = gameController.context;
        }
    }

    void Update()
    {
        // スコア
        if (scoreTitleLabel)
        {
            label.text = string.Format("{0}", context.totalScore);
        }
        // 最大コンボ
        if (comboTitleLabel)
        {
            label.text = string.Format("{0}", context.comboMax);
        }
        // プレイ時間
        if (timeTitleLabel)
        {
            // Remaining whole seconds, truncated: playTime 60000 with the timer at 12500 shows 47.
            int time = (context.playTime - context.timeCount.Now) / 1000;
            label.text = string.Format("{0}", time);
        }
        // レベル
        if (levelTitleLabel)
        {
            label.text = "1";
        }

        if (levelUpText)
        {
            timer += Time.deltaTime;
            // Adds up frame time and destroys the object after just over one second.
            if (timer > 1.0f)
            {
                Destroy(gameObject);
            }
        }

        if (quotaText)
        {
            // A remaining quota of 0 for attribute 0 selects the final message; GetQuota also
            // clamps the stored counts.
            if (context.GetQuota(0) == 0)
            {
                quotaText.text = "最大レベルだ！" + "時間まで突っ走れ！";
            }
            else
            {
                quotaText.text = "りんご" + context.GetQuota(0) + "個" + "\n" + "ぶどう" + context.GetQuota(1) + "個" + "\n" + "いちご" + context.GetQuota(2) + "個削除でLvUpだ！";
            }
        }
        if (puzzle1CountText)
        {
            puzzle1CountText.text = string.Format("{0}", context.GetQuota(0));
        }
        if (puzzle2CountText)
        {
            puzzle2CountText.text = string.Format("{0}", context.GetQuota(1));
        }
        if (puzzle3CountText)
        {
            puzzle3CountText.text = string.Format("{0}", context.GetQuota(2));
        }
        if (puzzle4CountText)
        {
            // Attributes 3 and 4 need a maxAttrib of at least 5 when these fields are assigned.
            puzzle4CountText.text = string.Format("{0}", context.GetQuota(3));
        }
        if (puzzle5CountText)
        {
            puzzle5CountText.text = string.Format("{0}", context.GetQuota(4));
        }
    }
}
