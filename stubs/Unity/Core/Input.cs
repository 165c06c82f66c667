// Stand-in for the Unity engine: Input (mouse, touches, keys) fed by the host through StandIn.Engine, one frame at a time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279,
        Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public static partial class Input
    {
        internal static Vector3 mouse, lastMouse;
        internal static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        internal static readonly List<List<Action>> queue = new List<List<Action>>();
        internal static int pointerQueueEnd;
        static Touch[] frameTouches = new Touch[0];

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && held[button];
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && down[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && up[button];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool GetKey(string name) => GetKey(KeyOf(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyOf(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyOf(name));
        /// <summary>
        /// Unknown names become KeyCode.None and read false; Unity throws ArgumentException.
        /// </summary>
        static KeyCode KeyOf(string n) => n == "space" ? KeyCode.Space : n == "escape" ? KeyCode.Escape : n == "return" || n == "enter" ? KeyCode.Return : Enum.TryParse(n, true, out KeyCode k) ? k : KeyCode.None;
        /// <summary>
        /// Axes jump straight to -1, 0 or 1 with no smoothing, Mouse X and Y scale the pixel move
        /// by a fixed 0.1, and an unknown axis gives 0, where Unity throws.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return (mouse.x - lastMouse.x) * 0.1f;
                case "Mouse Y": return (mouse.y - lastMouse.y) * 0.1f;
                case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
                case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
                default: return 0f;
            }
        }
        public static Touch[] touches => (Touch[])frameTouches.Clone();
        public static int touchCount => frameTouches.Length;
        public static Touch GetTouch(int index) => frameTouches[index];
        public static bool multiTouchEnabled { get; set; } = true;
        public static DeviceOrientation deviceOrientation => DeviceOrientation.Portrait;

        internal static void Schedule(int frame, Action a)
        {
            while (queue.Count <= frame) queue.Add(new List<Action>());
            queue[frame].Add(a);
        }
        internal static void BeginFrame()
        {
            if (queue.Count > 0) { var now = queue[0]; queue.RemoveAt(0); foreach (var a in now) a(); }
            if (pointerQueueEnd > 0) pointerQueueEnd--;
            // Touches are made only from the left mouse button, at most one with fingerId 0; Unity
            // reads the real touch screen.
            if (down[0] || up[0] || held[0])
            {
                var d = (Vector2)(mouse - lastMouse);
                var phase = down[0] ? TouchPhase.Began : up[0] ? TouchPhase.Ended : d.sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
                frameTouches = new[] { new Touch { fingerId = 0, position = mouse, deltaPosition = down[0] ? Vector2.zero : d, deltaTime = Time.deltaTime, tapCount = 1, phase = phase } };
            }
            else frameTouches = new Touch[0];
        }
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) { down[i] = false; up[i] = false; }
            keysDown.Clear(); keysUp.Clear();
            lastMouse = mouse;
        }
        internal static void SetButton(int b, bool on)
        {
            if (held[b] == on) return;
            held[b] = on; if (on) down[b] = true; else up[b] = true;
        }
        internal static void Reset()
        {
            mouse = lastMouse = Vector3.zero;
            for (int i = 0; i < 3; i++) held[i] = down[i] = up[i] = false;
            keys.Clear(); keysDown.Clear(); keysUp.Clear(); queue.Clear(); pointerQueueEnd = 0; frameTouches = new Touch[0];
        }
    }
}
