// Stand-in for Fabric Crashlytics (Fabric.Crashlytics.Crashlytics): no crash service here; what
// would be reported is written to the log.
using UnityEngine;

namespace Fabric.Crashlytics
{
    public static partial class Crashlytics
    {
        public static void SetUserIdentifier(string identifier)
        {
            Debug.Log("[Crashlytics] user id " + identifier);
        }

        public static void SetUserName(string name)
        {
            Debug.Log("[Crashlytics] user name " + name);
        }

        public static void Log(string message)
        {
            Debug.Log("[Crashlytics] " + message);
        }

        public static void RecordCustomException(string name, string reason, string stackTrace)
        {
            Debug.LogWarning("[Crashlytics] exception " + name + ": " + reason);
        }
    }
}
