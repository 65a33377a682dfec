using System;
using UnityEngine;
using Yodo1.MAS;

/// <summary>
/// The game's one door to the SDK services: ads, analytics, billing, leaderboards, the community
/// and sharing. Lives in the Splash scene and is kept across scene loads; a second copy destroys
/// itself.
/// </summary>
public class Yodo1SDKManager : MonoBehaviour
{
    public static Yodo1SDKManager Instance;
    // Set on the first launch (no save yet) until the main scene has reported it.
    public static bool PrivacyAgree;

    // The switches of each SDK feature, set in the scene.
    public bool m_InterstitialAd;
    public bool m_BannerPlay;
    public bool m_VideoPlay;
    public bool m_KtCommunity;
    public bool m_KtNotice;
    public bool m_Changerole;

    // Seconds of real time that must pass between two interstitials.
    [SerializeField] float interstitialInterval = 30;

    // Debug mode, set by the debug menu's Infinite Revive.
    public bool IsDebugModel;
    // A revive was used, so a reward video plays at the next end screen.
    public bool IsPlayVideoInReview;
    public bool PlayingBanner;

    bool _interstitialShown;
    float _lastInterstitialTime;

    /// <summary>
    /// True before the first interstitial and once the interval has passed since the last one.
    /// </summary>
    public bool IsTimes
    {
        get { return !_interstitialShown || Time.realtimeSinceStartup - _lastInterstitialTime >= interstitialInterval; }
    }

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool isBoughtRemoveAD()
    {
        return SaveGameManager.prefsData.BoughtRemoveAdIAP;
    }

    public bool IsShowAD()
    {
        return AdService.IsInterstitialLoaded();
    }

    public bool isShowMainAD()
    {
        return IsShowAD() && IsTimes;
    }

    public bool isShowMainKtAd()
    {
        return Yodo1Community.HasMainMenuNotice();
    }

    public void ShowAD()
    {
        AdService.ShowInterstitial();
        _interstitialShown = true;
        _lastInterstitialTime = Time.realtimeSinceStartup;
        SaveGameManager.prefsData.InterstitialAdsBeforePurchaseCounts++;
    }

    public void ShowBanner()
    {
        AdService.ShowBanner();
        PlayingBanner = true;
        SaveGameManager.prefsData.BannerAdsBeforePurchaseCounts++;
    }

    public void HideBanner()
    {
        AdService.HideBanner();
        PlayingBanner = false;
    }

    public void ShowRewardVideo(Action<bool, string> onFinished)
    {
        AdService.ShowRewardedVideo(onFinished);
    }

    public void AnalyticsData(string key, string value)
    {
        Yodo1Analytics.LogEvent(key, value);
    }

    public void ShowKTPlay()
    {
        Yodo1Community.Open();
    }

    public void ShowKTAd(string placement)
    {
        Yodo1Community.ShowNotice(placement);
    }

    public void purchase(string productId, Action<bool> onPurchased)
    {
        Yodo1Billing.Purchase(productId, onPurchased);
    }

    public void OpenLeaderboards()
    {
        Yodo1Leaderboard.Open();
    }

    public void UpdateScore(string leaderboardId, int score)
    {
        Yodo1Leaderboard.SubmitScore(leaderboardId, score);
    }

    public void Share(Yodo1U3dConstants.Yodo1SNSType type, string text, string imagePath, Action<bool> onShared)
    {
        Yodo1Sharing.Share(type, text, imagePath, onShared);
    }
}
