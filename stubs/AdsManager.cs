// Stand-in of the ad service: prints what an ad would show and records what was disabled.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public enum AdType { Banner }
    public enum PeriodType { Session }

    public static AdsManager Instance { get; private set; }

    // Whether a rewarded video is ready to play.
    public bool RewardedVideoReady = true;
    public readonly List<AdType> DisabledAds = new List<AdType>();

    void Awake()
    {
        Instance = this;
    }

    public void DisableAds(AdType type, PeriodType period, TimeSpan duration)
    {
        DisabledAds.Add(type);
        Console.WriteLine("Ads: " + type + " disabled for the " + period);
    }

    public void ShowRewardedVideo(Action onEnd)
    {
        Console.WriteLine("Ads: a rewarded video played");
        onEnd();
    }

    public bool isRewardedAdsLoading()
    {
        return RewardedVideoReady;
    }
}
