// Stand-in for Unity's Android bridge (UnityEngine.AndroidJavaClass / AndroidJavaObject). There is no Java side: the
// UnityPlayer's currentActivity answers GetLogSwitch from the UNITY_LOG_SWITCH environment variable (default "E");
// other calls answer default values.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className) { }

		public T Call<T>(string methodName, params object[] args)
		{
			if (methodName == "GetLogSwitch" && typeof(T) == typeof(string))
			{
				string s = Environment.GetEnvironmentVariable("UNITY_LOG_SWITCH");
				return (T)(object)(string.IsNullOrEmpty(s) ? "E" : s);
			}
			return default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			return default(T);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
