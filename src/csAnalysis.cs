/*
 * Forwards analytics events to AndroidGoogleAnalytics and exposes the last awakened instance
 * through Inst. Awake starts tracking and stores the instance, so SendEvent calls go through Inst
 * only after that. Each SendEvent overload passes its arguments straight through.
 */
using UnityEngine;

public class csAnalysis : MonoBehaviour {
    
    static csAnalysis inst;
    public static csAnalysis Inst {
        get {
            return inst;
        }
    }

    /// <summary>
    /// Inst stays null until this runs, so callers that use csAnalysis.Inst earlier would get null.
    /// </summary>
    void Awake()
    {
        inst = this;
        AndroidGoogleAnalytics.Instance.StartTracking();
    }

    public void SendEvent(string category, string action, string label)
    {
        AndroidGoogleAnalytics.Instance.SendEvent(category, action, label);
    }

    public void SendEvent(string category, string action, string label, long value)
    {
        AndroidGoogleAnalytics.Instance.SendEvent(category, action, label, value);
    }

    public void SendEvent(string category, string action, string label, string key, string val)
    {
        AndroidGoogleAnalytics.Instance.SendEvent(category, action, label, key, val);
    }

    public void SendEvent(string category, string action, string label, long value, string key, string val)
    {
        AndroidGoogleAnalytics.Instance.SendEvent(category, action, label, value, key, val);
    }
}
