// Stand-in for the Unity engine: UnityEngine.SceneManagement. There are no scene files: loading a scene destroys the
// objects of the scene left behind (not those kept by DontDestroyOnLoad) and gives an empty scene of that name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public partial struct Scene
    {
        internal string sceneName; internal int index;
        public string name => sceneName;
        public int buildIndex => index;
        /// <summary>
        /// Scenes compare equal here when their names match, whereas Unity compares scene handles.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) => a.sceneName == b.sceneName;
        public static bool operator !=(Scene a, Scene b) => a.sceneName != b.sceneName;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => sceneName?.GetHashCode() ?? 0;
    }

    public static partial class SceneManager
    {
        internal const string StartScene = "SceneStartup";
        internal static string activeName = StartScene;
        static readonly List<string> names = new List<string> { StartScene };
        sealed class Pending { public string name; public AsyncOperation op; }
        static readonly List<Pending> pending = new List<Pending>();

        static int IndexOf(string n) { int i = names.IndexOf(n); if (i < 0) { names.Add(n); i = names.Count - 1; } return i; }
        /// <summary>
        /// An unknown build index gets an invented name here instead of failing as it does in
        /// Unity.
        /// </summary>
        static string NameOf(int i) { while (names.Count <= i) names.Add("Scene" + names.Count); return names[i]; }
        public static Scene GetActiveScene() => new Scene { sceneName = activeName, index = IndexOf(activeName) };
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        /// <summary>
        /// The mode is ignored, so an Additive load still replaces the scene, unlike Unity, which
        /// keeps the loaded scenes when adding one.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending.Add(new Pending { name = sceneName });
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new SceneOperation();
            pending.Add(new Pending { name = sceneName, op = op });
            return op;
        }
        sealed class SceneOperation : AsyncOperation { internal void Hold() => progress = 0.9f; internal void Done() => Complete(); }

        // Runs at the end of a frame: the first waiting load whose activation is allowed replaces the scene.
        internal static void ProcessPending()
        {
            if (pending.Count == 0) return;
            var p = pending[0];
            if (p.op != null && !p.op.allowSceneActivation) { ((SceneOperation)p.op).Hold(); return; }
            pending.RemoveAt(0);
            foreach (var g in Runtime.Roots.ToList()) if (!g.keepOnLoad) Object.DestroyImmediate(g);
            activeName = p.name; IndexOf(p.name);
            Time.levelLoadD = Time.timeD;
            ((SceneOperation)p.op)?.Done();
        }
        internal static void Reset() { pending.Clear(); activeName = StartScene; names.Clear(); names.Add(StartScene); }
    }
}
