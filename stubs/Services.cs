// Stand-ins for the outside services that the scripts call: the ad service, the statistics server,
// AppsFlyer, Game Center and the app store's billing. Each only prints what it was asked.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Ad service stand-in. ADS_NO_VIDEO set in the environment means no video is loaded.</summary>
public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    /// <summary>What a shown video ends with: 1 watched; only a test sets 2 (cancelled).</summary>
    internal int videoEnd = 1;
    int result;

    public bool IsRewardVideoLoaded() => Environment.GetEnvironmentVariable("ADS_NO_VIDEO") == null;

    public void ShowRewardVideo()
    {
        Debug.Log("AdsManager: reward video played");
        result = videoEnd;
    }

    public int GetRewardResult() => result;
}

public class StatServer
{
    public static StatServer Instance = new StatServer();

    public void AdVideo(int place) => Debug.Log("StatServer: AdVideo " + place);
    public void AdVideoSucc(int place) => Debug.Log("StatServer: AdVideoSucc " + place);
    public void BeginGame(int mode, int level) => Debug.Log("StatServer: BeginGame " + mode + " " + level);
    public void BuySkin(int skinId) => Debug.Log("StatServer: BuySkin " + skinId);
}

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) => Debug.Log("AppsFlyer: " + eventName);
}

public static class GameCenterManager
{
    public static void OpenLeaderboard() => Debug.Log("GameCenter: leaderboard");
}

/// <summary>App store billing: a purchase is not paid unless a test sets answersPaid; a restore finds nothing.</summary>
public static class Store
{
    internal static bool answersPaid;

    public static bool Buy(string productId)
    {
        Debug.Log("Store: " + productId + (answersPaid ? " paid" : " not paid"));
        return answersPaid;
    }

    public static void Restore() => Debug.Log("Store: nothing to restore");
}
