/*
 * Deck thumbnail that switches the card image and its shadow between two scales and shows a circle
 * or cross result. Awake starts at the smaller scale. SetThumbImgStatus hides the shadow and
 * enlarges both images for the target card, and shows the result sprite only once isDone is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameDeckCardDataView : CardDataView
{
    [SerializeField]
    private GameObject objImgShadow;

    [SerializeField]
    private SpriteAtlasUV imgResult;

    /// <summary>
    /// The target scale 0.5 is slightly larger than the 0.46 used for other cards.
    /// </summary>
    private readonly float localScaleRateActive = 0.5f;

    private readonly float localScaleRateNonActive = 0.46f;

    public override void Awake()
    {
        cardImageView.transform.localScale = new Vector3(localScaleRateNonActive, localScaleRateNonActive, 1f);
        objImgShadow.transform.localScale = new Vector3(localScaleRateNonActive, localScaleRateNonActive, 1f);
    }

    public void SetThumbImgStatus(bool isTarget, bool isDone, bool isSuccess = false)
    {
        // The shadow stays on every card except the current target.
        UtilComponent.SetActive(objImgShadow, !isTarget);
        imgResult.gameObject.SetActive(isDone);
        // The sprite is set even when not done, but it stays hidden until isDone shows it.
        SetResultImage(isSuccess);

        // ターゲットの場合はサイズを大きくする
        if (isTarget)
        {
            cardImageView.transform.localScale = new Vector3(localScaleRateActive, localScaleRateActive, 1f);
            objImgShadow.transform.localScale = new Vector3(localScaleRateActive, localScaleRateActive, 1f);
        }
        else
        {
            cardImageView.transform.localScale = new Vector3(localScaleRateNonActive, localScaleRateNonActive, 1f);
            objImgShadow.transform.localScale = new Vector3(localScaleRateNonActive, localScaleRateNonActive, 1f);
        }
    }

    private void SetImgShadow(bool isTarget)
    {
        UtilComponent.SetActive(objImgShadow, isTarget);
    }

    public void SetResultImage(bool success)
    {
        // Success shows the circle sprite, and failure shows the cross.
        imgResult.spriteName = (success ? "circle" : "cross");
    }

    public void RemoveImgShadow()
    {
        UtilComponent.SetActive(objImgShadow, false);
    }

    //サイズを調整すると見た目の位置もずれてしまうので、そのズレを修正
    private void AdjustCardImgPosX(bool isTarget)
    {
        // For example, width 200 gives 92 inactive and 100 active, so a target shifts left by (50
        // - 46) / 2 = 2. Each call with true shifts again, and nothing here shifts it back.
        float widthInactive = cardImageView.GetComponent<RectTransform>().sizeDelta.x * localScaleRateNonActive;
        float widthActive = cardImageView.GetComponent<RectTransform>().sizeDelta.x * localScaleRateActive;
        if (isTarget)
        {
            cardImageView.transform.localPosition -= new Vector3((widthActive / 2f - widthInactive / 2f) / 2f, 0f, 0f);
        }
    }
}
