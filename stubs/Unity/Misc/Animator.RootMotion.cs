// Stand-in for the Unity engine, for the mini-games: an Animator's root motion, what a run clip does: each
// frame it moves its object forward by a float parameter (units a second, times the animator's speed).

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
