// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool selfActive = true;
        internal bool isAsset;
        internal bool keepOnLoad;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            Init(name, components != null && components.Contains(typeof(RectTransform)));
            if (components != null) foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool rect, bool active) { selfActive = active; Init(name, rect); }
        void Init(string n, bool rect)
        {
            name = n;
            Runtime.constructingFor = this;
            try { tr = rect ? new RectTransform() : new Transform(); } finally { Runtime.constructingFor = null; }
            tr.go = this; comps.Add(tr);
            Runtime.objects.Add(this);
        }

        public Transform transform => tr;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => selfActive;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = tr; t != null; t = t.parentT)
                {
                    var g = t.go;
                    if (!g.selfActive || g.destroyed) return false;
                    if (t.parentT == null) return !g.isAsset;
                }
                return false;
            }
        }
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public void SetActive(bool value)
        {
            if (destroyed || selfActive == value) return;
            selfActive = value;
            Runtime.RefreshTree(this);
        }
        public GameObject gameObject => this;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) tr.ReplaceWithRect();
                return tr;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
            var c = Runtime.CreateComponent(type, this);
            comps.Add(c);
            Runtime.Track(c);
            Runtime.Refresh(c);
            return c;
        }

        static bool Live(Component c) => !c.destroyed;
        public Component GetComponent(Type type) => comps.FirstOrDefault(c => Live(c) && type.IsInstanceOfType(c));
        public T GetComponent<T>() { var c = GetComponent(typeof(T)); return c == null ? default(T) : (T)(object)c; }
        public Component GetComponent(string type) => comps.FirstOrDefault(c => Live(c) && c.GetType().Name == type);
        public Component[] GetComponents(Type type) => comps.Where(c => Live(c) && type.IsInstanceOfType(c)).ToArray();
        public T[] GetComponents<T>() => comps.Where(c => Live(c) && c is T).Cast<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        internal IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var ch in tr.children.ToArray())
                foreach (var g in ch.go.Subtree(includeInactive)) yield return g;
        }
        IEnumerable<GameObject> Ancestry() { for (var t = tr; t != null; t = t.parentT) yield return t.go; }

        public Component GetComponentInChildren(Type type, bool includeInactive = false) => Subtree(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        public T GetComponentInChildren<T>(bool includeInactive = false) { var c = GetComponentInChildren(typeof(T), includeInactive); return c == null ? default(T) : (T)(object)c; }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Subtree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Subtree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component GetComponentInParent(Type type) => Ancestry().Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        public T GetComponentInParent<T>() { var c = GetComponentInParent(typeof(T)); return c == null ? default(T) : (T)(object)c; }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => Ancestry().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        public void GetComponentsInParent<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInParent<T>(includeInactive)); }

        public static GameObject Find(string name)
        {
            foreach (var g in Runtime.objects.ToArray())
            {
                if (g.destroyed || g.tr.parentT != null || !g.activeInHierarchy) continue;
                if (g.name == name) return g;
                // A name that starts with '/' gives an index of 0, so it is not split into root
                // and path here. The search then looks for an object whose whole name is that
                // string and returns null, whereas Unity reads a leading '/' as a path from a root
                // object.
                int i = name.IndexOf('/');
                if (i > 0 && g.name == name.Substring(0, i)) { var t = g.tr.Find(name.Substring(i + 1)); if (t != null && t.go.activeInHierarchy) return t.go; }
                var hit = g.Subtree(false).FirstOrDefault(x => x.name == name);
                if (hit != null) return hit;
            }
            return null;
        }
    }

    public partial class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enabledState, started, startQueued;
        public Component() { go = Runtime.constructingFor; }
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string v) { if (go != null) go.name = v; else base.SetName(v); }

        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(string type) => go.GetComponent(type);
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => go.GetComponents(results);
        public Component GetComponentInChildren(Type t, bool includeInactive = false) => go.GetComponentInChildren(t, includeInactive);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => go.GetComponentsInChildren(t, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => go.GetComponentsInChildren(includeInactive, results);
        public Component GetComponentInParent(Type t) => go.GetComponentInParent(t);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);
    }

    public partial class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled { get => en; set { if (en == value) return; en = value; Runtime.Refresh(this); } }
        public bool isActiveAndEnabled => enabledState;
    }

    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (destroyed || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Runtime.StartCoroutine(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Runtime.FindMethod(GetType(), methodName, value != null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var ie = m.Invoke(this, value != null ? new[] { value } : null) as IEnumerator;
            if (ie == null) return null;
            var co = StartCoroutine(ie);
            if (co != null) co.methodName = methodName;
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) Runtime.Stop(routine); }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Runtime.coroutines.ToArray()) if (c.owner == this && c.routine == routine) Runtime.Stop(c); }
        public void StopCoroutine(string methodName) { foreach (var c in Runtime.coroutines.ToArray()) if (c.owner == this && c.methodName == methodName) Runtime.Stop(c); }
        public void StopAllCoroutines() => Runtime.StopAll(this);

        public void Invoke(string methodName, float time) => Runtime.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Runtime.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Runtime.invokes.RemoveAll(i => i.target == this);
        public void CancelInvoke(string methodName) => Runtime.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        public bool IsInvoking() => Runtime.invokes.Any(i => i.target == this);
        public bool IsInvoking(string methodName) => Runtime.invokes.Any(i => i.target == this && i.method == methodName);
        public static void print(object message) => Debug.Log(message);
    }
}
