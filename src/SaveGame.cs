using System;

/// <summary>
/// The saved player data, written as JSON by SaveGameManager. A new save starts with every field
/// at 0 or false.
/// </summary>
[Serializable]
public class SaveGame
{
    public int highScore;
    public int playedCount;
    // Games counted towards the next rate prompt.
    public int gameCount;
    // 0 while the rate prompt may show, 1 once the player chose Now or Never.
    public int isComment;
    // True when the sound is muted.
    public bool audio;
    public bool haptic;
    public bool ad;
    public bool fps;
    public bool jump;
    public bool BoughtRemoveAdIAP;
    // Ads shown, counted for the analytics sent when remove-ads is bought.
    public int InterstitialAdsBeforePurchaseCounts;
    public int BannerAdsBeforePurchaseCounts;
    // The distances of games 1 to 5 summed, for their average.
    public int TutorialScore_5_Rounds;
    // Whether the first landing on a power target, guide target and wings has been reported.
    public bool firstMagicSession;
    public bool firstAimSession;
    public bool firstWingsSession;
}
