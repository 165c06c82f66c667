// Stand-in for the Unity engine: Instantiate's copy of an object tree (fields copied, references inside the tree remapped)
// and the filling of empty serialized GameObject/Component fields with new children (what a prefab's wiring would hold).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static partial class Cloner
    {
        sealed class RefEq : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) => ReferenceEquals(a, b);
            public int GetHashCode(object o) => RuntimeHelpers.GetHashCode(o);
        }
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(object);
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && !IsEngineBase(t); t = t.BaseType) l.AddRange(t.GetFields(Inst).Where(x => !x.IsLiteral));
            return fieldCache[type] = l.ToArray();
        }
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Storable(f.FieldType, true);
        // The types Unity serializes: plain values, strings, enums, its objects and structs, [Serializable]
        // classes and structs, and arrays or lists of these (one level deep); not dictionaries or interfaces.
        static bool Storable(Type t, bool outer)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (outer && t.IsArray && t.GetArrayRank() == 1) return Storable(t.GetElementType(), false);
            if (outer && IsList(t)) return Storable(t.GetGenericArguments()[0], false);
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }
        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string) && !t.IsArray && !t.IsGenericType
            && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return original.CloneAsset();
            var map = new Dictionary<object, object>(new RefEq());
            var pairs = new List<(Component src, Component dst)>();
            var root = Shell(srcGo, map, pairs);
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            root.name = srcGo.name + "(Clone)";
            var st = srcGo.tr;
            if (pos.HasValue)
            {
                root.tr.SetParent(parent, false);
                root.tr.position = pos.Value; root.tr.rotation = rot ?? Quaternion.identity;
            }
            else if (parent == null || worldStays)
            {
                Vector3 wp = st.position, ws = st.lossyScale; Quaternion wr = st.rotation;
                root.tr.position = wp; root.tr.rotation = wr; root.tr.lscale = ws;
                if (parent != null) root.tr.SetParent(parent, true);
            }
            else root.tr.SetParent(parent, false);
            if (root.activeInHierarchy) Runtime.RefreshTree(root);
            return (Object)map[original];
        }

        static GameObject Shell(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.name, s.tr is RectTransform, s.selfActive) { tag = s.tag, layer = s.layer };
            g.tr.CopyLocal(s.tr);
            map[s] = g; map[s.tr] = g.tr;
            foreach (var c in s.comps.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var d = Runtime.CreateComponent(c.GetType(), g);
                if (d is Behaviour db) db.en = ((Behaviour)c).en;
                g.comps.Add(d); Runtime.Track(d);
                map[c] = d; pairs.Add((c, d));
            }
            foreach (var ch in s.tr.children.ToArray())
            {
                if (ch.destroyed) continue;
                var cg = Shell(ch.go, map, pairs);
                cg.tr.parentT = g.tr; g.tr.children.Add(cg.tr);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType()))
            {
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                // A script's fields that Unity does not serialize keep what the new instance's
                // constructor gave them; the engine's own components copy their whole state.
                if (!IsSerialized(f) && f.DeclaringType.Assembly != typeof(Object).Assembly) continue;
                var v = f.GetValue(src);
                f.SetValue(dst, IsSerialized(f) ? Deep(v, map, 0) : Shallow(v, map));
            }
        }
        static object Map(object v, Dictionary<object, object> map) => v is Object && map.TryGetValue(v, out var m) ? m : v;
        static object Shallow(object v, Dictionary<object, object> map)
        {
            if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) return Deep(v, map, 5);
            if (v is IList l && IsList(v.GetType()) && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0])) return Deep(v, map, 5);
            return Map(v, map);
        }
        static object Deep(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object) return Map(v, map);
            // Because finished copies are kept in the map, two fields holding one plain
            // serializable instance still share one copy in the clone; Unity copies such classes
            // by value, so they come out as two separate instances.
            if (map.TryGetValue(v, out var done)) return done;
            var t = v.GetType();
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Deep(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (IsList(t))
            {
                var src = (IList)v; var r = (IList)Activator.CreateInstance(t, src.Count);
                foreach (var x in src) r.Add(Deep(x, map, depth + 1));
                return r;
            }
            // Plain class instances nested six or more levels deep, counting arrays and lists as
            // levels, are shared with the original rather than copied; Unity's serializer goes
            // down ten levels.
            if (depth < 6 && IsSerializableClass(t))
            {
                var r = FormatterServicesClone(v);
                map[v] = r;
                foreach (var f in Fields(t)) if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(r, Deep(f.GetValue(v), map, depth + 1));
                return r;
            }
            return v;
        }
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object FormatterServicesClone(object v) => memberwise.Invoke(v, null);

        // ---- filling empty serialized references ----
        internal const int MaxDepth = 3;
        // Fields a prefab file set to "none": left empty.
        internal static readonly HashSet<(object, FieldInfo)> keepNull = new HashSet<(object, FieldInfo)>(new PairEq());
        sealed class PairEq : IEqualityComparer<(object, FieldInfo)>
        {
            public bool Equals((object, FieldInfo) a, (object, FieldInfo) b) => ReferenceEquals(a.Item1, b.Item1) && a.Item2 == b.Item2;
            public int GetHashCode((object, FieldInfo) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ p.Item2.GetHashCode();
        }
        internal static void FillTree(GameObject g)
        {
            foreach (var o in g.Subtree(true).ToList()) Fill(o, 0);
        }
        internal static void Fill(GameObject g, int depth)
        {
            foreach (var c in g.comps.ToArray()) if (!(c is Transform)) FillObject(c, g, depth, 0);
        }
        static void FillObject(object target, GameObject owner, int depth, int sdepth)
        {
            foreach (var f in Fields(target.GetType()))
            {
                if (!IsSerialized(f) || keepNull.Contains((target, f))) continue;
                var ft = f.FieldType; var v = f.GetValue(target);
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (Object.Alive(v as Object) || depth >= MaxDepth) continue;
                    // Art a prefab refers to (sprites, textures, clips, materials, fonts) is a blank placeholder named after the field.
                    if (!typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject) && !typeof(ScriptableObject).IsAssignableFrom(ft))
                    {
                        if (!ft.IsAbstract) f.SetValue(target, Resources.Placeholder(ft, f.Name));
                        continue;
                    }
                    // Unity leaves an empty reference field null. Here a new child object named
                    // after the field is made and assigned, and that child's own fields are filled
                    // in turn, until MaxDepth levels of such children have been made.
                    var made = MakeChild(owner, f.Name, ft, depth);
                    if (made != null) f.SetValue(target, made);
                }
                else if (v == null)
                {
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (IsList(ft)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (ft == typeof(AnimationCurve)) f.SetValue(target, new AnimationCurve());
                    else if (sdepth < 3 && IsSerializableClass(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        object n;
                        try { n = Activator.CreateInstance(ft, true); } catch { continue; }
                        f.SetValue(target, n);
                        FillObject(n, owner, depth, sdepth + 1);
                    }
                }
                else if (sdepth < 3 && IsSerializableClass(v.GetType())) FillObject(v, owner, depth, sdepth + 1);
            }
        }
        static Object MakeChild(GameObject owner, string name, Type ft, int depth)
        {
            bool rect = owner.tr is RectTransform;
            if (ft == typeof(RectTransform)) rect = true;
            else if (ft != typeof(GameObject) && ft != typeof(Transform) && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || ft.ContainsGenericParameters)) return null;
            var child = new GameObject(name, rect, true);
            child.tr.parentT = owner.tr; owner.tr.children.Add(child.tr);
            Object result = child;
            if (ft == typeof(Transform) || ft == typeof(RectTransform)) result = child.tr;
            else if (ft != typeof(GameObject))
            {
                try { result = child.AddComponent(ft); }
                catch (Exception e) { Debug.LogException(e); return null; }
            }
            Fill(child, depth + 1);
            return result;
        }
    }
}
