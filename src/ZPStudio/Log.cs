using UnityEngine;

namespace ZPStudio
{
	/// <summary>
	/// Leveled log over Debug.Log. The level names are the strings the Android side returns from
	/// GetLogSwitch; E keeps errors only, so Info is dropped.
	/// </summary>
	public static class Log
	{
		public enum LogType
		{
			D,
			I,
			W,
			E
		}

		private static LogType logType = LogType.D;

		public static void SetLogType(LogType type)
		{
			logType = type;
		}

		public static void Info(string format, params object[] args)
		{
			if (logType <= LogType.I)
			{
				Debug.Log(string.Format(format, args));
			}
		}
	}
}
