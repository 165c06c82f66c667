// Stand-in for the Unity engine, for the mini-games: a UnityEvent's persistent calls as a prefab stores them
// (target object, method name, one bool argument), called by name on the target's scripts when the event fires;
// and an Animator's root motion, what a run clip does: each frame it moves its object forward by a float parameter
// (units a second, times the animator's speed).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public partial class PersistentCall
    {
        public GameObject m_Target;
        public string m_MethodName;
        public bool m_BoolArgument;
    }

    public abstract partial class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        partial void InvokeStored(object[] args)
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
                    try { m.Invoke(mb, a); }
                    catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                    break;
                }
            }
        }
    }
}

namespace UnityEngine
{
    public partial class Animator
    {
        public bool applyRootMotion { get; set; }
        // The float parameter the placeholder's run clip turns into forward root motion.
        public string rootMotionParameter { get; set; }

        void LateUpdate()
        {
            if (!applyRootMotion || string.IsNullOrEmpty(rootMotionParameter)) return;
            transform.position += transform.forward * (GetFloat(rootMotionParameter) * speed * Time.deltaTime);
        }
    }
}
