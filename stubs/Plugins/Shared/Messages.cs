// Stand-in helper shared by the library stand-ins: calls a method by name on every script of a
// GameObject, as Unity's SendMessage does (private methods too; an absent method is no error).
using System;
using System.Reflection;
using UnityEngine;

namespace PluginsShared
{
    internal static partial class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Send(GameObject target, string method, object arg, bool hasArg)
        {
            if (target == null || string.IsNullOrEmpty(method)) return;
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                MethodInfo m = Find(mb.GetType(), method, hasArg);
                if (m == null) continue;
                ParameterInfo[] ps = m.GetParameters();
                m.Invoke(mb, ps.Length == 0 ? null : new[] { arg });
            }
        }

        static MethodInfo Find(Type type, string name, bool hasArg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo zero = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name) continue;
                    int n = m.GetParameters().Length;
                    if (n == 1 && hasArg) return m;
                    if (n == 0) zero = m;
                }
                if (zero != null) return zero;
            }
            return null;
        }
    }
}
