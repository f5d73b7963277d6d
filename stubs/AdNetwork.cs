// Stand-in for the ad network: it prints what it shows. An interstitial or a rewarded video stays
// on screen as an object named "Ad" until clicked; a rewarded video pays its reward when it closes.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdNetwork
{
    public const string Splash = "splash", Banner = "banner", Interstitial = "interstitial", RewardedVideo = "rewarded video";
    public const string rewardType = "crystals";
    public const int rewardAmount = 25;
    public static readonly List<string> log = [];
    static Action<string, double> rewarded;
    static Action<bool> closed;

    public static void Initialize(Action<string, double> onRewarded, Action<bool> onClosed)
    {
        log.Clear();
        rewarded = onRewarded;
        closed = onClosed;
    }

    public static bool Show(string ad)
    {
        if (closed == null)
            return false;
        Print(ad + " shown");
        if (ad == Interstitial || ad == RewardedVideo)
            new GameObject("Ad").AddComponent<AdView>().ad = ad;
        return true;
    }

    public static void Hide(string ad) => Print(ad + " hidden");

    static void Print(string line)
    {
        log.Add(line);
        Console.WriteLine("Ad network: " + line);
    }

    class AdView : MonoBehaviour
    {
        public string ad;

        void OnClick()
        {
            DestroyImmediate(gameObject);
            Print(ad + " closed");
            if (ad == RewardedVideo)
                rewarded(rewardType, rewardAmount);
            closed(ad == RewardedVideo);
        }
    }
}
