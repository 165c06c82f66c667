using UnityEngine;

namespace Fabric.Answers.Internal
{
	/// <summary>
	/// Helper class to wrap the Java Answers Instance in Android.
	/// </summary>
	internal class AnswersSharedInstanceJavaObject
	{
		private AndroidJavaObject javaObject;

		public AnswersSharedInstanceJavaObject()
		{
			// This class exists only on Android builds that include the Answers library.
			var answersClass = new AndroidJavaClass("com.crashlytics.android.answers.Answers");
			// Get static Instance property.
			this.javaObject = answersClass.CallStatic<AndroidJavaObject>("getInstance");
		}

		public void Log(string methodName, AnswersEventInstanceJavaObject eventInstance)
		{
			// Method invocation:
			javaObject.Call(methodName, eventInstance.javaObject);
		}
	}
}
