/*
 * Chains tweens on target into one sequence: rise and spin together, then squash Y, under a
 * relative X move, yoyoed four times.
 */
using UnityEngine;
using DG.Tweening;
using Debug = UnityEngine.Debug;

#pragma warning disable 1591

/// <summary>
/// Sequence examples
/// </summary>
public class Sequences : MonoBehaviour
{
    public Transform target;
    
    void Start()
    {
		// Creation
		Sequence s = DOTween.Sequence();
		s.Append(target.DOMoveY(2, 1));
		s.Join(target.DORotate(new Vector3(0, 135, 0), 1, RotateMode.FastBeyond360));
		s.Append(target.DOScaleY(0.2f, 1));
		// Duration() is 2 here, two one-second appends, so the X move spans the whole sequence.
		s.Insert(0, target.DOMoveX(4, s.Duration()).SetRelative());
		s.SetLoops(4, LoopType.Yoyo);
    }
}
