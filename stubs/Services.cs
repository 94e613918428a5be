// Stand-ins for the ad, billing and offer-wall services, which can't be had here.
using System;
using UnityEngine;

namespace Mimenia.SDK.Plugins
{
    /// <summary>Rewarded-video stand-in: always ready; the video counts as watched unless a test sets
    /// skipped.</summary>
    public static class AdsMimenia
    {
        public static bool skipped;
        public static bool RewardVideoReady() => true;
        public static void ShowRewardVideo(Action<bool> onFinished) => onFinished(!skipped);
    }

    /// <summary>Offer-wall stand-in: logs that it was shown.</summary>
    public static class TapjoyMimenia
    {
        public static void ShowOffers() => Debug.Log("offer wall shown");
    }
}

namespace Mimenia.SDK.IAP
{
    /// <summary>Billing stand-in: answers unpaid; it logs the refused purchase and grants nothing.</summary>
    public static class IAPWrapper
    {
        public static void Purchase(string productId) => Debug.Log("purchase refused: " + productId);
    }
}
