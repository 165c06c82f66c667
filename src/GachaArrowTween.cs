/*
 * Loops a nudge animation on a pair of arrows. At start, if both rects are assigned, each arrow's
 * current local position becomes its rest point. A second point is placed distance units away,
 * outward to the left and right, or up and down when isUpDown is set. Each arrow then gets its own
 * endlessly looping sequence between the two points.
 */
using UnityEngine;

using DG.Tweening;

public class GachaArrowTween : ContentsBehaviour {

    [Header("0:Left,1:Right | 0:up,1:down")]
    [SerializeField]
    private RectTransform[] arrowRect = new RectTransform[2];
    [SerializeField]
    private bool isUpDown;
    
    /// <summary>
    /// Offset in local units between an arrow's rest point and its moved point.
    /// </summary>
    private float distance = 15f;
    private float size = 1f;
    private float duration = 0.4f;
    private float wait = 2f;

    public override void Start()
    {
        if (arrowRect[0] && arrowRect[1])
            InitPath();
    }

    private void InitPath()
    {
        var outArrow = new Vector3[2];
        var inArrow = new Vector3[2];

        outArrow[0] = new Vector3(arrowRect[0].localPosition.x, arrowRect[0].localPosition.y, 0);
        outArrow[1] = new Vector3(arrowRect[1].localPosition.x, arrowRect[1].localPosition.y, 0);

        // Horizontal mode moves the first arrow left and the second right. For example, a first
        // arrow at x=100 gets its moved point at x=85.
        if (!isUpDown)
        {
            inArrow[0] = new Vector3(arrowRect[0].localPosition.x - distance, arrowRect[0].localPosition.y, 0);
            inArrow[1] = new Vector3(arrowRect[1].localPosition.x + distance, arrowRect[1].localPosition.y, 0);
        }
        else
        {
            inArrow[0] = new Vector3(arrowRect[0].localPosition.x, arrowRect[0].localPosition.y + distance, 0);
            inArrow[1] = new Vector3(arrowRect[1].localPosition.x, arrowRect[1].localPosition.y - distance, 0);
        }

        // Five moves of 0.4 s each make a 2 s cycle. The first move targets the rest point, so at
        // start the arrow holds still for one step.
        var seq = DOTween.Sequence()
            .Append(arrowRect[0].DOLocalMove(outArrow[0], duration))
            .Append(arrowRect[0].DOLocalMove(inArrow[0], duration))
            .Append(arrowRect[0].DOLocalMove(outArrow[0], duration))
            .Append(arrowRect[0].DOLocalMove(inArrow[0], duration))
            .Append(arrowRect[0].DOLocalMove(outArrow[0], duration))
        ;

        var seqRev = DOTween.Sequence()
            .Append(arrowRect[1].DOLocalMove(outArrow[1], duration))
            .Append(arrowRect[1].DOLocalMove(inArrow[1], duration))
            .Append(arrowRect[1].DOLocalMove(outArrow[1], duration))
            .Append(arrowRect[1].DOLocalMove(inArrow[1], duration))
            .Append(arrowRect[1].DOLocalMove(outArrow[1], duration))
        ;


        // SetLoops(-1) repeats forever, and the cubic ease applies across the whole sequence.
        seq.Play().SetEase(Ease.InCubic).SetLoops(-1);
        seqRev.Play().SetEase(Ease.InCubic).SetLoops(-1);

    }

}
