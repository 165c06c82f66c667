// Stand-in for iTween (Bob Berkebile's tween library): each call adds an iTween component to the
// target that tweens over "time" after "delay" with "easetype" and "looptype" ("islocal",
// "ignoretimescale"), then calls "oncomplete" by name on "oncompletetarget" (or the target) with
// "oncompleteparams"; ValueTo calls "onupdate" on "onupdatetarget" with the value each frame.
// Hash keys are read without regard to case. A new tween of a kind stops the older one of that kind;
// the same tween again (equal hash but for "id", as a script's Update repeats it) leaves the older one running.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PluginsShared;
using UnityEngine;

public partial class iTween : MonoBehaviour
{
    /// <summary>
    /// The stub has no spring or punch ease, both of which iTween offers; a string naming one keeps
    /// the default easing.
    /// </summary>
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear,
        easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic,
    }

    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Rotate, RotateAdd, Scale, Value, Shake }

    static readonly List<iTween> running = new List<iTween>();

    Kind kind;
    Hashtable args;
    float time = 1f, delay, elapsed;
    EaseKind ease = EaseKind.OutExpo;
    LoopType loop;
    bool isLocal, ignoreTimeScale, begun, reverse, done;
    Vector3 from, to;
    Vector3[] path;
    float valueFrom, valueTo;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween: Hash requires an even number of arguments");
            return null;
        }
        for (int i = 0; i < args.Length - 1; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake); }

    // Sets the scale given in the hash at once and tweens back to the scale the object had.
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        if (target == null) return;
        Hashtable a = Clean(args);
        Vector3 original = target.transform.localScale;
        target.transform.localScale = ReadVector(a, "scale", original);
        a["scale"] = original;
        a.Remove("x"); a.Remove("y"); a.Remove("z");
        Launch(target, a, Kind.Scale);
    }

    public static void Stop()
    {
        foreach (iTween t in running.ToArray()) t.Dispose();
    }

    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
    }

    static Hashtable Clean(Hashtable args)
    {
        var clean = new Hashtable();
        if (args != null)
            foreach (DictionaryEntry e in args)
                clean[e.Key is string s ? s.ToLowerInvariant() : e.Key] = e.Value;
        return clean;
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null) return;
        Hashtable clean = Clean(args);
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.kind == kind && !old.done)
            {
                if (old.args.Count == clean.Count && clean.Keys.Cast<object>().All(k => "id".Equals(k) || Equals(clean[k], old.args[k]))) return;
                old.Dispose();
            }
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = clean;
        t.Configure();
        running.Add(t);
    }

    static float ReadFloat(Hashtable a, string key, float fallback)
    {
        object v = a[key];
        return v == null ? fallback : Convert.ToSingle(v);
    }

    static Vector3 ReadVector(Hashtable a, string key, Vector3 current)
    {
        object v = a[key];
        Vector3 r = v is Vector3 vec ? vec : v is Transform tr ? tr.localScale : current;
        if (a.ContainsKey("x")) r.x = ReadFloat(a, "x", r.x);
        if (a.ContainsKey("y")) r.y = ReadFloat(a, "y", r.y);
        if (a.ContainsKey("z")) r.z = ReadFloat(a, "z", r.z);
        return r;
    }

    /// <summary>
    /// Keys such as "speed", "orienttopath" and "looktarget" are not read here, while iTween uses
    /// them.
    /// </summary>
    void Configure()
    {
        time = ReadFloat(args, "time", 1f);
        delay = ReadFloat(args, "delay", 0f);
        isLocal = args["islocal"] is bool l && l;
        ignoreTimeScale = args["ignoretimescale"] is bool i && i;
        object e = args["easetype"];
        if (e is EaseType et) ease = ToKind(et);
        else if (e is string es && Enum.IsDefined(typeof(EaseType), es)) ease = ToKind((EaseType)Enum.Parse(typeof(EaseType), es));
        object lt = args["looptype"];
        if (lt is LoopType lte) loop = lte;
        else if (lt is string ls && Enum.IsDefined(typeof(LoopType), ls)) loop = (LoopType)Enum.Parse(typeof(LoopType), ls);
    }

    static EaseKind ToKind(EaseType e)
    {
        switch (e)
        {
            case EaseType.linear: return EaseKind.Linear;
            case EaseType.easeInQuad: return EaseKind.InQuad;
            case EaseType.easeOutQuad: return EaseKind.OutQuad;
            case EaseType.easeInOutQuad: return EaseKind.InOutQuad;
            case EaseType.easeInCubic: return EaseKind.InCubic;
            case EaseType.easeOutCubic: return EaseKind.OutCubic;
            case EaseType.easeInOutCubic: return EaseKind.InOutCubic;
            case EaseType.easeInQuart: return EaseKind.InQuart;
            case EaseType.easeOutQuart: return EaseKind.OutQuart;
            case EaseType.easeInOutQuart: return EaseKind.InOutQuart;
            case EaseType.easeInQuint: return EaseKind.InQuint;
            case EaseType.easeOutQuint: return EaseKind.OutQuint;
            case EaseType.easeInOutQuint: return EaseKind.InOutQuint;
            case EaseType.easeInSine: return EaseKind.InSine;
            case EaseType.easeOutSine: return EaseKind.OutSine;
            case EaseType.easeInOutSine: return EaseKind.InOutSine;
            case EaseType.easeInExpo: return EaseKind.InExpo;
            case EaseType.easeOutExpo: return EaseKind.OutExpo;
            case EaseType.easeInOutExpo: return EaseKind.InOutExpo;
            case EaseType.easeInCirc: return EaseKind.InCirc;
            case EaseType.easeOutCirc: return EaseKind.OutCirc;
            case EaseType.easeInOutCirc: return EaseKind.InOutCirc;
            case EaseType.easeInBounce: return EaseKind.InBounce;
            case EaseType.easeOutBounce: return EaseKind.OutBounce;
            case EaseType.easeInOutBounce: return EaseKind.InOutBounce;
            case EaseType.easeInBack: return EaseKind.InBack;
            case EaseType.easeOutBack: return EaseKind.OutBack;
            case EaseType.easeInOutBack: return EaseKind.InOutBack;
            case EaseType.easeInElastic: return EaseKind.InElastic;
            case EaseType.easeOutElastic: return EaseKind.OutElastic;
            default: return EaseKind.InOutElastic;
        }
    }

    // Reads the start values when the delay is over, as iTween does.
    void Begin()
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
                from = isLocal ? tr.localPosition : tr.position;
                if (args["path"] is Vector3[] pts && pts.Length > 0) { path = Prepend(from, pts); to = pts[pts.Length - 1]; }
                else if (args["path"] is Transform[] trs && trs.Length > 0)
                {
                    var v = new Vector3[trs.Length];
                    for (int i = 0; i < trs.Length; i++) v[i] = isLocal ? trs[i].localPosition : trs[i].position;
                    path = Prepend(from, v);
                    to = v[v.Length - 1];
                }
                else to = args["position"] is Transform p ? (isLocal ? p.localPosition : p.position) : ReadVector(args, "position", from);
                break;
            case Kind.Rotate:
                from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
                Vector3 target = args["rotation"] is Transform r ? (isLocal ? r.localEulerAngles : r.eulerAngles) : ReadVector(args, "rotation", from);
                to = new Vector3(from.x + Delta(from.x, target.x), from.y + Delta(from.y, target.y), from.z + Delta(from.z, target.z));
                break;
            case Kind.RotateAdd:
                from = tr.localEulerAngles;
                to = from + ReadVector(args, "amount", Vector3.zero);
                break;
            case Kind.Scale:
                from = tr.localScale;
                to = args["scale"] is Transform s ? s.localScale : ReadVector(args, "scale", from);
                break;
            case Kind.Value:
                // Only float "from" and "to" work here; iTween's ValueTo also takes Vector2,
                // Vector3, Color and Rect.
                valueFrom = ReadFloat(args, "from", 0f);
                valueTo = ReadFloat(args, "to", 0f);
                break;
            case Kind.Shake:
                from = isLocal ? tr.localPosition : tr.position;
                to = ReadVector(args, "amount", Vector3.zero);
                break;
        }
    }

    static Vector3[] Prepend(Vector3 first, Vector3[] rest)
    {
        var all = new Vector3[rest.Length + 1];
        all[0] = first;
        Array.Copy(rest, 0, all, 1, rest.Length);
        return all;
    }

    static float Delta(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    void Update()
    {
        if (done) return;
        float step = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f)
        {
            delay -= step;
            if (delay > 0f) return;
            step = -delay;
            delay = 0f;
        }
        if (!begun) { begun = true; Begin(); }
        elapsed += step;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        // No "onstart" is sent, and "onupdate" only for ValueTo, while iTween sends both for every
        // tween.
        Apply(Easing.Evaluate(ease, reverse ? 1f - t : t), t >= 1f);
        if (t < 1f) return;
        switch (loop)
        {
            case LoopType.loop: elapsed = 0f; break;
            case LoopType.pingPong: elapsed = 0f; reverse = !reverse; break;
            default:
                done = true;
                object target = args["oncompletetarget"];
                Messages.Send(target as GameObject ?? gameObject, args["oncomplete"] as string, args["oncompleteparams"], args.ContainsKey("oncompleteparams"));
                Dispose();
                break;
        }
    }

    void Apply(float v, bool end)
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
                Vector3 p = path != null ? OnPath(v) : Vector3.LerpUnclamped(from, to, v);
                if (isLocal) tr.localPosition = p; else tr.position = p;
                break;
            case Kind.Rotate:
                if (isLocal) tr.localEulerAngles = Vector3.LerpUnclamped(from, to, v); else tr.eulerAngles = Vector3.LerpUnclamped(from, to, v);
                break;
            case Kind.RotateAdd:
                tr.localEulerAngles = Vector3.LerpUnclamped(from, to, v);
                break;
            case Kind.Scale:
                tr.localScale = Vector3.LerpUnclamped(from, to, v);
                break;
            case Kind.Value:
                Messages.Send(args["onupdatetarget"] as GameObject ?? gameObject, args["onupdate"] as string, valueFrom + (valueTo - valueFrom) * v, true);
                break;
            case Kind.Shake:
                float k = end ? 0f : 1f - Mathf.Clamp01(elapsed / Math.Max(time, 1e-5f));
                Vector3 off = new Vector3(to.x * UnityEngine.Random.Range(-1f, 1f), to.y * UnityEngine.Random.Range(-1f, 1f), to.z * UnityEngine.Random.Range(-1f, 1f)) * k;
                if (isLocal) tr.localPosition = from + off; else tr.position = from + off;
                break;
        }
    }

    // A point at fraction v of the path's length, along straight segments.
    Vector3 OnPath(float v)
    {
        // Straight segments here, while iTween carries a path along a Catmull-Rom curve.
        float total = 0f;
        for (int i = 1; i < path.Length; i++) total += (path[i] - path[i - 1]).magnitude;
        if (total <= 0f) return path[path.Length - 1];
        float d = Mathf.Clamp01(v) * total;
        for (int i = 1; i < path.Length; i++)
        {
            float seg = (path[i] - path[i - 1]).magnitude;
            if (d <= seg && seg > 0f) return Vector3.LerpUnclamped(path[i - 1], path[i], d / seg);
            d -= seg;
        }
        return path[path.Length - 1];
    }

    void Dispose()
    {
        done = true;
        running.Remove(this);
        if (this != null) Destroy(this);
    }

    void OnDestroy()
    {
        running.Remove(this);
    }
}
