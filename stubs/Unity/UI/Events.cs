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

    // A persistent call as a prefab stores it: target object, method name, one bool argument.
    [Serializable]
    public partial class PersistentCall
    {
        public GameObject m_Target;
        public string m_MethodName;
        public bool m_BoolArgument;
    }

    [Serializable]
    public abstract partial class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        protected readonly List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() { calls.Clear(); }

        // The prefab's calls first (by name on the target's scripts, with the bool or no argument), then the runtime listeners.
        protected void InvokeAll(object[] args)
        {
            foreach (var c in m_PersistentCalls.ToArray())
            {
                if (c.m_Target == null) continue;
                foreach (var mb in c.m_Target.GetComponents<MonoBehaviour>())
                {
                    var m = mb.GetType().GetMethod(c.m_MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
                    var a = new object[] { c.m_BoolArgument };
                    if (m == null) { m = mb.GetType().GetMethod(c.m_MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null); a = null; }
                    if (m == null) continue;
                    Call(() => m.Invoke(mb, a));
                    break;
                }
            }
            foreach (var d in calls.ToArray()) Call(() => d.DynamicInvoke(args));
        }

        // Reflection wraps a listener's exception; it is passed on as the listener threw it.
        static void Call(Func<object> f)
        {
            try { f(); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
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
