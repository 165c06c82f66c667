/*
 * Shows a turn's score popup. Awake takes the first two animation states as the show clip and the
 * fade clip. SetScore writes the score and plays the show clip. UpdateScore then counts the text
 * up across frames from the score without the skill bonus to the score with it, and plays the fade
 * when it reaches the end. FinishScoreAnim hides the object, resets the text color and runs the
 * callback once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameScoreResultComponent : MonoBehaviour
{
    [SerializeField] private Text txtScore;
    [SerializeField] private Animation animation;

    private AnimationState anim1, anim2;

    private bool isUpdateScore;
    private int startScore, endScore;
    private ReceptionGameContext context;
    private Action callback;
    private int updateScore;

    private void Awake()
    {
        foreach (AnimationState state in animation)
        {
            if (anim1 == null)
            {
                anim1 = state;
            }
            else if (anim2 == null)
            {
                anim2 = state;
            }
        }
    }

    private void Update()
    {
        UpdateScoreText();
    }

    public void SetScore(int score)
    {
        txtScore.text = string.Format("+{0:#,0}", score);
        animation.Play(anim1.name);
    }

    public void UpdateScore(int skillPlusScore, ReceptionGameContext context, Action callback)
    {
        this.context = context;
        this.callback = callback;

        // Both values are this turn's gain (score minus beforeScore). startScore also leaves out
        // the skill bonus.
        startScore = this.context.score - this.context.beforeScore - skillPlusScore;
        endScore = this.context.score - this.context.beforeScore;
        isUpdateScore = true;
    }

    private void UpdateScoreText()
    {
        if (txtScore == null || !isUpdateScore)
        {
            return;
        }

        // Each frame adds a fiftieth of the gap, and at least 1, so the count takes about 50
        // frames. A gap of 1000 steps by 20. A gap of 30 steps by 1 and takes 30 frames.
        int scoreValue = ((endScore - startScore) / 50 <= 0) ? 1 : ((endScore - startScore) / 50);
        updateScore += scoreValue;
        if (updateScore + startScore >= endScore)
        {
            txtScore.text = string.Format("+{0:#,0}", endScore);
            isUpdateScore = false;
            FadeText();
        }
        else
        {
            txtScore.text = string.Format("+{0:#,0}", updateScore + startScore);
        }
    }

    public void FadeText()
    {
        animation.Play(anim2.name);
    }

    public void FinishScoreAnim()
    {
        gameObject.SetActive(false);
        txtScore.color = Util.ConvertColor(255, 255, 255, 255f);
        if (callback != null)
        {
            callback();
            // Cleared so that a second finish event does not run the callback again.
            callback = null;
        }
    }
}
