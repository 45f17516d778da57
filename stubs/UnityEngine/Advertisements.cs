// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready; showing one answers that it failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string zoneId)
        {
            return false;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("[Ads] Show " + zoneId + " -> no ad, failed");
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(ShowResult.Failed);
            }
        }
    }
}
