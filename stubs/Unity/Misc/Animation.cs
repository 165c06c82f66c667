// Stand-in for the Unity engine: Animator, legacy Animation, ParticleSystem, AudioSource; no clips exist, so every play ends at once.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
        internal string name;
        /// <summary>
        /// Every state reports itself finished, with zero length and no loop. Unity reports the
        /// real playback progress of the state's clip.
        /// </summary>
        public float normalizedTime { get { return 1f; } }
        public float length { get { return 0f; } }
        public bool loop { get { return false; } }
        public bool IsName(string n) { return n == name || n == "Base Layer." + name || (n != null && name != null && n.EndsWith("." + name)); }
    }

    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        RuntimeAnimatorController controller;
        string current;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get { return controller; } set { controller = value; current = null; } }
        string Current { get { return current ?? (controller != null ? controller.defaultState : ""); } }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { name = Current }; }
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            RuntimeAnimatorController.State st = null;
            if (controller != null) foreach (var s in controller.states) if (s.name == stateName) st = s;
            if (st != null) Enter(st); else current = stateName;
        }

        public void SetTrigger(string name) { Changed(name, 0, true); }
        public void SetBool(string name, bool value) { bool old; bools.TryGetValue(name, out old); bools[name] = value; if (old != value) Changed(name, value ? 1 : 0, false); }
        public bool GetBool(string name) { bool v; bools.TryGetValue(name, out v); return v; }
        public void SetInteger(string name, int value) { int old; bool had = ints.TryGetValue(name, out old); ints[name] = value; if (!had || old != value) Changed(name, value, false); }
        public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }
        public void Rebind() { current = null; }
        /// <summary>
        /// This does nothing in the stub; Unity's Animator.Update advances the animator by the
        /// given time.
        /// </summary>
        public void Update(float deltaTime) { }

        void Changed(string parameter, int value, bool trigger)
        {
            if (controller == null || !isActiveAndEnabled) return;
            foreach (var s in controller.states.ToArray())
                if (s.parameter == parameter && (trigger || s.value == value)) { Enter(s); return; }
        }

        /// <summary>
        /// Enter runs each behaviour's OnStateEnter and then at once its OnStateExit. It then
        /// clears the state name unless a behaviour switched state, so Current falls back to the
        /// controller's default state. Unity calls OnStateExit only when the state is later left.
        /// </summary>
        void Enter(RuntimeAnimatorController.State s)
        {
            current = s.name;
            var info = GetCurrentAnimatorStateInfo(0);
            foreach (var b in s.behaviours.ToArray()) b.OnStateEnter(this, info, 0);
            foreach (var b in s.behaviours.ToArray()) b.OnStateExit(this, info, 0);
            if (current == s.name) current = null;
        }
    }

    public partial class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float normalizedTime { get { return length > 0 ? time / length : 1f; } set { time = value * length; } }
        public WrapMode wrapMode { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
    }

    public partial class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get { return false; } }
        public bool IsPlaying(string name) { return false; }

        // A state is made for any name asked, so code that sets time or speed on it works without clips.
        public AnimationState this[string name]
        {
            get
            {
                foreach (var s in states) if (s.name == name) return s;
                var st = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : null };
                states.Add(st);
                return st;
            }
        }
        public void AddClip(AnimationClip clip, string newName) { var s = this[newName]; s.clip = clip; }
        public bool Play() { return clip != null || states.Count > 0; }
        public bool Play(string animation) { this[animation].time = 0; return true; }
        public void Stop() { }
        public void Stop(string name) { }
        public void Sample() { }
        public IEnumerator GetEnumerator() { if (clip != null) { var _ = this[clip.name]; } return states.ToArray().GetEnumerator(); }
    }

    public partial class ParticleSystem : Component
    {
        public partial struct EmissionModule
        {
            internal ParticleSystem ps;
            public bool enabled { get { return ps.emitting; } set { ps.emitting = value; } }
        }
        public partial struct MainModule
        {
            internal ParticleSystem ps;
            public bool loop { get { return ps.loop; } set { ps.loop = value; } }
            public float duration { get { return 0f; } }
        }

        bool emitting = true;
        public EmissionModule emission { get { return new EmissionModule { ps = this }; } }
        public MainModule main { get { return new MainModule { ps = this }; } }
        public bool loop { get; set; }
        public bool isPlaying { get { return false; } }
        public float time { get; set; }
        public void Play() { }
        public void Play(bool withChildren) { }
        public void Stop() { }
        public void Stop(bool withChildren) { }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
    }

    // Silent: a clip has no length, so a play is over at once.
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get { return playing && clip != null && (loop || time < clip.length); } }
        bool playing;
        public void Play() { playing = true; time = 0; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; time = 0; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }
}
