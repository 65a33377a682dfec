/*
 * Round-level tests of revive, restart, home, pause, sharing, the end-screen countdown and save
 * deletion, each on a fresh Play. Climb plays a normal round past 50 by solving a launch to the
 * next plank and releasing the held press along it. Fall and ShortFall end a round, from a hold or
 * from a fresh jump, and the tests then press the end-screen buttons.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    // Climbs a normal round past 50 by play: each press sticks on a target of the next plank (power first) and holds to aim the next hop.
    static void Climb(Play p)
    {
        p.Do("click Play", "down 540 900");
        for (int i = 0; i < 9 && p.Bird.transform.position.y < 50; i++)
        {
            Vector3 b = p.Bird.transform.position, goal = b;
            // The lowest plank more than 3 above the bird; First throws if there is none.
            Plank next = p.Game.plankManager.activePlanks.Where(k => k.transform.position.y > b.y + 3).OrderBy(k => k.transform.position.y).First();
            float vx = 0, err = 99;
            // Power targets are tried first. A later target replaces the best only when it misses
            // by more than 0.2 less, so a power target wins near ties.
            foreach (GameObject t in next.activeTargets.OrderBy(t => t.transform.GetChild(0).tag != "TargetPower"))
                for (float v = -16; v < 16; v += .1f)
                {
                    Vector3 d = t.transform.position - b;
                    // For horizontal speed v, s is the flight time to the target's x and e is the
                    // height miss at launch speed 17 (289 = 17²), using the 9.81 term as written.
                    // Example: d = (2, 6) and v = 2 give s = 1, vertical speed ≈ 16.88 and e ≈
                    // 1.07.
                    float s = d.x / v, e = Math.Abs(MathF.Sqrt(289 - v * v) * s - 9.81f * s * s - d.y);
                    // Only forward times count. If no target qualifies, vx stays 0 and goal stays
                    // at the bird, so the release jumps straight up.
                    if (s > 0 && e < err - .2f) { err = e; vx = v; goal = d + b; goal.z = b.z; }
                }
            // Pulls to y 910, 490 px below 1400, with x offset −490·vx/vy so that the launch
            // points along (vx, vy). For example, vx = 4 gives vy ≈ 16.52 and x ≈ 421.
            p.Do($"move {540 - 490 * vx / MathF.Sqrt(289 - vx * vx)} 910", "up");
            // Steps about one frame at a time, at most 90 steps (1.5 s), until the bird is within
            // 0.5 of the target; the press that follows sticks it there.
            for (int f = 0; f < 90 && Vector3.Distance(p.Bird.transform.position, goal) > .5f; f++) p.Do("wait 0.0167");
            p.Do("down 540 900");
            if (p.Bird.Teleporting) p.Do("wait 4");
        }
    }

    // Lets go of the held press: a straight jump with nothing to stick on, then the end screen.
    static string Fall(Play p) { p.Do("move 540 910", "up", "wait 3.5"); return p.Screen; }

    static string ShortFall(Play p) { p.Jump(); p.Do("wait 4"); return p.Screen; }

    [Fact]
    public void Revive()
    {
        Play p = new Play();
        p.FinishTutorialRound();
        Climb(p);
        // Records the position and plank held before the fall. Revive must restore exactly these,
        // and a second fall in that round offers no Revive.
        var spot = (p.Bird.transform.position, p.Bird.transform.parent);
        Assert.Contains("Revive", Fall(p));
        p.Do("click Revive", "wait 0.1");
        Assert.Equal(spot, (p.Bird.transform.position, p.Bird.transform.parent));
        Assert.Equal(GameState.Game, p.Game.gameState);
        Assert.Contains("click_revive=1", Yodo1Services.Events);
        string end = ShortFall(p);
        Assert.DoesNotContain("Revive", end);
        Assert.Contains("Home", end);
        Assert.True(p.Logged("[SDK] ads: video shown"));
    }

    [Fact]
    public void Restart()
    {
        Play p = new Play();
        p.Do("click Play");
        ShortFall(p);
        p.Do("click Restart", "wait 0.1");
        Assert.Contains("Game Info", p.Screen);
        Assert.Contains("state=Game player=(0.00, 0.00, -1.00) holds=Start Wall camera=0.0 score=0", p.Screen);
        Assert.Equal(1, PlayerPrefs.GetInt("RoundCount"));
        p.Jump();
        p.Do("wait 0.5", "down 540 900");
        Assert.Contains("holds=Easy Plank", p.Screen);
        p.Restart();
        Assert.Equal(1, p.Game.roundCount);
    }

    [Fact]
    public void Home()
    {
        Play p = new Play();
        p.FinishTutorialRound();
        Assert.Contains("Best Score \"7\"", p.Screen);
        Assert.Contains("state=Menu", p.Screen);
        Assert.Equal(new[] { "YOUR_LEADERBOARD_ID=7" }, Yodo1Services.ScoresSent);
        p.Restart();
        Assert.Equal(1, p.Game.roundCount);
        Assert.Matches("planks=Start Wall@0,Easy Plank .@6,Easy Plank .@12$", p.Screen);
        p.Do("click Play");
        Assert.Contains("click_play=1", Yodo1Services.Events);
    }

    [Fact]
    public void Pause()
    {
        Play p = new Play();
        p.FinishTutorialRound();
        p.Do("click Play", "wait 30", "click Pause");
        Assert.Contains("PAUSED", p.Screen);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, Yodo1Services.InterstitialsShown);
        Assert.False(p.Bird.AllowInput);
        p.Do("click Resume");
        Assert.DoesNotContain("PAUSED", p.Screen);
        p.Jump();
        p.Do("wait 0.5");
        Assert.DoesNotContain("player=(0.00, 0.00, -1.00)", p.Screen);
        p.Do("focus off");
        Assert.Contains("PAUSED", p.Screen);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, p.Saved.playedCount);
    }

    [Fact]
    public void Share()
    {
        Play p = new Play();
        p.Do("click Play");
        ShortFall(p);
        p.Do("click Share");
        Assert.True(File.Exists(Path.Combine(p.Data, "ShareImage.png")));
        Assert.Equal(new[] { "7 M" }, Yodo1Services.Shares);
        Assert.True(p.Logged("share success"));
        Yodo1Services.CancelShares = true;
        p.Do("click Share");
        Assert.Contains("SHARE FAILED", p.Screen);
        Assert.DoesNotContain("Home", p.Screen);
        p.Do("click OK");
        Assert.Contains("Home", p.Screen);
        Assert.DoesNotContain("SHARE FAILED", p.Screen);
    }

    [Fact]
    public void ReviveNeedsFiftyOrDebugAndTheVideoSwitch()
    {
        Play p = new Play();
        p.FinishTutorialRound();
        p.Do("click Play");
        Assert.DoesNotContain("Revive", ShortFall(p));
        Assert.False(p.Game.CanRevive);
        // The InfiniteRevive toggle makes even a short fall offer Revive. Both Timer and Revive
        // then put the bird back at the origin on the start wall, until the video switch is turned
        // off.
        p.Do("click Debug", "toggle InfiniteRevive(Clone)", "click Close", "click Restart", "wait 0.1");
        Assert.Contains("Revive", ShortFall(p));
        p.Do("click Timer", "wait 0.1");
        Assert.Contains("state=Game player=(0.00, 0.00, -1.00) holds=Start Wall", p.Screen);
        Assert.Contains("Revive", ShortFall(p));
        p.Do("click Revive", "wait 0.1");
        Assert.Contains("state=Game player=(0.00, 0.00, -1.00) holds=Start Wall", p.Screen);
        Assert.True(p.Game.CanRevive);
        Yodo1SDKManager.Instance.m_VideoPlay = false;
        Assert.DoesNotContain("Revive", ShortFall(p));
    }

    [Fact]
    public void TimerSpeedsTheCountdownWhoseEndShowsTheButtons()
    {
        Play p = new Play();
        p.FinishTutorialRound();
        p.Do("wait 10");
        Climb(p);
        Fall(p);
        p.Do("click Timer", "wait 0.1");
        // Timer speeds the countdown to 2.5. Two seconds later it has ended: Revive and Timer are
        // gone, the round buttons show and a second interstitial has been shown.
        Assert.Equal(2.5f, p.Game.countdownSpeed);
        Assert.Contains("Revive", p.Screen);
        Assert.Equal(1, Yodo1Services.InterstitialsShown);
        p.Do("wait 2");
        string end = p.Screen;
        Assert.DoesNotContain("Revive", end);
        Assert.DoesNotContain("Timer", end);
        foreach (string b in new[] { "Home (button)", "Restart (button)", "Share (button)" }) Assert.Contains(b, end);
        Assert.Equal(2, Yodo1Services.InterstitialsShown);
    }

    [Fact]
    public void SaveMissingIsAFirstLaunchAndDeleteArchiveRewritesIt()
    {
        Play p = new Play();
        Assert.Contains("entermainscene_first=1", Yodo1Services.Events);
        Assert.False(File.Exists(Path.Combine(p.Data, "SaveGame.json")));
        // With no save yet, DeleteArchive leaves the debug menu open. Once a save exists, it
        // replaces GameManager and rewrites the save with a high score of 0.
        p.Do("click Debug", "click DeleteArchive(Clone)", "wait 0.1");
        Assert.Contains("Debug Menu", p.Screen);
        p.Do("click Close", "click Play");
        ShortFall(p);
        Assert.Equal(7, p.Saved.highScore);
        p.Restart();
        Assert.DoesNotContain("entermainscene_first=1", Yodo1Services.Events);
        GameManager before = p.Game;
        p.Do("click Debug", "click DeleteArchive(Clone)", "wait 0.1");
        Assert.NotSame(before, p.Game);
        Assert.True(p.Logged("delete local save data"));
        Assert.Equal(0, p.Saved.highScore);
        Assert.Contains("Main Menu", p.Screen);
        Assert.DoesNotContain("Best", p.Screen);
    }
}
