/*
 * Lazily creates one shared instance whose InitSDK asks the current Android activity for a log
 * setting and applies it to ZPStudio.Log.
 */
using UnityEngine;

public class UnityActivity
{
    private static UnityActivity mInstance = null;
    AndroidJavaObject jo;

    public static UnityActivity Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new UnityActivity();
            }
            return mInstance;
        }
    }

    public void InitSDK()
    {
        using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (jo = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            string LogSwitch = jo.Call<string>("GetLogSwitch").Trim();
            try
            {
                // Enum.Parse matches the trimmed text to a LogType name, case-sensitively;
                // anything it rejects throws, and the catch sets type E.
                ZPStudio.Log.LogType logType = (ZPStudio.Log.LogType)System.Enum.Parse(typeof(ZPStudio.Log.LogType), LogSwitch);
                ZPStudio.Log.SetLogType(logType);
            }
            catch (System.Exception e)
            {
                Debug.Log(e.ToString());
                ZPStudio.Log.SetLogType(ZPStudio.Log.LogType.E);
            }
        }
    }
}
