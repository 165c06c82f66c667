// Stand-in for the UI-effect library's CircleOutline (an outline drawn round a UI graphic in several
// directions) and its object pool: nothing is drawn here, so the outline holds its colour and
// distance as Shadow does, and the pool hands out and takes back instances.
using System.Collections.Generic;
using UnityEngine.Events;

public partial class CircleOutline : UnityEngine.UI.Shadow
{
}

namespace UiEffect
{
    public partial class UiEffectObjectPool<T> where T : new()
    {
        readonly Stack<T> stack = new Stack<T>();
        readonly UnityAction<T> onGet, onRelease;

        public UiEffectObjectPool(UnityAction<T> actionOnGet, UnityAction<T> actionOnRelease)
        {
            onGet = actionOnGet;
            onRelease = actionOnRelease;
        }

        public T Get()
        {
            T item = stack.Count == 0 ? new T() : stack.Pop();
            if (onGet != null) onGet(item);
            return item;
        }

        public void Release(T item)
        {
            if (onRelease != null) onRelease(item);
            stack.Push(item);
        }
    }
}
