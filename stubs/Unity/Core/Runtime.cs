// Stand-in for the Unity engine: the player loop's inner work: messages found by name, Awake/OnEnable/Start bookkeeping,
// coroutines and their yield instructions, Invoke, end-of-frame Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class YieldInstruction { }
    public sealed partial class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public partial class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until - 1e-6f;
    }
    public sealed partial class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> pred;
        public WaitUntil(Func<bool> predicate) { pred = predicate; }
        public override bool keepWaiting => !pred();
    }
    public sealed partial class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> pred;
        public WaitWhile(Func<bool> predicate) { pred = predicate; }
        public override bool keepWaiting => pred();
    }

    public partial class AsyncOperation : YieldInstruction
    {
        bool done;
        public bool isDone => done;
        public float progress { get; protected set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        protected internal void Complete() { if (done) return; done = true; progress = 1f; completed?.Invoke(this); }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string methodName;
        internal bool done;
        internal int kind, lastFrame = -1, fixedStamp;
        internal double until;
        internal Func<bool> keepWaiting;
        internal Coroutine child;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    internal static partial class Runtime
    {
        [ThreadStatic] internal static GameObject constructingFor;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> behaviours = new List<Component>();
        internal static readonly List<Component> startQueue = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        internal sealed partial class InvokeEntry { public MonoBehaviour target; public string method; public double at, repeat; }
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static int fixedSteps;

        // ---- messages ----
        internal sealed partial class Msgs { public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit, OnPostRender; }
        static readonly Dictionary<Type, Msgs> msgCache = new Dictionary<Type, Msgs>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo FindMethod(Type type, string name, bool oneArg)
        {
            var key = (type, name, oneArg);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                m = t.GetMethods(Inst).FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == (oneArg ? 1 : 0));
            return methodCache[key] = m;
        }
        internal static Msgs MsgsOf(Type t)
        {
            if (msgCache.TryGetValue(t, out var m)) return m;
            m = new Msgs
            {
                Awake = FindMethod(t, "Awake", false), OnEnable = FindMethod(t, "OnEnable", false), Start = FindMethod(t, "Start", false),
                Update = FindMethod(t, "Update", false), LateUpdate = FindMethod(t, "LateUpdate", false), FixedUpdate = FindMethod(t, "FixedUpdate", false),
                OnDisable = FindMethod(t, "OnDisable", false), OnDestroy = FindMethod(t, "OnDestroy", false),
                OnApplicationPause = FindMethod(t, "OnApplicationPause", true), OnApplicationQuit = FindMethod(t, "OnApplicationQuit", false),
                OnPostRender = FindMethod(t, "OnPostRender", false),
            };
            return msgCache[t] = m;
        }
        internal static void Send(Component c, MethodInfo m, object arg = null)
        {
            if (m == null) return;
            try
            {
                var r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
                // Any message that returns an IEnumerator is started as a coroutine in this stub,
                // Update and LateUpdate included, whereas Unity runs coroutines only from Start
                // and certain event messages and reports a script error for coroutine forms of
                // Update, LateUpdate and FixedUpdate.
                if (r is IEnumerator ie && c is MonoBehaviour mb && Object.Alive(mb) && mb.go.activeInHierarchy) StartCoroutine(mb, ie, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- components ----
        internal static Component CreateComponent(Type type, GameObject owner)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) throw new ArgumentException("Cannot add component of type " + type);
            var prev = constructingFor;
            constructingFor = owner;
            try
            {
                Component c;
                try { c = (Component)Activator.CreateInstance(type, true); }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                    c = (Component)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
                    if (c is Behaviour b) b.en = true;
                }
                c.go = owner;
                return c;
            }
            finally { constructingFor = prev; }
        }
        internal static void Track(Component c) { if (!(c is Transform)) behaviours.Add(c); }
        static bool IsOn(Component c) => !(c is Behaviour b) || b.en;

        internal static void Refresh(Component c)
        {
            if (c.destroyed || c is Transform || c.go == null) return;
            var go = c.go;
            bool act = go.activeInHierarchy;
            if (act && !c.awoken)
            {
                c.awoken = true;
                Send(c, MsgsOf(c.GetType()).Awake);
                if (c.destroyed) return;
                act = go.activeInHierarchy;
            }
            bool on = act && c.awoken && IsOn(c);
            if (on && !c.enabledState)
            {
                c.enabledState = true;
                Send(c, MsgsOf(c.GetType()).OnEnable);
                if (!c.started && !c.startQueued) { c.startQueued = true; startQueue.Add(c); }
            }
            else if (!on && c.enabledState)
            {
                c.enabledState = false;
                Send(c, MsgsOf(c.GetType()).OnDisable);
            }
            if (!act && c is MonoBehaviour mb) StopAll(mb);
        }
        internal static void RefreshTree(GameObject g)
        {
            foreach (var o in g.Subtree(true).ToList())
                foreach (var c in o.comps.ToArray()) Refresh(c);
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.comps.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
        internal static IEnumerable<GameObject> Roots => objects.Where(g => !g.destroyed && !g.isAsset && g.tr.parentT == null);
        internal static int RootIndex(Transform t) => Roots.Select(g => g.tr).ToList().IndexOf(t);

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (!Object.Alive(obj)) return;
            destroyQueue.Add((obj, Time.timeD + Math.Max(0f, t)));
        }
        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject g) DestroyTree(g);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c.enabledState) { c.enabledState = false; Send(c, MsgsOf(c.GetType()).OnDisable); }
                if (c is MonoBehaviour mb) StopAll(mb);
                if (c.awoken) Send(c, MsgsOf(c.GetType()).OnDestroy);
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }
        static void DestroyTree(GameObject g)
        {
            var all = g.Subtree(true).ToList();
            foreach (var o in all)
                foreach (var c in o.comps.ToArray())
                    if (c.enabledState && !c.destroyed) { c.enabledState = false; Send(c, MsgsOf(c.GetType()).OnDisable); }
            foreach (var o in all)
                foreach (var c in o.comps.ToArray())
                {
                    if (c is MonoBehaviour mb) StopAll(mb);
                    if (c.awoken && !c.destroyed) { c.awoken = false; Send(c, MsgsOf(c.GetType()).OnDestroy); }
                }
            g.tr.parentT?.children.Remove(g.tr);
            g.tr.parentT = null;
            foreach (var o in all) { o.destroyed = true; foreach (var c in o.comps) c.destroyed = true; }
        }

        // ---- coroutines ----
        const int KFrame = 0, KSeconds = 1, KEnd = 2, KFixed = 3, KChild = 4, KPoll = 5;
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
        {
            var co = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void Advance(Coroutine co)
        {
            if (co.done) return;
            co.lastFrame = Time.frameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.done) return;
            if (!more) { Finish(co); return; }
            SetWait(co, co.routine.Current);
        }
        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (var w in co.waiters.ToArray())
                if (!w.done && w.kind == KChild && w.child == co) Advance(w);
            co.waiters.Clear();
        }
        internal static void Stop(Coroutine co)
        {
            if (co.done) return;
            co.done = true;
            if (co.child != null) co.child.waiters.Remove(co);
            foreach (var w in co.waiters) if (!w.done && w.child == co) { w.kind = KFrame; w.child = null; }
            co.waiters.Clear();
        }
        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (var c in coroutines.ToArray()) if (c.owner == mb && !c.done) Stop(c);
        }
        static readonly Dictionary<Type, Func<object, bool>> pollers = new Dictionary<Type, Func<object, bool>>();
        static Func<object, bool> PollerOf(Type t)
        {
            if (pollers.TryGetValue(t, out var f)) return f;
            var kw = t.GetProperty("keepWaiting", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var dn = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (kw != null && kw.PropertyType == typeof(bool)) f = o => (bool)kw.GetValue(o);
            else if (dn != null && dn.PropertyType == typeof(bool)) f = o => !(bool)dn.GetValue(o);
            return pollers[t] = f;
        }
        static void SetWait(Coroutine co, object y)
        {
            co.child = null; co.keepWaiting = null; co.kind = KFrame;
            switch (y)
            {
                case null: return;
                case WaitForSeconds w: co.kind = KSeconds; co.until = Time.timeD + w.seconds; return;
                case WaitForEndOfFrame _: co.kind = KEnd; return;
                case WaitForFixedUpdate _: co.kind = KFixed; co.fixedStamp = fixedSteps; return;
                case Coroutine c: Wait(co, c); return;
                case CustomYieldInstruction cy: co.kind = KPoll; co.keepWaiting = () => cy.keepWaiting; return;
                case AsyncOperation op: co.kind = KPoll; co.keepWaiting = () => !op.isDone; return;
                case IEnumerator ie: Wait(co, StartCoroutine(co.owner, ie, co)); return;
            }
            // Any other yielded object with a bool keepWaiting or isDone property is polled here
            // until it reports completion, whereas Unity treats an unrecognised yield value as a
            // wait of one frame.
            var p = PollerOf(y.GetType());
            if (p != null) { co.kind = KPoll; co.keepWaiting = () => p(y); }
        }
        static void Wait(Coroutine co, Coroutine c)
        {
            if (co.done) return;
            if (c.done) return;
            co.kind = KChild; co.child = c; c.waiters.Add(co);
        }
        static bool Ready(Coroutine co)
        {
            switch (co.kind)
            {
                case KFrame: return true;
                case KSeconds: return Time.timeD >= co.until - 1e-7;
                case KPoll:
                    try { return !co.keepWaiting(); }
                    catch (Exception e) { Debug.LogException(e); co.done = true; return false; }
                default: return false;
            }
        }
        internal static void ResumeFrame()
        {
            var frame = Time.frameCount;
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.lastFrame != frame && Ready(co)) Advance(co);
        }
        internal static void ResumeKind(bool fixedStep)
        {
            var k = fixedStep ? KFixed : KEnd;
            var list = coroutines.Where(c => !c.done && c.kind == k && (!fixedStep || c.fixedStamp < fixedSteps)).ToList();
            foreach (var co in list) if (!co.done && co.kind == k) Advance(co);
        }

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
            => invokes.Add(new InvokeEntry { target = mb, method = method, at = Time.timeD + Math.Max(0, time), repeat = repeat });
        internal static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => Time.timeD >= i.at - 1e-7).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (!Object.Alive(i.target)) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.at += Math.Max(i.repeat, 1e-3); else invokes.Remove(i);
                if (!i.target.go.activeInHierarchy) continue;
                var m = FindMethod(i.target.GetType(), i.method, false);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                else Send(i.target, m);
            }
        }

        // ---- frame phases ----
        internal static void RunStarts()
        {
            for (int guard = 0; startQueue.Count > 0 && guard < 100; guard++)
            {
                var batch = startQueue.ToArray(); startQueue.Clear();
                foreach (var c in batch)
                {
                    c.startQueued = false;
                    if (c.destroyed || c.started || !c.enabledState) continue;
                    c.started = true;
                    Send(c, MsgsOf(c.GetType()).Start);
                }
            }
        }
        internal static void Broadcast(Func<Msgs, MethodInfo> pick, object arg = null, bool needStarted = true, Func<Component, bool> only = null)
        {
            foreach (var c in behaviours.ToArray())
            {
                if (c.destroyed || !c.enabledState || (needStarted && !c.started)) continue;
                var m = pick(MsgsOf(c.GetType()));
                if (m != null && (only == null || only(c))) Send(c, m, arg);
            }
        }
        internal static void RunDestroys()
        {
            var due = destroyQueue.Where(d => d.at <= Time.timeD + 1e-7).ToList();
            destroyQueue.RemoveAll(d => d.at <= Time.timeD + 1e-7);
            foreach (var d in due) DestroyNow(d.obj);
        }
        internal static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => !Object.Alive(i.target));
        }
        internal static void Clear()
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.tr.parentT == null) DestroyTree(g);
            objects.Clear(); behaviours.Clear(); startQueue.Clear(); coroutines.Clear(); destroyQueue.Clear(); invokes.Clear();
            fixedSteps = 0;
        }
    }
}
