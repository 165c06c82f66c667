// Stand-in for DOTween (Demigiant): Tween, Tweener and the value tween behind every shortcut.
// A tween starts on the next update after its delay, captures its start value then, plays its
// loops (Restart or Yoyo) with its ease, and calls OnStart/OnComplete; completed tweens are killed.
using System;
using DG.Tweening.Core;
using PluginsShared;

namespace DG.Tweening
{
    public abstract partial class Tween
    {
        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool isRelative;
        internal bool ignoreTimeScale;
        internal Sequence parent;
        internal TweenCallback onStart, onComplete;
        internal bool active = true, playing = true, completed;
        internal bool delayDone;
        float delayElapsed;
        internal double elapsed;
        bool started;

        internal Tween(Ease defaultEase) { ease = defaultEase; }

        internal abstract float OneLoopDuration { get; }
        internal abstract void Begin();
        internal abstract void ApplyLoop(float pos, long loop);
        internal virtual void Rewind() { }
        internal virtual bool TargetGone() { return target is UnityEngine.Object o && o == null; }
        internal bool Started { get { return started; } }

        internal int LoopCount { get { return loops < 0 ? -1 : Math.Max(1, loops); } }

        internal double FullDuration
        {
            get
            {
                float d = OneLoopDuration;
                if (d <= 0f) return 0;
                return LoopCount < 0 ? double.PositiveInfinity : (double)d * LoopCount;
            }
        }

        internal static float EaseValue(Ease ease, float t)
        {
            return ease == Ease.Unset ? Easing.Evaluate(EaseKind.OutQuad, t) : Easing.Evaluate((EaseKind)((int)ease - 1), t);
        }

        // Moves the tween to a time measured over all its loops, applying values and callbacks.
        internal void GotoElapsed(double e)
        {
            if (!started)
            {
                started = true;
                Begin();
                if (onStart != null) onStart();
            }
            float d = OneLoopDuration;
            double full = FullDuration;
            long lastLoop = d <= 0f ? 0 : (LoopCount < 0 ? long.MaxValue : LoopCount - 1);
            if (e >= full) e = full;
            if (e >= elapsed)
            {
                long prevLoop = d > 0f ? Math.Min((long)(elapsed / d), lastLoop) : 0;
                long newLoop = d > 0f ? Math.Min((long)(e / d), lastLoop) : 0;
                if (newLoop - prevLoop > 2) prevLoop = newLoop - 2;
                for (long k = prevLoop; k < newLoop; k++)
                {
                    ApplyLoop(d, k);
                    if (loopType == LoopType.Restart) Rewind();
                }
                ApplyLoop((float)(e - newLoop * (double)d), newLoop);
            }
            else
            {
                long loop = d > 0f ? Math.Min((long)(e / d), lastLoop) : 0;
                ApplyLoop((float)(e - loop * (double)d), loop);
                completed = false;
            }
            elapsed = e;
            if (e >= full && !completed)
            {
                completed = true;
                if (onComplete != null) onComplete();
            }
        }

        // One frame of a tween that is not inside a Sequence.
        internal void Tick(float scaled, float unscaled)
        {
            if (!active || !playing || completed) return;
            if (TargetGone()) { KillNow(); return; }
            float step = ignoreTimeScale ? unscaled : scaled;
            if (!delayDone)
            {
                delayElapsed += step;
                if (delayElapsed < delay) return;
                step = delayElapsed - delay;
                delayDone = true;
            }
            GotoElapsed(elapsed + step);
            if (completed) KillNow();
        }

        internal void CompleteNow()
        {
            if (!active || completed || LoopCount < 0) return;
            delayDone = true;
            GotoElapsed(FullDuration);
        }

        internal virtual void KillNow()
        {
            active = false;
            playing = false;
        }
    }

    public abstract partial class Tweener : Tween
    {
        internal Tweener() : base(Ease.OutQuad) { }
        internal float duration;
        internal override float OneLoopDuration { get { return duration; } }
        internal abstract void Apply(float easedT);

        internal override void ApplyLoop(float pos, long loop)
        {
            float t = duration > 0f ? pos / duration : 1f;
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) t = 1f - t;
            Apply(EaseValue(ease, t));
        }
    }

    // A value tween through a getter and a setter: start read at start, end made absolute when relative.
    internal sealed partial class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly Func<T, T, T> add;
        readonly Func<T, T, float, T> lerp;
        internal Func<T, T, bool, T> adjustEnd;
        T from, to;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, T> add, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.add = add;
            this.lerp = lerp;
        }

        internal override void Begin()
        {
            from = getter();
            to = isRelative ? add(from, endValue) : endValue;
            if (adjustEnd != null) to = adjustEnd(from, to, isRelative);
        }

        internal override void Apply(float easedT) { setter(lerp(from, to, easedT)); }
    }

    // A tween whose value comes from a function of the start value and the eased time (shake, jump).
    internal sealed partial class FuncTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, float, T> evaluate;
        T from;

        internal FuncTweener(DOGetter<T> getter, DOSetter<T> setter, float duration, Func<T, float, T> evaluate)
        {
            this.getter = getter;
            this.setter = setter;
            this.duration = duration;
            this.evaluate = evaluate;
        }

        internal override void Begin() { from = getter(); }
        internal override void Apply(float easedT) { setter(evaluate(from, easedT)); }
    }
}
