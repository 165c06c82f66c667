// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent with runtime and persistent listeners, UnityAction).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract partial class UnityEventBase
    {
        readonly List<KeyValuePair<object, string>> persistent = new List<KeyValuePair<object, string>>();
        protected readonly List<Delegate> calls = new List<Delegate>();

        // What a prefab wires in the editor: a target object and a method name, called by reflection.
        public void AddPersistentListener(object target, string method) { persistent.Add(new KeyValuePair<object, string>(target, method)); }
        public void RemoveAllListeners() { calls.Clear(); }

        // The calls a prefab stores (stubs/Unity/Parts/Minigames.cs).
        partial void InvokeStored(object[] args);
        protected void InvokeAll(object[] args)
        {
            InvokeStored(args);
            foreach (var p in persistent.ToArray())
            {
                if (p.Key == null || (p.Key is Object o && o == null)) continue;
                var m = FindMethod(p.Key.GetType(), p.Value, args);
                if (m == null) { Debug.LogWarning("UnityEvent: no method " + p.Value + " on " + p.Key.GetType().Name); continue; }
                var ps = m.GetParameters();
                var a = new object[ps.Length];
                for (int i = 0; i < ps.Length && i < args.Length; i++) a[i] = args[i];
                Call(() => m.Invoke(p.Key, a));
            }
            foreach (var d in calls.ToArray()) Call(() => d.DynamicInvoke(args));
        }

        // Reflection wraps a listener's exception; it is passed on as the listener threw it.
        static void Call(Func<object> f)
        {
            try { f(); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        static MethodInfo FindMethod(Type t, string name, object[] args)
        {
            MethodInfo best = null;
            for (; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    int n = m.GetParameters().Length;
                    if (n == args.Length) return m;
                    if (n == 0 && best == null) best = m;
                }
            return best;
        }
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { InvokeAll(new object[0]); }
    }

    [Serializable]
    public abstract partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }

    [Serializable]
    public abstract partial class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { calls.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(new object[] { arg0, arg1 }); }
    }
}
