// Stands in for the parts of the Unity engine API (UnityEngine) that the room and avatar scripts call:
// Mathf.NextPowerOfTwo, Animation.cullingType, Animator.Stop, ParticleSystem emission rate.
namespace UnityEngine
{
    public static partial class Mathf
    {
        public static int NextPowerOfTwo(int value)
        {
            int result = 1;
            while (result < value) result <<= 1;
            return result;
        }
    }

    public enum AnimationCullingType { AlwaysAnimate }

    public partial class Animation
    {
        public AnimationCullingType cullingType { get; set; }
    }

    public partial class Animator
    {
        // The old Animator.Stop: the animator stops updating, as when it is disabled.
        public void Stop() { enabled = false; }
    }

    public partial class ParticleSystem
    {
        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        MinMaxCurve emissionRate;

        public partial struct EmissionModule
        {
            public MinMaxCurve rateOverTime { get { return ps.emissionRate; } set { ps.emissionRate = value; } }
        }
    }
}
