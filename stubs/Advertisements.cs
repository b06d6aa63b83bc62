// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no ad network here. Placements are
// ready once initialized; Show prints "ad shown: <placement>" and calls back that the video finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId) => initialized = true;

        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            if (initialized)
            {
                Debug.Log("ad shown: " + placementId);
            }
            options.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
