/*
 * Abstract base that requires a Play taking the runner context and an item kind.
 */
using UnityEngine;

public abstract class GMRunnerItemBase : MonoBehaviour
{
    public abstract void Play(GMRunnerContext context, GMRunnerConstant.ITEM item);
}
