// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad network is reached. An ad is
// always ready; Show prints that an ad was shown and answers that it was watched to the end.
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
        public static bool IsReady() { return true; }

        public static void Show(ShowOptions showOptions) {
            Console.WriteLine("Ad shown");
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
