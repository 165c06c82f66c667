// Stand-in for DOTween (Demigiant): DOTween, DOVirtual and the hidden object whose Update advances
// every playing tween by Time.deltaTime (Time.unscaledDeltaTime for tweens that ignore time scale).
// A tween whose target was destroyed is killed; an exception inside a tween is logged and kills it
// (DOTween's safe mode).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class DOTween
    {
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            // All three arguments are ignored here, while DOTween.Init applies the recycling, safe
            // mode and log settings it is given; this stub behaves as if safe mode were always on.
            TweenManager.EnsureHost();
        }

        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b) => a + b, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, (a, b) => a + b, Vector3.LerpUnclamped));
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return To(() => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration);
        }
    }

    public static partial class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence s = DOTween.Sequence();
            s.AddInterval(delay);
            s.onComplete = callback;
            s.ignoreTimeScale = ignoreTimeScale;
            return s;
        }
    }

    internal static partial class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenUpdater host;

        internal static T Add<T>(T t) where T : Tween
        {
            EnsureHost();
            tweens.Add(t);
            return t;
        }

        internal static void Detach(Tween t) { tweens.Remove(t); }

        internal static void EnsureHost()
        {
            if (host != null) return;
            var go = new GameObject("[DOTween]");
            host = go.AddComponent<DOTweenUpdater>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        internal static void Update(float scaled, float unscaled)
        {
            Tween[] now = tweens.ToArray();
            foreach (Tween t in now)
            {
                try
                {
                    t.Tick(scaled, unscaled);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: an error inside a tween was caught and the tween killed: " + e);
                    t.KillNow();
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static int KillByTarget(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                if (complete) t.CompleteNow();
                t.KillNow();
                n++;
            }
            return n;
        }
    }

    internal sealed partial class DOTweenUpdater : MonoBehaviour
    {
        void Update()
        {
            TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
