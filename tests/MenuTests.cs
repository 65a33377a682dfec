/*
 * These tests drive the menus through a Play session that takes text commands such as click,
 * toggle, set, wait, key and select. Each test checks the scene, the saved data, the text screen,
 * the log and what the stubbed SDK recorded in Yodo1Services. Each test builds a new Play.
 * Restart, or a new GameHost on the same data folder, checks what survives a restart. Round and
 * Games play short rounds, so the tests that count games depend on every round reaching its end
 * button.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// The tests expect the blur on while the settings panel or the rate popup is open, and off
    /// once it closes.
    /// </summary>
    static bool Blur => Camera.main.GetComponent<PostprocessBlur>().enabled;
    /// <summary>
    /// This is the review url that both the rate popup's Now button and the menu's Rate button are
    /// expected to open.
    /// </summary>
    static string StorePage => "https://play.google.com/store/apps/details?id=" + Application.identifier;

    /// <summary>
    /// A round calls Jump, waits 4 s, clicks the end-screen button named end (Home or Restart),
    /// then waits 0.1 s.
    /// </summary>
    static void Round(Play p, string end)
    {
        p.Jump();
        p.Do("wait 4", "click " + end, "wait 0.1");
    }

    /// <summary>
    /// Each game starts with Play and ends with Home, so the session is back at the main menu after
    /// every game.
    /// </summary>
    static void Games(Play p, int count)
    {
        for (int i = 0; i < count; i++) { p.Do("click Play"); Round(p, "Home"); }
    }

    [Fact]
    public void Settings()
    {
        var p = new Play();
        p.Do("click Settings", "toggle Sound");
        p.Game.mixer.audioMixer.GetFloat("Master", out float db);
        // One toggle of Sound gives -80 dB on the Master group, yet the saved audio flag reads
        // true; after Restart the toggle still shows on.
        Assert.Equal(-80, db);
        Assert.True(SaveGameManager.prefsData.audio);
        Assert.True(Blur);
        Assert.DoesNotContain("Vibration", p.Screen);
        // With Remove Ads shown and no Vibration toggle, Sound sits at x -190.
        // PaidPurchaseIsSavedAndHidesRemoveAds expects -120 once Remove Ads is gone.
        Assert.Equal(-190, GameHost.Find<Toggle>("Sound").transform.localPosition.x);
        p.Do("key Escape");
        Assert.False(Blur);
        Assert.Contains("Play (button)", p.Screen);
        p.Restart();
        p.Do("click Settings");
        Assert.Contains("Sound [on]", p.Screen);
    }

    [Fact]
    public void Language()
    {
        var p = new Play();
        p.Do("click Settings", "click Language", "toggle Chinese");
        // Carriage returns are dropped so the check does not depend on line endings. The Back
        // label must follow the button on the next line with six spaces of indent.
        Assert.Contains("Back (button)\n      Label \"返回\"", p.Screen.Replace("\r", ""));
        // Either of two Chinese phrases passes.
        Assert.Contains(GameObject.Find("Phrase").GetComponent<TextMesh>().text, new[] { "向上爬", "继续啄" });
        p.Do("click Back");
        Assert.Contains("\"静音\"", p.Screen);
        Assert.DoesNotContain("MUTE", p.Screen);
    }

    [Fact]
    public void RemoveAds()
    {
        var p = new Play();
        p.Do("click Settings", "click Remove Ads");
        // The billing stub answers unpaid unless PayForPurchases is set. The failure message then
        // replaces the bottom bar and leaves no spinner.
        Assert.True(p.Logged("[SDK] billing: product_removeAD not paid"));
        string screen = p.Screen;
        Assert.Contains("\"PURCHASE FAILED\"", screen);
        Assert.DoesNotContain("Bottom Bar", screen);
        Assert.DoesNotContain("SpinningAnimator", screen);
        p.Do("click OK");
        Assert.Contains("Bottom Bar", p.Screen);
        Assert.DoesNotContain("MessagePop", p.Screen);
    }

    [Fact]
    public void Leaderboard()
    {
        var p = new Play();
        // The player starts logged out. Only one login may be logged, so the second click must
        // find IsLogin true, yet each click opens the leaderboards.
        p.Do("click Leaderboard", "click Leaderboard");
        Assert.True(Yodo1Services.LoggedIn);
        Assert.Single(p.Host.Log, l => l.Contains("account: login"));
        Assert.Equal(2, Yodo1Services.LeaderboardsOpened);
    }

    [Fact]
    public void Community()
    {
        var p = new Play();
        p.Do("click Community");
        Assert.Equal(1, Yodo1Services.CommunityOpened);
        // With m_KtCommunity off at run time, replaying the tutorial leaves Community out of the
        // menu while Leaderboard stays.
        Yodo1SDKManager.Instance.m_KtCommunity = false;
        p.Do("click Settings", "click Replay Tutorial", "wait 0.1");
        Assert.DoesNotContain("Community", p.Screen);
        Assert.Contains("Leaderboard", p.Screen);
        Yodo1SDKManager.Instance.m_KtCommunity = true;
        // With the flag back on but InfiniteRevive switched in the debug menu, Community is still
        // hidden after the replay.
        p.Do("click Debug", "toggle InfiniteRevive(Clone)", "click Close", "click Settings", "click Replay Tutorial", "wait 0.1");
        Assert.DoesNotContain("Community", p.Screen);
    }

    [Fact]
    public void Rate()
    {
        var p = new Play();
        // Ten games bring up the rate popup over the menu, hiding Play and blurring the view.
        Games(p, 10);
        string screen = p.Screen;
        Assert.Contains("googlePop(Clone)", screen);
        Assert.DoesNotContain("Play (button)", screen);
        Assert.True(Blur);
        p.Do("click Now");
        Assert.Equal(StorePage, Yodo1Services.ReviewPageOpened);
        Assert.DoesNotContain("googlePop", p.Screen);
        Assert.Contains("Play (button)", p.Screen);
        Assert.False(Blur);
        p.Do("click Rate");
        // The popup's Now and the menu's Rate each open the page once, so the log holds two review
        // lines.
        Assert.Equal(2, p.Host.Log.Count(l => l == "[SDK] review page " + StorePage));
    }

    [Fact]
    public void DebugMenu()
    {
        var p = new Play();
        p.FinishTutorialRound();
        p.Do("click Debug");
        // The debug menu opening sets timeScale to 0.
        Assert.Equal(0, Time.timeScale);
        p.Do("toggle InfiniteRevive(Clone)", "toggle FPS");
        Assert.True(Yodo1SDKManager.Instance.IsDebugModel);
        Assert.Contains("FPS Counter", p.Screen);
        p.Do("click Delete Data", "wait 0.1");
        // Delete Data removes Best from the screen and shows the Hint again, yet the saved high
        // score stays above 0. Only DeleteArchive brings it to 0 and returns to the menu.
        Assert.DoesNotContain("Best", p.Screen);
        p.Do("click Play");
        Assert.Contains("Hint", p.Screen);
        Assert.True(p.Saved.highScore > 0);
        p.Do("click Debug", "click DeleteArchive(Clone)", "wait 0.1");
        Assert.Equal(0, p.Saved.highScore);
        Assert.Equal(GameState.Menu, p.Game.gameState);
    }

    [Fact]
    public void Tuning()
    {
        var p = new Play();
        // Fall Multiplier is set by slider to 3, then by field to 2.5. The variable takes the
        // later 2.5 while the slider's label still reads 3.
        p.Do("click Debug", "set Slider (Max Drag Distance) 15", "set Fall Multiplier Slider 3", "set Fall Multiplier Field 2.5",
            "toggle Rotation Lock Toggle", "set Scroll Max 6", "set Spacing Max Max 9", "wait 0.1");
        Assert.Equal(15, p.Bird.maxDragDistance.Value);
        Assert.Equal(2.5f, p.Bird.fallMultiplier.Value);
        Assert.Equal(6, p.Game.cameraScrollSpeed.MaxValue);
        Assert.True(GameHost.Find<UpdatableBoolVariable>("Rotation Lock").boolVariable.Value);
        Assert.Equal(9, GameHost.Find<UpdatableRandomMinMaxVariable>("Trunk Spacing").randomMinMaxVariable.MaxRangeValue.MaxValue);
        string screen = p.Screen;
        Assert.Contains("Label \"Max Drag Distance: 15.00\"", screen);
        Assert.Contains("Label \"Fall Multiplier: 3\"", screen);
        // A Max Drag Distance of 15 also caps the Min Drag Distance slider at 15.
        Assert.Contains("Slider (Min Drag Distance) [2 in 0..15]", screen);
        p.Do("click Delete Data", "wait 0.1", "click Debug", "wait 0.1");
        // The tuned 15 outlasts Delete Data, and its slider keeps the range 0 to 20.
        Assert.Contains("Slider (Max Drag Distance) [15 in 0..20]", p.Screen);
        // Text that does not parse logs a FormatException, leaves the value at 2.5 and keeps the
        // field on screen.
        p.Host.Run("set Fall Multiplier Field abc");
        Assert.Contains(p.Host.Log, l => l.StartsWith("FormatException"));
        Assert.Equal(2.5f, p.Bird.fallMultiplier.Value);
        Assert.Contains("Fall Multiplier Field", p.Host.Run("show"));
    }

    [Fact]
    public void BoundsGizmo()
    {
        var p = new Play();
        string[] drawn = p.Do("select Start Wall").Replace("\r", "").Split('\n');
        // Five lines are drawn, and the fourth is not checked. A 12 by 6 by 1 box centred at y 1.5
        // goes with a radius-6 sphere, a line from x -6 to 6 and one from z -0.5 to 0.5.
        Assert.Equal(5, drawn.Length);
        Assert.StartsWith("WireCube center (0.00, 1.50, 0.00) size (12.00, 6.00, 1.00)", drawn[0]);
        Assert.StartsWith("WireSphere center (0.00, 1.50, 0.00) radius 6.00", drawn[1]);
        Assert.StartsWith("Line from (-6.00, 1.50, 0.00) to (6.00, 1.50, 0.00)", drawn[2]);
        Assert.StartsWith("Line from (0.00, 1.50, -0.50) to (0.00, 1.50, 0.50)", drawn[4]);
    }

    [Fact]
    public void RemoteSettings()
    {
        var p = new Play();
        Assert.NotNull(GameObject.Find("Low"));
        // livetune.json in the data folder sets the quality read at Restart, and High replaces the
        // Low object.
        File.WriteAllText(Path.Combine(p.Data, "livetune.json"), "{\"Quality_Name\":\"High\"}");
        p.Restart();
        Assert.Equal("High", p.Game.liveTuneSettings.Quality_Name);
        Assert.NotNull(GameObject.Find("High"));
        Assert.Null(GameObject.Find("Low"));
        p.FinishTutorialRound();
        // Truncated json makes the next host log an exception. The scene then comes up with Low
        // again, and the round count stays 1.
        File.WriteAllText(Path.Combine(p.Data, "livetune.json"), "{\"Quality_Name\": ");
        p.Host.Quit();
        GameHost bad = new GameHost(p.Data, p.Seed);
        Assert.Contains(bad.Log, l => l.Contains("Exception"));
        Assert.Equal(1, p.Game.roundCount);
        Assert.NotNull(GameObject.Find("Low"));
    }

    [Fact]
    public void RatePromptCountsGamesWhileRatingIsOn()
    {
        var p = new Play();
        p.Do("click Play");
        // Nine restarted rounds count 9 games. The tenth, ended with Home, shows the popup, and
        // after Later it takes ten more games to show again.
        for (int i = 0; i < 9; i++) Round(p, "Restart");
        Assert.Equal(9, p.Game.GameCount);
        Round(p, "Home");
        p.Do("click Later");
        Games(p, 9);
        Assert.DoesNotContain("googlePop", p.Screen);
        Games(p, 1);
        Assert.Contains("googlePop", p.Screen);
        // After Never, ten games bring no popup and GameCount stays 0. The banner event is logged
        // once per popup shown, twice in all, and no review page opens.
        p.Do("click Never");
        Games(p, 10);
        Assert.DoesNotContain("googlePop", p.Screen);
        Assert.Equal(0, p.Game.GameCount);
        Assert.Equal(2, Yodo1Services.Events.Count(e => e == "display_rate_banner=1"));
        Assert.Null(Yodo1Services.ReviewPageOpened);
    }

    [Fact]
    public void ScoreAreaAndTutorialAnalyticsKeys()
    {
        var p = new Play();
        p.Do("click Play");
        // The first of six rounds logs the tutorial score, its score area and level complete. Each
        // of the next five logs a 0 to 49 area and its round number, and the five-round average,
        // 0, comes last.
        for (int i = 0; i < 6; i++) Round(p, "Restart");
        var keys = Yodo1Services.Events.Where(e => e.StartsWith("tutoriallevel") || e.StartsWith("tutorial_round") || e.StartsWith("score"));
        var rounds = Enumerable.Range(1, 5).SelectMany(n => new[] { "score_area_0_49=1", "tutorial_round_" + n + "=1" });
        Assert.Equal(new[] { "tutoriallevel_score_0=1", "score_area_0_49=1", "tutoriallevel_levelcomplete=1" }
            .Concat(rounds).Append("score_tutorial_average_5_rounds_0=1"), keys);
    }

    [Fact]
    public void PaidPurchaseIsSavedAndHidesRemoveAds()
    {
        var p = new Play();
        // With this set, the billing stub answers paid.
        Yodo1Services.PayForPurchases = true;
        p.Do("click Settings", "click Remove Ads");
        Assert.True(p.Saved.BoughtRemoveAdIAP);
        Assert.DoesNotContain("Remove Ads", p.Screen);
        // With Remove Ads gone, Sound moves from x -190 to -120.
        Assert.Equal(-120, GameHost.Find<Toggle>("Sound").transform.localPosition.x);
        Assert.Contains("purchase_iap=1", Yodo1Services.Events);
        p.Restart();
        p.Do("click Settings");
        Assert.DoesNotContain("Remove Ads", p.Screen);
    }

    [Fact]
    public void LocaleKeptAcrossRestart()
    {
        var p = new Play();
        p.Do("click Settings", "click Language", "toggle Chinese");
        p.Restart();
        // The menu shows Chinese right after Restart, and the Chinese toggle is still on.
        Assert.Contains("\"开始\"", p.Screen);
        p.Do("click Settings", "click Language");
        Assert.Contains("Chinese [on]", p.Screen);
    }
}
