// Stand-in for the SDK services the game calls: ads, analytics, billing, sign-in and leaderboards,
// the community, sharing and the store review page. Written from the game's calls (the scripts and
// Yodo1SDKManager). Each call logs one line with Debug.Log and keeps in Yodo1Services what a test
// reads. Ads are always loaded and a shown video always rewards; billing answers unpaid unless a
// test has set Yodo1Services.PayForPurchases; a share succeeds only when its image file exists
// and the player did not cancel it (Yodo1Services.CancelShares, set only by a test); the community
// has a main-menu notice only when a test sets Yodo1Services.MainMenuNotice.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// What the services were asked to do. The host calls Reset() at program start.
/// </summary>
public static class Yodo1Services
{
    // Analytics events as "key=value", in order.
    public static readonly List<string> Events = new List<string>();
    public static int InterstitialsShown;
    public static int BannersShown;
    // Leaderboard scores as "id=score".
    public static readonly List<string> ScoresSent = new List<string>();
    // The text of each share.
    public static readonly List<string> Shares = new List<string>();
    // The url of the last review page opened, null when none was.
    public static string ReviewPageOpened;
    public static int LeaderboardsOpened;
    public static int CommunityOpened;
    // Billing charges only when set; only a test sets it.
    public static bool PayForPurchases;
    // The player cancels the share sheet; only a test sets it.
    public static bool CancelShares;
    // The community has a notice for the main menu; only a test sets it.
    public static bool MainMenuNotice;
    public static bool LoggedIn;

    public static void Reset()
    {
        Events.Clear();
        InterstitialsShown = 0;
        BannersShown = 0;
        ScoresSent.Clear();
        Shares.Clear();
        ReviewPageOpened = null;
        LeaderboardsOpened = 0;
        CommunityOpened = 0;
        PayForPurchases = false;
        CancelShares = false;
        MainMenuNotice = false;
        LoggedIn = false;
    }

    internal static void Log(string line)
    {
        Debug.Log("[SDK] " + line);
    }
}

namespace Yodo1.MAS
{
    /// <summary>
    /// The ad service: interstitials, banners and rewarded videos, always loaded.
    /// </summary>
    public static class AdService
    {
        public static bool IsInterstitialLoaded()
        {
            Yodo1Services.Log("ads: interstitial loaded");
            return true;
        }

        public static void ShowInterstitial()
        {
            Yodo1Services.InterstitialsShown++;
            Yodo1Services.Log("ads: interstitial shown");
        }

        public static void ShowBanner()
        {
            Yodo1Services.BannersShown++;
            Yodo1Services.Log("ads: banner shown");
        }

        public static void HideBanner()
        {
            Yodo1Services.Log("ads: banner hidden");
        }

        public static bool IsRewardedVideoReady()
        {
            Yodo1Services.Log("ads: video ready");
            return true;
        }

        /// <summary>
        /// Plays the video to its end and calls back (success, message).
        /// </summary>
        public static void ShowRewardedVideo(Action<bool, string> onFinished)
        {
            Yodo1Services.Log("ads: video shown");
            onFinished(true, "rewarded");
        }
    }
}

public static class Yodo1U3dConstants
{
    public enum LoginType
    {
        Channel
    }

    public enum Yodo1SNSType
    {
        default3
    }
}

public static class Yodo1U3dAdvert
{
    public static bool VideoIsReady()
    {
        return Yodo1.MAS.AdService.IsRewardedVideoReady();
    }
}

public static class Yodo1U3dAccount
{
    public static bool IsLogin()
    {
        Yodo1Services.Log("account: logged in " + Yodo1Services.LoggedIn);
        return Yodo1Services.LoggedIn;
    }

    public static void Login(Yodo1U3dConstants.LoginType loginType)
    {
        Yodo1Services.LoggedIn = true;
        Yodo1Services.Log("account: login " + loginType);
    }
}

public static class Yodo1U3dUtils
{
    public static void openReviewPage(string url)
    {
        Yodo1Services.ReviewPageOpened = url;
        Yodo1Services.Log("review page " + url);
    }
}

public static class Yodo1Analytics
{
    public static void LogEvent(string key, string value)
    {
        Yodo1Services.Events.Add(key + "=" + value);
        Yodo1Services.Log("analytics " + key + "=" + value);
    }
}

public static class Yodo1Billing
{
    /// <summary>
    /// Calls back true only when Yodo1Services.PayForPurchases is set.
    /// </summary>
    public static void Purchase(string productId, Action<bool> onPurchased)
    {
        bool paid = Yodo1Services.PayForPurchases;
        Yodo1Services.Log("billing: " + productId + (paid ? " paid" : " not paid"));
        onPurchased(paid);
    }
}

public static class Yodo1Leaderboard
{
    public static void Open()
    {
        Yodo1Services.LeaderboardsOpened++;
        Yodo1Services.Log("leaderboards opened");
    }

    public static void SubmitScore(string leaderboardId, int score)
    {
        Yodo1Services.ScoresSent.Add(leaderboardId + "=" + score);
        Yodo1Services.Log("leaderboard score " + leaderboardId + "=" + score);
    }
}

public static class Yodo1Community
{
    public static void Open()
    {
        Yodo1Services.CommunityOpened++;
        Yodo1Services.Log("community opened");
    }

    /// <summary>
    /// True only when Yodo1Services.MainMenuNotice is set.
    /// </summary>
    public static bool HasMainMenuNotice()
    {
        Yodo1Services.Log("community: main menu notice " + Yodo1Services.MainMenuNotice);
        return Yodo1Services.MainMenuNotice;
    }

    public static void ShowNotice(string placement)
    {
        Yodo1Services.Log("community notice " + placement);
    }
}

public static class Yodo1Sharing
{
    /// <summary>
    /// Calls back true only when the image file exists.
    /// </summary>
    public static void Share(Yodo1U3dConstants.Yodo1SNSType type, string text, string imagePath, Action<bool> onShared)
    {
        bool exists = File.Exists(imagePath);
        bool shared = exists && !Yodo1Services.CancelShares;
        Yodo1Services.Shares.Add(text);
        Yodo1Services.Log("share " + type + " \"" + text + "\" " + imagePath + (shared ? "" : exists ? " (cancelled)" : " (no image)"));
        onShared(shared);
    }
}
