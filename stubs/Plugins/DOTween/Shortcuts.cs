// Stand-in for DOTween (Demigiant): the shortcut extensions the scripts call on Transform,
// RectTransform, SpriteRenderer (ShortcutExtensions43), CanvasGroup and Graphic (ShortcutExtensions46).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        static Vector3 Add(Vector3 a, Vector3 b) { return a + b; }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        internal static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            var t = new ValueTweener<Vector3>(() => get(), v => set(v), end, duration, Add, Vector3.LerpUnclamped);
            t.target = target;
            return TweenManager.Add(t);
        }

        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            var t = new ValueTweener<float>(() => get(), v => set(v), end, duration, (a, b) => a + b, (a, b, x) => a + (b - a) * x);
            t.target = target;
            return TweenManager.Add(t);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.x, x => { Vector3 p = target.position; p.x = snapping ? (float)Math.Round(x) : x; target.position = p; }, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.y, y => { Vector3 p = target.position; p.y = snapping ? (float)Math.Round(y) : y; target.position = p; }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = snapping ? (float)Math.Round(x) : x; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = snapping ? (float)Math.Round(y) : y; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);
        }

        // Euler angles are tweened; RotateMode.Fast (not relative) takes the shortest way on each axis.
        static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            var t = new ValueTweener<Vector3>(
                () => local ? target.localEulerAngles : target.eulerAngles,
                v => { if (local) target.localEulerAngles = v; else target.eulerAngles = v; },
                endValue, duration, Add, Vector3.LerpUnclamped);
            t.target = target;
            if (mode == RotateMode.Fast)
                t.adjustEnd = (from, to, relative) => relative ? to : from + new Vector3(
                    DeltaAngle(from.x, to.x), DeltaAngle(from.y, to.y), DeltaAngle(from.z, to.z));
            return TweenManager.Add(t);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, true, endValue, duration, mode);
        }

        // Shakes the local position on x and y through vibrato*duration random offsets, back to the
        // start at the end; the offsets shrink towards the end with fadeOut.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int count = Math.Max(1, (int)(vibrato * duration));
            var points = new Vector3[count + 2];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i <= count; i++)
            {
                float amp = fadeOut ? strength * (count - i + 1) / count : strength;
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                float rad = angle * Mathf.Deg2Rad;
                points[i] = new Vector3((float)Math.Cos(rad) * amp, (float)Math.Sin(rad) * amp, 0f);
            }
            var t = new FuncTweener<Vector3>(() => target.localPosition, v => target.localPosition = Snap(v, snapping), duration, (from, x) =>
            {
                float f = Mathf.Clamp01(x) * (count + 1);
                int i = Math.Min((int)f, count);
                return from + Vector3.LerpUnclamped(points[i], points[i + 1], f - i);
            });
            t.ease = Ease.Linear;
            t.target = target;
            return TweenManager.Add(t);
        }

        // Moves the local position to endValue while jumping numJumps times jumpPower high.
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // DOTween's DOLocalJump returns a Sequence and shapes each jump with a quadratic ease
            // out and in. This one is a single Tweener whose added height is the absolute sine of
            // the progress, so each jump is half a sine wave.
            var t = new FuncTweener<Vector3>(() => target.localPosition, v => target.localPosition = Snap(v, snapping), duration, (from, x) =>
                Vector3.LerpUnclamped(from, endValue, x) + new Vector3(0f, jumpPower * Math.Abs((float)Math.Sin(Math.PI * Math.Max(1, numJumps) * x)), 0f));
            t.ease = Ease.Linear;
            t.target = target;
            return TweenManager.Add(t);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            // Only tweens whose target is this component are killed; DOTween.Kill also kills
            // tweens whose id is this object.
            return TweenManager.KillByTarget(target, complete);
        }
    }

    public static partial class ShortcutExtensions43
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }
    }

    public static partial class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            var t = new ValueTweener<Color>(() => target.color, c => target.color = c, endValue, duration,
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a),
                (a, b, x) => new Color(a.r + (b.r - a.r) * x, a.g + (b.g - a.g) * x, a.b + (b.b - a.b) * x, a.a + (b.a - a.a) * x));
            t.target = target;
            return TweenManager.Add(t);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Float(target, () => target.anchoredPosition.x, x => { Vector2 p = target.anchoredPosition; p.x = snapping ? (float)Math.Round(x) : x; target.anchoredPosition = p; }, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Float(target, () => target.anchoredPosition.y, y => { Vector2 p = target.anchoredPosition; p.y = snapping ? (float)Math.Round(y) : y; target.anchoredPosition = p; }, endValue, duration);
        }
    }
}
