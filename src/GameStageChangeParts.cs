/*
 * Shows one stage marker labelled "STAGE" plus its number. A stage that is not flagged as next is
 * grayed out, and the last stage hides its arrow.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStageChangeParts : MonoBehaviour
{
    [SerializeField] private Text textStage;
    [SerializeField] private Image imgArrow, imgStage;

    private int stageNum;
    private bool isNextStage, isLastStage;

    public void Init(int stageNum, bool isNextStage, bool isLastStage = false)
    {
        this.stageNum = stageNum;
        this.isNextStage = isNextStage;
        this.isLastStage = isLastStage;
        SetTextTitle();
        SetImages();
    }

    public void SetTextTitle()
    {
        textStage.text = string.Format("STAGE{0}", stageNum);
    }

    public void SetImages()
    {
        // Colors are only ever set to gray here and never restored, so a reused instance keeps the
        // gray.
        if (!isNextStage)
        {
            imgStage.color = Color.gray;
            imgArrow.color = Color.gray;
        }

        if (isLastStage)
        {
            imgArrow.gameObject.SetActive(false);
        }
    }
}
