// Stand-in for the Unity engine: the player's frame loop, as a class the host program (stubs/Player) and the tests call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static partial class Engine
    {
        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        static string persistent;
        public static string PersistentDataPath
        {
            // Each process gets its own new folder under the system temp path unless a path is
            // assigned, so saved files and PlayerPrefs from one run are not there in the next;
            // Unity keeps one fixed folder per app across runs.
            get { return persistent ?? (persistent = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N").Substring(0, 8), "files")); }
            set { persistent = value; PlayerPrefs.Reload(); }
        }
        public static Action<string> Log;

        public static void Step()
        {
            Input.BeginFrame();
            Runtime.RunStarts();
            while (Time.fixedD + Time.fixedDeltaTime <= Time.timeD + 1e-7)
            {
                Time.fixedD += Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    Runtime.Broadcast(m => m.FixedUpdate);
                    try { PhysicsWorld.Step(Time.fixedDeltaTime); } catch (Exception e) { Debug.LogException(e); }
                }
                finally { Time.inFixed = false; }
                Runtime.fixedSteps++;
                Runtime.ResumeKind(true);
            }
            Runtime.Broadcast(m => m.Update);
            Runtime.RunInvokes();
            Runtime.ResumeFrame();
            Runtime.Broadcast(m => m.LateUpdate);
            // Each enabled camera "renders": the scripts on its object get OnPostRender.
            Runtime.Broadcast(m => m.OnPostRender, only: c => c.GetComponent<Camera>() is Camera cam && cam.enabled);
            Runtime.ResumeKind(false);
            // Objects destroyed during the frame are removed here, after LateUpdate, the cameras'
            // OnPostRender and end-of-frame coroutines, whereas Unity removes them before
            // rendering.
            Runtime.RunDestroys();
            SceneManager.ProcessPending();
            Runtime.Compact();
            Time.Advance();
            Input.EndFrame();
        }
        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

        public static void Reset()
        {
            Runtime.Clear();
            Resources.Clear();
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            // The random generator restarts from seed 0 on each Reset, so runs repeat; Unity picks
            // a new seed each time the player starts.
            UnityEngine.Random.InitState(0);
            PlayerPrefs.Reload();
        }

        public static GameObject CreateStartObject(string name, params Type[] components)
        {
            var g = new GameObject(name, components != null && components.Contains(typeof(RectTransform)), false);
            if (components != null) foreach (var t in components) g.AddComponent(t);
            Cloner.FillTree(g);
            g.SetActive(true);
            return g;
        }

        public static IEnumerable<GameObject> RootObjects => Runtime.Roots.ToList();

        public static GameObject FindByPath(string path)
        {
            int i = path.IndexOf('/');
            string head = i < 0 ? path : path.Substring(0, i);
            foreach (var r in Runtime.Roots.ToList())
            {
                if (r.name != head) continue;
                if (i < 0) return r;
                var t = r.transform.Find(path.Substring(i + 1));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static void ApplicationPause(bool paused) => Runtime.Broadcast(m => m.OnApplicationPause, paused, false);
        public static void ApplicationQuit() => Runtime.Broadcast(m => m.OnApplicationQuit, null, false);

        // Input: each call schedules what the next frames see; pointer gestures queue one after another.
        public static void SetMouse(float x, float y, bool down)
            => Input.Schedule(0, () => { Input.mouse = new Vector3(x, y, 0); Input.SetButton(0, down); });
        public static void Tap(float x, float y)
        {
            int f = Input.pointerQueueEnd;
            Input.Schedule(f, () => { Input.mouse = new Vector3(x, y, 0); Input.SetButton(0, true); });
            Input.Schedule(f + 1, () => Input.SetButton(0, false));
            Input.pointerQueueEnd = f + 2;
        }
        public static void Drag(float x1, float y1, float x2, float y2, int frames)
        {
            int f = Input.pointerQueueEnd; frames = Math.Max(1, frames);
            Input.Schedule(f, () => { Input.mouse = new Vector3(x1, y1, 0); Input.SetButton(0, true); });
            for (int i = 1; i <= frames; i++)
            {
                float t = (float)i / frames;
                Input.Schedule(f + i, () => Input.mouse = new Vector3(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t, 0));
            }
            Input.Schedule(f + frames + 1, () => Input.SetButton(0, false));
            Input.pointerQueueEnd = f + frames + 2;
        }
        public static void PressKey(KeyCode key)
        {
            Input.Schedule(0, () => { Input.keys.Add(key); Input.keysDown.Add(key); });
            Input.Schedule(1, () => { Input.keys.Remove(key); Input.keysUp.Add(key); });
        }
    }
}
