// Stand-in for the Unity engine: Resources, reading placeholder prefabs and text assets from a folder.
//
// Prefab file format (<root>/<path>.prefab), plain text, indentation by spaces:
//   # comment
//   ComponentName              a component on the current object (simple or full class name; RectTransform makes the transform a RectTransform)
//     field: value             under a component (indented deeper): sets its field or property
//   active: false              at object level (same indentation as its component lines): GameObject's active / tag / layer / name
//   child NAME                 a child object; its own lines are indented deeper than this line
// Values: string (rest of line, \n for a newline), int, float, bool, enum names ("A, B" for flags), Vector2/3/4 and Color as
// "x, y[, z[, w]]", lists/arrays as items separated by " | ", and for GameObject/Component fields a path from the
// component's object to an object in the file ("." itself, ".." its parent, "../.." and "../sibling" upward, "child/grandchild"), giving that object or its component of the field's type,
// or "@Resources/path" for another prefab (its root, or its root's component of the field's type).
// A key may be a path into serialized data: "table.list[0].Key: DONE" (lists grow, structs are written back).
// An array or list of objects: their paths (or @prefabs) separated by " | ". A field of an art type given
// "@path" gets that asset; an animator controller is read from <path>.controller (see ReadController).
// "none" for a GameObject/Component field leaves it empty (the filling of empty fields passes it by).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed partial class ResourceRequest : AsyncOperation
    {
        internal Object result;
        public Object asset => result;
        internal ResourceRequest(Object o) { result = o; Complete(); }
    }

    public static partial class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        internal static void Clear() { cache.Clear(); }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var type = systemTypeInstance ?? typeof(Object);
            if (cache.TryGetValue((path, type), out var hit) && Object.Alive(hit)) return hit;
            var r = LoadNew(path, type);
            if (r != null) cache[(path, type)] = r;
            return r;
        }
        /// <summary>
        /// The load runs synchronously before the request is made, and the request is already
        /// complete when returned; Unity's ResourceRequest loads in the background and reports
        /// isDone only on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest(Load(path));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(Load<T>(path));
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(Load(path, type));
        /// <summary>
        /// Completes at once and unloads nothing, while Unity's call finishes over later frames and
        /// frees assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        /// <summary>
        /// Only forgets the cache entries holding this object, so the next Load of that path builds
        /// a new one while this object stays alive; Unity instead unloads the asset's data and
        /// rejects GameObjects and components.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { foreach (var k in cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList()) cache.Remove(k); }
        /// <summary>
        /// Any concrete type with any path gives a new blank object named after the last part of
        /// the path (null for an abstract type), while Unity gives only the built-in assets it
        /// actually has.
        /// </summary>
        public static T GetBuiltinResource<T>(string path) where T : Object => Placeholder(typeof(T), path) as T;

        static string Root => StandIn.Engine.ResourcesRoot;
        static Object LoadNew(string path, Type type)
        {
            string file = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            bool wantGo = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            bool any = type == typeof(Object);
            if ((wantGo || any) && File.Exists(file + ".prefab"))
            {
                GameObject go;
                if (type == typeof(GameObject)) go = Prefab.Read(file + ".prefab", Last(path));
                else go = Load(path, typeof(GameObject)) as GameObject;
                if (go == null) return null;
                return type == typeof(GameObject) || any ? (Object)go : go.GetComponent(type);
            }
            if (type == typeof(RuntimeAnimatorController) && File.Exists(file + ".controller")) return ReadController(file + ".controller", path);
            if (type == typeof(TextAsset) || any)
                foreach (var ext in new[] { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".yaml" })
                    if (File.Exists(file + ext)) return new TextAsset { name = Last(path), data = File.ReadAllBytes(file + ext) };
            if (wantGo || any || type == typeof(TextAsset))
            {
                Debug.LogWarning("Resources.Load: nothing at \"" + path + "\" for " + type.Name);
                return null;
            }
            // Any other type reaches this line, including a RuntimeAnimatorController with no
            // .controller file, and gets a blank placeholder named after the path even though no
            // file exists, so such a Load never returns null for a concrete type; Unity returns
            // null when nothing is at the path.
            return Placeholder(type, path);
        }
        // An animator controller file (<path>.controller): "default STATE", and one line a state,
        // "state NAME PARAMETER VALUE [StateMachineBehaviour class ...]".
        static Object ReadController(string file, string path)
        {
            var c = new RuntimeAnimatorController { name = Last(path) };
            foreach (var raw in File.ReadAllLines(file))
            {
                var w = raw.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || w[0].StartsWith("#")) continue;
                if (w[0] == "default" && w.Length > 1) c.defaultState = w[1];
                else if (w[0] == "state" && w.Length >= 4)
                    c.AddState(w[1], w[2], int.Parse(w[3], CultureInfo.InvariantCulture),
                        w.Skip(4).Select(n => Prefab.FindType(n, typeof(StateMachineBehaviour))).Where(t => t != null).Select(t => (StateMachineBehaviour)Activator.CreateInstance(t, true)).ToArray());
            }
            return c;
        }
        static string Last(string path) { int i = path.LastIndexOf('/'); return i < 0 ? path : path.Substring(i + 1); }
        internal static Object Placeholder(Type type, string path)
        {
            if (type.IsAbstract) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = Last(path);
            return o;
        }
    }

    internal static partial class Prefab
    {
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        internal static Type FindType(string n) => FindType(n, typeof(Component));
        internal static Type FindType(string n, Type baseType)
        {
            if (typeCache.TryGetValue(n, out var t) && baseType.IsAssignableFrom(t)) return t;
            var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .Where(x => baseType.IsAssignableFrom(x) && (x.FullName == n || x.Name == n)).ToList();
            t = all.FirstOrDefault(x => x.FullName == n) ?? all.FirstOrDefault(x => !x.IsNested) ?? all.FirstOrDefault();
            if (t != null) typeCache[n] = t;
            return t;
        }

        static readonly HashSet<string> loading = new HashSet<string>();
        sealed class Frame { public int indent; public GameObject obj; public Component comp; }

        internal static GameObject Read(string file, string name)
        {
            var root = new GameObject(name, false, true) { isAsset = true };
            var refs = new List<(Component comp, object target, MemberInfo member, Type type, string path)>();
            var stack = new List<Frame> { new Frame { indent = -1, obj = root } };
            int lineNo = 0;
            foreach (var raw in File.ReadAllLines(file))
            {
                lineNo++;
                var line = raw.TrimEnd();
                var body = line.TrimStart();
                if (body.Length == 0 || body.StartsWith("#")) continue;
                int indent = line.Length - body.Length;
                while (stack.Count > 1 && stack[stack.Count - 1].indent >= indent) stack.RemoveAt(stack.Count - 1);
                var top = stack[stack.Count - 1];
                string where = file + ":" + lineNo;
                if (top.comp != null)
                {
                    int c = body.IndexOf(':');
                    if (c <= 0) { Debug.LogWarning(where + ": expected 'field: value'"); continue; }
                    SetMember(top.comp, body.Substring(0, c).Trim(), body.Substring(c + 1).Trim(), refs, where);
                    continue;
                }
                var obj = top.obj;
                if (body.StartsWith("child "))
                {
                    var ch = new GameObject(body.Substring(6).Trim(), false, true);
                    ch.tr.parentT = obj.tr; obj.tr.children.Add(ch.tr);
                    stack.Add(new Frame { indent = indent, obj = ch });
                }
                else if (body.Contains(":"))
                {
                    int c = body.IndexOf(':');
                    string k = body.Substring(0, c).Trim(), v = body.Substring(c + 1).Trim();
                    switch (k)
                    {
                        case "active": obj.selfActive = bool.Parse(v); break;
                        case "tag": obj.tag = v; break;
                        case "layer": obj.layer = int.Parse(v, CultureInfo.InvariantCulture); break;
                        case "name": obj.name = v; break;
                        default: Debug.LogWarning(where + ": unknown object setting " + k); break;
                    }
                }
                else
                {
                    var t = FindType(body);
                    if (t == null) { Debug.LogWarning(where + ": no component class " + body); continue; }
                    Component comp;
                    try { comp = obj.AddComponent(t); } catch (Exception e) { Debug.LogWarning(where + ": " + e.Message); continue; }
                    stack.Add(new Frame { indent = indent, obj = obj, comp = comp });
                }
            }
            foreach (var (comp, target, member, type, path) in refs)
            {
                if (path.StartsWith("@") && ElementType(type) == null)
                {
                    var p = path.Substring(1).Trim();
                    if (loading.Contains(p)) { Debug.LogWarning(file + ": prefab refers to itself: " + p); continue; }
                    loading.Add(p);
                    try { Set(target, member, Resources.Load(p, type)); } finally { loading.Remove(p); }
                    continue;
                }
                var elem = ElementType(type);
                if (elem != null)
                {
                    // An array or list of objects in the file: their paths separated by " | ".
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
                    foreach (var one in path.Split(new[] { " | " }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (one.Trim().StartsWith("@")) { list.Add(Resources.Load(one.Trim().Substring(1).Trim(), elem)); continue; }
                        var t = one.Trim() == "." ? comp.transform : comp.transform.Find(one.Trim());
                        if (t == null) Debug.LogWarning(file + ": no object at " + one); else list.Add(RefOf(t, elem));
                    }
                    if (type.IsArray) { var arr = Array.CreateInstance(elem, list.Count); list.CopyTo(arr, 0); Set(target, member, arr); }
                    else Set(target, member, list);
                    continue;
                }
                if (path == "none" && member is FieldInfo nf) { Cloner.keepNull.Add((target, nf)); continue; }
                Transform found = comp.transform; string rest = path;
                for (; found != null && (rest == ".." || rest.StartsWith("../")); rest = rest.Length > 3 ? rest.Substring(3) : ".") found = found.parent;
                if (found != null && rest != ".") found = found.Find(rest);
                if (found == null) { Debug.LogWarning(file + ": no object at " + path); continue; }
                Set(target, member, RefOf(found, type));
            }
            Cloner.FillTree(root);
            return root;
        }
        static object RefOf(Transform t, Type type) => type == typeof(GameObject) ? (object)t.gameObject : type.IsAssignableFrom(t.GetType()) ? t : t.GetComponent(type);

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static MemberInfo FindMember(Type type, string n)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(n, All); if (f != null) return f;
                var p = t.GetProperty(n, All); if (p != null && p.CanWrite) return p;
            }
            return null;
        }
        static Type TypeOf(MemberInfo m) => m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
        static void Set(object target, MemberInfo m, object v) { if (m is FieldInfo f) f.SetValue(target, v); else ((PropertyInfo)m).SetValue(target, v); }

        static bool IsRef(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        static Type ArtElement(Type t)
        {
            var e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            return e != null && typeof(Object).IsAssignableFrom(e) && !IsRef(e) ? e : null;
        }
        static Type ElementType(Type t)
        {
            var e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            return e != null && IsRef(e) ? e : null;
        }

        // key is a field, or a path into serialized objects: "table.list[0].Key".
        static void SetMember(Component comp, string key, string value, List<(Component, object, MemberInfo, Type, string)> refs, string where)
        {
            object target = comp;
            var parts = key.Split('.');
            try
            {
                var chain = new List<(object parent, string part, object child)>();
                for (int i = 0; i < parts.Length - 1; i++) { var child = Step(target, parts[i]); chain.Add((target, parts[i], child)); target = child; }
                var m = FindMember(target.GetType(), parts[parts.Length - 1]);
                if (m == null) { Debug.LogWarning(where + ": " + target.GetType().Name + " has no field " + parts[parts.Length - 1]); return; }
                var type = TypeOf(m);
                if (IsRef(type) || ElementType(type) != null || (typeof(Object).IsAssignableFrom(type) && value.StartsWith("@") && IsRef(type))) refs.Add((comp, target, m, type, value));
                else if (typeof(Object).IsAssignableFrom(type) && value.StartsWith("@")) Set(target, m, Resources.Load(value.Substring(1).Trim(), type));
                else if (ArtElement(type) is Type art && value.StartsWith("@"))
                {
                    // A list of art assets: "@path | @path".
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(art));
                    foreach (var one in value.Split(new[] { " | " }, StringSplitOptions.RemoveEmptyEntries)) list.Add(Resources.Load(one.Trim().TrimStart('@').Trim(), art));
                    if (type.IsArray) { var arr = Array.CreateInstance(art, list.Count); list.CopyTo(arr, 0); Set(target, m, arr); } else Set(target, m, list);
                }
                else Set(target, m, Parse(type, value));
                // A struct on the path is a copy: put each one back into its holder.
                for (int i = chain.Count - 1; i >= 0; i--)
                {
                    var (parent, part, child) = chain[i];
                    if (!child.GetType().IsValueType) continue;
                    int bi = part.IndexOf('[');
                    var pm = FindMember(parent.GetType(), bi < 0 ? part : part.Substring(0, bi));
                    if (bi < 0) Set(parent, pm, child);
                    else ((IList)(pm is FieldInfo pf ? pf.GetValue(parent) : ((PropertyInfo)pm).GetValue(parent)))[int.Parse(part.Substring(bi + 1, part.IndexOf(']') - bi - 1))] = child;
                }
            }
            catch (Exception e) { Debug.LogWarning(where + ": cannot set " + key + ": " + e.Message); }
        }

        // One step of a path: "name" or "name[index]", making the object or list element when empty.
        static object Step(object target, string part)
        {
            int index = -1, b = part.IndexOf('[');
            if (b >= 0) { index = int.Parse(part.Substring(b + 1, part.IndexOf(']') - b - 1)); part = part.Substring(0, b); }
            var m = FindMember(target.GetType(), part);
            if (m == null) throw new MissingMemberException(target.GetType().Name, part);
            var type = TypeOf(m);
            var value = m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
            if (value == null) { value = New(type); Set(target, m, value); }
            if (index < 0) return value;
            var list = (IList)value;
            var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            if (type.IsArray && list.Count <= index)
            {
                var arr = Array.CreateInstance(elem, index + 1); ((Array)list).CopyTo(arr, 0); Set(target, m, arr); list = arr;
            }
            while (list.Count <= index) list.Add(New(elem));
            if (list[index] == null) list[index] = New(elem);
            return list[index];
        }
        static object New(Type t)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
        }
        static float F(string s) => float.Parse(s.Trim(), CultureInfo.InvariantCulture);
        internal static object Parse(Type type, string v)
        {
            if (type == typeof(string)) return v.Replace("\\n", "\n");
            if (type.IsEnum) return Enum.Parse(type, v, true);
            if (type == typeof(bool)) return bool.Parse(v);
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
            var n = v.Split(',');
            if (type == typeof(Vector2)) return new Vector2(F(n[0]), F(n[1]));
            if (type == typeof(Vector3)) return new Vector3(F(n[0]), F(n[1]), n.Length > 2 ? F(n[2]) : 0);
            if (type == typeof(Vector4)) return new Vector4(F(n[0]), F(n[1]), F(n[2]), F(n[3]));
            if (type == typeof(Color)) return new Color(F(n[0]), F(n[1]), F(n[2]), n.Length > 3 ? F(n[3]) : 1f);
            Type elem = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (elem != null)
            {
                var items = v.Length == 0 ? new string[0] : v.Split(new[] { " | " }, StringSplitOptions.None);
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
                foreach (var it in items) list.Add(Parse(elem, it.Trim()));
                if (!type.IsArray) return list;
                var arr = Array.CreateInstance(elem, list.Count); list.CopyTo(arr, 0); return arr;
            }
            throw new NotSupportedException("type " + type.Name);
        }
    }
}
