// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): an ad is always ready and finishes at once.
// Not the SDK: just enough for the game's scripts to run here.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Never true outside Show, which completes at once.
        public static bool isShowing { get { return false; } }

        public static bool IsReady() { return true; }

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId) { Show(placementId, null); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement: " + (placementId ?? "default") + " shown to the end");
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
