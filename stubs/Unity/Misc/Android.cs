// Stand-in for the Unity engine: the Java bridge of Android builds. There is no Java VM here: an
// object is made by class name and a call to it reaches nothing, as on a platform without Java.
using System;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        public string className { get; }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject: no Java here for " + className + "." + methodName);
        }

        public void Dispose() { }
    }
}
