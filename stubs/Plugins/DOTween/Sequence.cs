// Stand-in for DOTween (Demigiant): Sequence, a timeline of nested tweens and callbacks. A nested
// tween's delay becomes part of its insert time, as DOTween does; Join inserts at the last insert time.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed partial class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        float duration;
        float lastInsert;
        float position = -1f;

        internal Sequence() : base(Ease.Linear) { }

        internal override float OneLoopDuration { get { return duration; } }

        internal override void Begin() { }

        internal override bool TargetGone()
        {
            foreach (Item item in items)
                if (item.tween != null && item.tween.TargetGone()) return true;
            return false;
        }

        internal void AddTween(float at, Tween t)
        {
            TweenManager.Detach(t);
            t.parent = this;
            at += t.delay;
            t.delay = 0f;
            t.delayDone = true;
            // DOTween also turns the infinite loops of a nested tween into one loop, but it logs a
            // warning when it does; no warning is logged here.
            if (t.loops < 0) t.loops = 1;
            AddItem(new Item { at = at, tween = t });
            lastInsert = at;
            duration = Math.Max(duration, at + (float)t.FullDuration);
        }

        internal void AddCallback(float at, TweenCallback cb)
        {
            AddItem(new Item { at = at, callback = cb });
            duration = Math.Max(duration, at);
        }

        internal void AddInterval(float interval) { duration += interval; }

        internal float Duration { get { return duration; } }
        internal float LastInsert { get { return lastInsert; } }

        void AddItem(Item item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].at > item.at) i--;
            items.Insert(i, item);
        }

        internal override void ApplyLoop(float pos, long loop)
        {
            if (duration <= 0f) { RunTo(0f); return; }
            float raw = loopType == LoopType.Yoyo && (loop & 1) == 1 ? duration - pos : pos;
            float p = EaseValue(ease, raw / duration) * duration;
            RunTo(p < 0f ? 0f : p > duration ? duration : p);
        }

        internal override void Rewind()
        {
            RunTo(0f);
            position = -1f;
        }

        void RunTo(float p)
        {
            float last = position;
            if (p >= last)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    Item item = items[i];
                    if (item.callback != null)
                    {
                        if (item.at > last && item.at <= p) item.callback();
                        continue;
                    }
                    double full = item.tween.FullDuration;
                    if (p >= item.at && last < item.at + full)
                        item.tween.GotoElapsed(Math.Min(Math.Max(p - item.at, 0.0), full));
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Item item = items[i];
                    if (item.tween == null || !item.tween.Started) continue;
                    double full = item.tween.FullDuration;
                    if (last > item.at && p < item.at + full)
                        item.tween.GotoElapsed(Math.Min(Math.Max(p - item.at, 0.0), full));
                }
            }
            position = p;
        }

        internal override void KillNow()
        {
            base.KillNow();
            foreach (Item item in items)
                if (item.tween != null) item.tween.KillNow();
        }
    }
}
