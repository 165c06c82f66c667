using UnityEngine;
using DG.Tweening;
using Debug = UnityEngine.Debug;

#pragma warning disable 1591

/// <summary>
/// Basic usage examples
/// </summary>
public class Basics : MonoBehaviour
{
    public Transform cubeA, cubeB;
    
    void Start()
    {
        // Safe mode is on and recycling is off. SetRelative makes (-2,2,0) an offset from the
        // start, and -1 yoyos forever.
        DOTween.Init(recycleAllByDefault:false, useSafeMode:true, logBehaviour:LogBehaviour.ErrorsOnly);
        // Base animation
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        // Same animation through the generic tween
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
