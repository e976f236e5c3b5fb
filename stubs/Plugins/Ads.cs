// Stand-in for the ad network plug-in: shows nothing and logs each request. A rewarded video is never
// reported as watched, so its callback is never called.
using System;
using UnityEngine;

namespace AdNetwork
{
    public static class Ads
    {
        public static void ShowBanner(bool show)
        {
            Debug.Log("Ads.ShowBanner " + show + ": no ad shown");
        }

        public static void ShowInterstitial()
        {
            Debug.Log("Ads.ShowInterstitial: no ad shown");
        }

        public static void ShowRewardedVideo(Action onWatched)
        {
            Debug.Log("Ads.ShowRewardedVideo: no ad shown, not rewarded");
        }
    }
}
