// Stand-in for the Android native plug-in's Google Analytics: each call prints one line.
using UnityEngine;

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
    public void StartTracking()
    {
        Debug.Log("[Analytics] StartTracking");
    }

    /// <summary>
    /// Events are only written to the Unity log here; the real plug-in sends them to Google
    /// Analytics.
    /// </summary>
    public void SendEvent(string category, string action, string label) { Log(category, action, label); }
    public void SendEvent(string category, string action, string label, long value) { Log(category, action, label, value); }
    public void SendEvent(string category, string action, string label, string key, string val) { Log(category, action, label, key, val); }
    public void SendEvent(string category, string action, string label, long value, string key, string val) { Log(category, action, label, value, key, val); }

    static void Log(params object[] args)
    {
        Debug.Log("[Analytics] SendEvent " + string.Join(" ", args));
    }
}
