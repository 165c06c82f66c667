/*
 * Nests a constant obstacle speed of 1 under DEFINE_APP.GM_FLAPPY.
 */
using UnityEngine;

public class DEFINE_GM_FLAPPY : MonoBehaviour {

    public class DEFINE_APP
    {
        public static class GM_FLAPPY
        {
            public const float OBSTACLE_SPEED = 1f;
        }

    }
}
