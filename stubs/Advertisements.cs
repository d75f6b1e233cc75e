// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), an ad service: only the members
// UnityAds calls. Ready once initialised; showing reports Finished through the show callback.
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
        static bool _initialized;

        public static void Initialize(string gameId) => _initialized = true;

        public static bool IsReady(string placementId) => _initialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Reward video shown to the end");
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
