/*
 * Provides a DebugMenu singleton that is created on first use and kept across scene loads,
 * together with a static LogCallback event that log pages subscribe to.
 */
namespace Syrobex
{
    using UnityEngine;

    public class DebugMenu : ContentsBehaviour
    {
        public static event Application.LogCallback LogCallback;

        protected static DebugMenu me = null;
        public static DebugMenu Instance
        {
            get
            {
                // The first access creates a GameObject named DebugMenu carrying this component,
                // keeps it across scene loads and leaves it inactive. Later accesses return the
                // same instance.
                if (me == null)
                {
                    me = (new GameObject("DebugMenu")).AddComponent<DebugMenu>();
                    DontDestroyOnLoad(me);

                    me.gameObject.SetActive(false);
                    me.gameObject.SetActive(false);
                }

                return me;
            }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        public static bool IsContentsVisible
        {
            get { return false; }
        }

        public static void ChangeVisible(bool menu, bool contents = true)
        {
        }
    }
}
