// Stand-in for the Unity engine: SystemInfo, Profiler, JsonUtility (public and [SerializeField] fields), and
// IMGUI (GUI, GUILayout, GUIStyle) and Gizmos as no-ops, since nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static partial class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        // In MB, from /proc/meminfo where there is one.
        public static int systemMemorySize
        {
            get
            {
                try
                {
                    foreach (var l in System.IO.File.ReadAllLines("/proc/meminfo"))
                        if (l.StartsWith("MemTotal:")) return (int)(long.Parse(l.Substring(9).Trim().Split(' ')[0]) / 1024);
                }
                catch (Exception) { }
                // Gives 0 where /proc/meminfo cannot be read, such as on Windows or macOS, while
                // Unity reports the device memory on every platform.
                return 0;
            }
        }
    }

    public partial class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public partial class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// The copy shares the same normal state object, so changing its textColor also changes the
        /// original. In Unity the copy has its own states.
        /// </summary>
        public GUIStyle(GUIStyle other) { normal = other.normal; fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
    }

    public partial class GUISkin
    {
        public GUIStyle box { get; } = new GUIStyle();
        public GUIStyle label { get; } = new GUIStyle();
        public GUIStyle button { get; } = new GUIStyle();
    }

    public sealed partial class GUILayoutOption { }

    public static partial class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        /// <summary>
        /// Always returns the value passed in, since no click can flip it as in Unity.
        /// </summary>
        public static bool Toggle(Rect position, bool value, string text) { return value; }
    }

    public static partial class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        /// <summary>
        /// Always false, as no click ever happens; Unity returns true for the frame the button is
        /// clicked.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
        public static void Space(float pixels) { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        /// <summary>
        /// Hands back the same scroll position, as nothing scrolls.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
    }

    public static partial class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static partial class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        /// <summary>
        /// prettyPrint is ignored, so output is always compact, unlike Unity, which indents it when
        /// true.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            int i = 0;
            var tree = Parse(json, ref i) as Dictionary<string, object>;
            if (tree == null) throw new ArgumentException("JSON parse error: not an object");
            return Build(tree, type);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var list = new List<FieldInfo>();
            // Base class fields first, each class's in declaration order.
            for (; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                var own = new List<FieldInfo>();
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !f.IsPublic) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (Supported(f.FieldType)) own.Add(f);
                }
                list.InsertRange(0, own);
            }
            return list;
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool Supported(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || t == typeof(decimal)) return true;
            var e = ElementType(t);
            if (e != null) return ElementType(e) == null && Supported(e);
            // Fields holding a UnityEngine.Object are left out altogether, whereas Unity's
            // JsonUtility writes them as an instanceID entry.
            if (typeof(Object).IsAssignableFrom(t)) return false;
            return (t.IsValueType || t.IsSerializable) && !t.IsGenericTypeDefinition;
        }

        static void WriteObject(StringBuilder sb, object obj)
        {
            sb.Append('{');
            bool first = true;
            foreach (var f in Fields(obj.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                WriteString(sb, f.Name);
                sb.Append(':');
                WriteValue(sb, f.GetValue(obj), f.FieldType);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type t)
        {
            if (t == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            if (t == typeof(float)) { sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(double)) { sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(char)) { WriteString(sb, v.ToString()); return; }
            if (t.IsPrimitive || t == typeof(decimal)) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            var e = ElementType(t);
            if (e != null)
            {
                sb.Append('[');
                bool first = true;
                if (v != null) foreach (var x in (IEnumerable)v) { if (!first) sb.Append(','); first = false; WriteValue(sb, x, e); }
                sb.Append(']');
                return;
            }
            if (v == null) v = Activator.CreateInstance(t, true);
            WriteObject(sb, v);
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default: if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c); break;
                }
            }
            sb.Append('"');
        }

        static object Build(object node, Type t)
        {
            if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return node as string ?? Convert.ToString(node, CultureInfo.InvariantCulture);
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(node, CultureInfo.InvariantCulture));
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(node, t, CultureInfo.InvariantCulture);
            var e = ElementType(t);
            if (e != null)
            {
                var items = node as List<object> ?? new List<object>();
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                foreach (var x in items) list.Add(Build(x, e));
                if (!t.IsArray) return list;
                var arr = Array.CreateInstance(e, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            // No check stops UnityEngine.Object types here, while Unity's FromJson throws
            // ArgumentException for MonoBehaviour and ScriptableObject.
            var obj = Activator.CreateInstance(t, true);
            var dict = node as Dictionary<string, object>;
            if (dict != null)
                foreach (var f in Fields(t))
                {
                    object v;
                    if (dict.TryGetValue(f.Name, out v)) f.SetValue(obj, Build(v, f.FieldType));
                }
            return obj;
        }

        static object Parse(string s, ref int i)
        {
            Skip(s, ref i);
            if (i >= s.Length) throw new ArgumentException("JSON parse error: unexpected end");
            char c = s[i];
            if (c == '{')
            {
                var d = new Dictionary<string, object>();
                i++; Skip(s, ref i);
                if (s[i] == '}') { i++; return d; }
                while (true)
                {
                    Skip(s, ref i);
                    var key = (string)Parse(s, ref i);
                    Skip(s, ref i);
                    if (s[i++] != ':') throw new ArgumentException("JSON parse error: ':' expected");
                    d[key] = Parse(s, ref i);
                    Skip(s, ref i);
                    if (s[i] == ',') { i++; continue; }
                    if (s[i++] == '}') return d;
                    throw new ArgumentException("JSON parse error: ',' or '}' expected");
                }
            }
            if (c == '[')
            {
                var l = new List<object>();
                i++; Skip(s, ref i);
                if (s[i] == ']') { i++; return l; }
                while (true)
                {
                    l.Add(Parse(s, ref i));
                    Skip(s, ref i);
                    if (s[i] == ',') { i++; continue; }
                    if (s[i++] == ']') return l;
                    throw new ArgumentException("JSON parse error: ',' or ']' expected");
                }
            }
            if (c == '"')
            {
                var sb = new StringBuilder();
                i++;
                while (s[i] != '"')
                {
                    if (s[i] == '\\')
                    {
                        i++;
                        switch (s[i])
                        {
                            case 'n': sb.Append('\n'); break;
                            case 'r': sb.Append('\r'); break;
                            case 't': sb.Append('\t'); break;
                            case 'b': sb.Append('\b'); break;
                            case 'f': sb.Append('\f'); break;
                            case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 4), 16)); i += 4; break;
                            default: sb.Append(s[i]); break;
                        }
                        i++;
                    }
                    else sb.Append(s[i++]);
                }
                i++;
                return sb.ToString();
            }
            if (s.Length - i >= 4 && string.CompareOrdinal(s, i, "true", 0, 4) == 0) { i += 4; return true; }
            if (s.Length - i >= 5 && string.CompareOrdinal(s, i, "false", 0, 5) == 0) { i += 5; return false; }
            if (s.Length - i >= 4 && string.CompareOrdinal(s, i, "null", 0, 4) == 0) { i += 4; return null; }
            int st = i;
            while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
            if (st == i) throw new ArgumentException("JSON parse error at " + i);
            return double.Parse(s.Substring(st, i - st), CultureInfo.InvariantCulture);
        }

        static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
    }
}

namespace UnityEngine.Profiling
{
    public static partial class Profiler
    {
        public static uint usedHeapSize { get { return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false)); } }
        public static uint GetMonoUsedSize() { return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false)); }
        /// <summary>
        /// Uses the whole process working set, not the managed heap size that Unity reports, so it
        /// also counts native memory and code.
        /// </summary>
        public static uint GetMonoHeapSize() { return (uint)Math.Min(uint.MaxValue, System.Diagnostics.Process.GetCurrentProcess().WorkingSet64); }
        /// <summary>
        /// Counts only the memory the garbage collector tracks, while Unity's figure counts all
        /// memory Unity has allocated.
        /// </summary>
        public static uint GetTotalAllocatedMemory() { return GetMonoUsedSize(); }
        public static uint GetTotalReservedMemory() { return GetMonoHeapSize(); }
    }
}
