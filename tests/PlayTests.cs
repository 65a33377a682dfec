/*
 * End-to-end play tests that drive the whole game through Play's typed commands, then check the
 * screen text, GameManager fields, the save file and the events and ads recorded by Yodo1Services.
 * Each test builds a fresh Play, and Normal first uses up the tutorial round. To move up like a
 * player, Climb repeats Hop. Hop picks the lowest reachable target, asks Aim for a launch angle,
 * turns that angle into a drag and waits for the bird to arrive, so that the next press sticks it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    static Vector3 At(Play p) => p.Bird.transform.position;
    static int Count(string e) => Yodo1Services.Events.Count(x => x == e + "=1");
    /// <summary>
    /// Returns a Play already inside a normal round: the tutorial round is played to its end first,
    /// so the next Play click starts an ordinary round.
    /// </summary>
    static Play Normal() { var p = new Play(); p.FinishTutorialRound(); p.Do("click Play"); return p; }
    /// <summary>
    /// Drags back to (540, 1400) and releases. ShortPullOnlyCancels shows that this only cancels,
    /// so the bird keeps its hold while time passes.
    /// </summary>
    static void Stay(Play p) => p.Do("down 540 900", "move 540 1400", "up");
    /// <summary>
    /// Advances game time in 0.02 s steps until c holds. It gives up without failing after 600
    /// steps (12 s), so callers assert afterwards whatever state they need.
    /// </summary>
    static void Until(Play p, Func<bool> c) { for (int n = 0; n < 600 && !c(); n++) p.Do("wait 0.02"); }

    // Launch angle (flat arc) to pass d from the bird, or null when out of reach.
    static double? Aim(Play p, Vector3 d)
    {
        // Launch speed v is fixed at 17, or ten times the velocity multiplier during a super jump.
        // With a = 10·x²/v², an arc through d needs a·T² − x·T + (y + a) = 0 for its slope T, and
        // r is that equation's discriminant. Example: v = 17 and d = (2, 6) give a ≈ 0.138 and r ≈
        // 0.60.
        double v = p.Bird.superJump ? 10 * p.Bird.velocityMultiplier.Value : 17, a = 10 * d.x * d.x / (v * v), s = Math.Sign(d.x), r = d.x * d.x - 4 * a * (d.y + a);
        // A nearly vertical target gets straight up (π/2) only when d.y is below v²/20 minus 0.5,
        // e.g. below 13.95 for v = 17; otherwise it is unreachable.
        if (Math.Abs(d.x) < 0.1) return d.y < v * v / 20 - 0.5 ? Math.PI / 2 : null;
        // Takes the x − s·√r root, the lower of the two arcs, and turns slope T into the direction
        // (s, s·T), so the angle points left for negative x. Continuing the example: T ≈ (2 −
        // 0.776)/0.277 ≈ 4.42, about 1.35 rad.
        return r < 0 ? null : Math.Atan2((d.x - s * Math.Sqrt(r)) / (2 * a) * s, s);
    }

    // As a player: press (sticks a flying bird), pull towards the nearest reachable target of the tags in the lowest row, release, wait.
    static bool Hop(Play p, params string[] tags)
    {
        p.Do("down 540 900");
        Until(p, () => !p.Bird.Teleporting);
        Vector3 b = At(p);
        // Candidates are the first children of active targets with a wanted tag, no more than 1
        // below the bird, for which Aim finds an angle. The 1e5 offset puts targets more than 1
        // above the bird ahead of the rest; within each group the lowest comes first, then the
        // horizontally nearest. With no candidate, the bird's own position is returned.
        Vector3 t = p.Game.plankManager.activePlanks.SelectMany(k => k.activeTargets).Select(g => g.transform.GetChild(0))
            .Where(f => tags.Contains(f.tag) && f.position.y > b.y - 1 && Aim(p, f.position - b) != null).Select(f => f.position)
            .OrderBy(q => (q.y > b.y + 1 ? 0 : 1e5) + q.y).ThenBy(q => Math.Abs(q.x - b.x)).DefaultIfEmpty(b).First();
        // No reachable target: the press stays held and no jump is made, which is what stops
        // Climb's loop.
        if (t == b) return false;
        double r = Aim(p, t - b).Value, s = Math.Abs(t.x - b.x) < 1 ? 0 : Math.Sign(t.x - b.x);
        // Drags in these tests act as measured from (540, 1400): Play.Jump's move to y 910 lies
        // straight below that point, and a move back to 1400 only cancels. The drag point sits 400
        // px from (540, 1400) opposite the launch angle, e.g. r = π/2 gives (540, 1000). Aim
        // assumes a fixed speed, so only the direction matters here.
        p.Do("move " + (int)(540 - 400 * Math.Cos(r)) + " " + (int)(1400 - 400 * Math.Sin(r)), "up");
        // Waits until the bird is just under a straight-up target, or within 0.2 of the target's x
        // or past it, so that the next press lands near the target.
        Until(p, () => s == 0 ? At(p).y > t.y - 0.3 : (t.x - At(p).x) * s < 0.2);
        return true;
    }

    static void Climb(Play p, Func<bool> done)
    {
        // The loop body is empty; each pass makes one Hop from inside the condition. That Hop runs
        // only after done, the game state and teleporting have been checked. The loop stops after
        // 150 hops, when done holds, when the round or a portal is running, or when no outer or
        // guide target is reachable.
        for (int i = 0; i < 150 && !done() && p.Game.gameState == GameState.Game && !p.Bird.Teleporting && Hop(p, "TargetOuter", "TargetGuide"); i++) { }
    }

    [Fact]
    public void Start()
    {
        var p = new Play();
        Assert.Matches("Main Menu(?s).*planks=Start Wall@0$", p.Screen);
        Assert.DoesNotContain("Best", p.Screen);
        Assert.Equal(new[] { 0f, 20f }, p.Game.trunkManager.activeTrunks.Select(t => t.transform.position.y));
        Assert.Equal(1, Yodo1Services.InterstitialsShown);
        Yodo1Services.MainMenuNotice = true;
        p.FinishTutorialRound();
        Assert.True(p.Logged("[SDK] community notice mainad"));
        p.Restart();
        GraffitiWall wall = p.Game.plankManager.activePlanks[0].GetComponent<GraffitiWall>();
        Assert.True(p.Saved.highScore > 0);
        Assert.Contains("Best Score \"" + p.Saved.highScore + "\"", p.Screen);
        Assert.Equal(p.Saved.highScore.ToString(), wall.playerScore.text);
        Assert.Matches("^(CLIMB HIGH|PECK ON)$", wall.randomPhrase.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void PlayButton()
    {
        var p = new Play();
        p.FinishTutorialRound();
        // The Play click that starts the tutorial round counts as tutorial_clicktoplay; only the
        // next click counts as click_play.
        Assert.Equal(new[] { 1, 0 }, new[] { Count("tutorial_clicktoplay"), Count("click_play") });
        p.Do("click Play");
        Assert.Matches("Game Info(?s).*state=Game", p.Screen);
        Assert.DoesNotContain("Main Menu", p.Screen);
        Assert.Equal(2, Yodo1Services.BannersShown);
        Assert.Equal(1, Count("click_play"));
    }

    [Fact]
    public void Jump()
    {
        var p = new Play();
        p.Do("click Play", "tap", "wait 0.3");
        Assert.True(At(p).x == 0 && At(p).y > 3);
        p = Normal();
        p.Bird.enabled = false;
        p.Bird.enabled = true;
        p.Do("down 540 900", "move 700 900");
        Assert.True(p.Bird.trajectoryRenderer.gameObject.activeSelf && p.Bird.trajectoryRenderer.positionCount > 0);
        p.Do("up", "wait 0.3");
        Assert.False(p.Bird.trajectoryRenderer.gameObject.activeSelf);
        Assert.True(At(p).x < -1 && At(p).y > 2);
    }

    [Fact]
    public void Stick()
    {
        var p = Normal();
        int n = Count("click_board_success");
        p.Jump();
        p.Do("wait 0.5", "down 540 900");
        Assert.Contains("holds=Easy Plank", p.Screen);
        Assert.Contains(p.Bird.transform.parent.Cast<Transform>(), c => c.name.StartsWith("Peck Hole"));
        Assert.Equal(n + 1, Count("click_board_success"));
    }

    [Fact]
    public void MissVersusStick()
    {
        var p = new Play();
        p.Do("click Play");
        p.Jump();
        // In the tutorial round this tap shows MISS!. The later tap while falling holds nothing
        // either, and only one board fail is counted before the round ends.
        p.Do("wait 0.5", "tap");
        Assert.Contains("Bonus \"MISS!\"", p.Screen);
        p.Do("wait 1", "tap");
        Assert.True(At(p).y < 4.5);
        Assert.Contains("holds=nothing", p.Screen);
        p.Do("wait 2");
        Assert.Equal(GameState.EndGame, p.Game.gameState);
        Assert.Equal(1, Count("click_board_fail"));
    }

    [Fact]
    public void ShortPullOnlyCancels()
    {
        var p = Normal();
        foreach (string y in new[] { "1400", "1399.99" })
        {
            p.Do("down 540 900", "move 540 " + y, "up", "wait 0.5");
            Assert.Contains("holds=Start Wall", p.Screen);
            Assert.False(p.Bird.trajectoryRenderer.gameObject.activeSelf);
        }
        Assert.False(p.Game.firstPull);
        p.Jump();
        p.Do("wait 0.3");
        Assert.Contains("holds=nothing", p.Screen);
    }

    [Fact]
    public void Climbing()
    {
        var p = Normal();
        Climb(p, () => At(p).y > 15);
        p.Do("wait 4", "click Home", "wait 0.1", "click Play");
        Assert.True(p.Game.bestHeightGraphic.activeSelf);
        Climb(p, () => At(p).y > 85);
        Stay(p);
        // While the bird only holds on, the camera keeps rising. Planks more than 26 below it and
        // trunks more than 35 below it are gone, two trunks remain, and both difficulty levels are
        // 2.
        float cam = p.Game.camAnchor.transform.position.y;
        p.Do("wait 1");
        Assert.True(cam > 60 && p.Game.camAnchor.transform.position.y > cam + 0.5f);
        Assert.Contains("Score \"" + p.Game.furthestDistanceTravelled + "\"", p.Screen);
        Assert.True(p.Game.deletedBlockCount > 0 && p.Game.plankManager.activePlanks.All(k => k.transform.position.y > cam - 26));
        Assert.All(p.Game.trunkManager.activeTrunks, t => Assert.True(t.transform.position.y > cam - 35));
        Assert.Equal(2, p.Game.trunkManager.activeTrunks.Count);
        Assert.Equal(new[] { 2f, 2f }, new[] { p.Game.difficultyLevel.Value, p.Game.plankDifficultyLevel.Value });
        Assert.False(p.Game.bestHeightGraphic.activeSelf);
        p.Do("tap");
        Until(p, () => p.Screen.Contains("Restart (button)"));
        p.Do("click Restart", "wait 0.1");
        Climb(p, () => At(p).y > 85);
        Assert.Equal(2f, p.Game.difficultyLevel.Value);
    }

    [Fact]
    public void Targets()
    {
        var p = Normal();
        Hop(p, "TargetOuter");
        p.Do("down 540 900");
        Assert.Contains("Bonus \"NICE!\"", p.Screen);
        Assert.Equal(5, p.Game.currentScore);
        Assert.Equal(18, p.Game.plankManager.activePlanks.Last().transform.position.y);
        Hop(p, "TargetGuide");
        p.Do("down 540 900");
        Assert.Contains("Bonus \"POWER JUMP!\"", p.Screen);
        Assert.Equal(Color.red, p.Bird.trajectoryRenderer.material.color);
        Hop(p, "TargetPower");
        Assert.True(p.Bird.GetComponent<Rigidbody>().velocity.magnitude > 12);
        p.Do("down 540 900");
        // A press after the power hop opens a portal. 3.5 s later the bird holds an easy plank at
        // (2, 30) with a super jump, which the next stick clears.
        Assert.True(p.Bird.Teleporting && p.Game.portalObj.activeSelf);
        p.Do("wait 3.5");
        Assert.Matches("player=\\(2.00, 30.00, .*holds=Easy", p.Screen);
        Assert.True(p.Bird.superJump);
        Hop(p, "TargetOuter");
        p.Do("down 540 900");
        Assert.False(p.Bird.superJump);
    }

    [Fact]
    public void Wings()
    {
        var p = Normal();
        Climb(p, () => p.Game.wingList.Count > 0);
        Assert.InRange(p.Game.wingList[0].transform.position.y, 530, 545);
        Climb(p, () => p.Bird.Teleporting);
        Assert.Equal(1, Count("land_wings"));
        var bare = p.Game.plankManager.activePlanks.Where(k => k.activeTargets.Count == 0).Select(k => k.transform.position.y);
        Assert.Equal(3, bare.Count());
        float top = bare.Max();
        p.Do("wait 6");
        Assert.Equal(top, p.Bird.transform.parent.position.y);
        Assert.True(p.Bird.AllowInput);
    }

    [Fact]
    public void Tutorial()
    {
        var p = new Play();
        p.Do("click Play");
        Assert.Contains("Hint \"TAP TO JUMP\"", p.Screen);
        p.Do("down 540 900", "move 700 900", "up");
        Until(p, () => At(p).y > 3);
        Assert.Equal(0, At(p).x);
        Assert.Contains("Hint \"TAP WHILE FLYING TO STICK\"", p.Screen);
        p.Do("down 540 900", "up");
        Assert.Contains("planks=Start Wall@0,Tutorial Plank 1@6", p.Screen);
        Assert.Contains("Hint \"TAP TO STICK ON THE NEXT PLANK\"", p.Screen);
        Until(p, () => At(p).y > 6);
        p.Do("tap");
        Assert.DoesNotContain("Hint", p.Screen);
        // The tap past 6 clears the hint. Four seconds later the round is still in Game, with the
        // bird at x 0 on Tutorial Plank 1 and one tutoriallevel_failfall counted.
        p.Do("wait 4");
        Assert.Contains("state=Game player=(0.00, 6", p.Screen);
        Assert.Contains("holds=Tutorial Plank 1", p.Screen);
        Assert.Equal(1, Count("tutoriallevel_failfall"));
    }

    [Fact]
    public void GameOver()
    {
        var p = new Play();
        p.Do("click Play", "tap", "wait 2.5");
        Assert.True(p.Game.endEffect.activeSelf);
        Assert.DoesNotContain("End Screen", p.Screen);
        p.Do("wait 1");
        Assert.Matches("End Screen(?s).*Distance \"7\".*Message \"(NEW BEST!|RECORD!)\"", p.Screen);
        Assert.NotNull(p.Game.guiEndSplash.lblHighScore.GetComponent<iTween>());
        Assert.Equal(7, p.Saved.highScore);
    }

    [Fact]
    public void PlanksByRoundAndDifficulty()
    {
        var p = new Play();
        p.Do("click Play", "tap");
        Until(p, () => At(p).y > 3);
        p.Do("down 540 900", "up");
        Until(p, () => At(p).y > 6);
        p.Do("tap");
        Until(p, () => p.Bird.GetComponent<Rigidbody>().velocity.y < 0 && At(p).y < 6.5);
        Climb(p, () => p.Game.plankManager.activePlanks.Count > 4);
        Assert.Matches("planks=Start Wall@0,Tutorial Plank 1@6,Tutorial Plank 2@12,Tutorial Plank 3@18,Easy Plank .@24$", p.Screen);
        p = Normal();
        Assert.Matches("planks=Start Wall@0,Easy Plank .@6,Easy Plank .@12$", p.Screen);
        Climb(p, () => p.Game.plankDifficultyLevel.Value >= 5);
        Hop(p, "TargetOuter");
        Stay(p);
        var planks = p.Game.plankManager.activePlanks;
        Assert.StartsWith("Hard", planks.Last().name);
        Assert.Contains(planks, k => k.name.StartsWith("Easy"));
        int n = planks.Count, d = p.Game.deletedBlockCount;
        p.Do("wait 2");
        Assert.True(planks.Count == n && p.Game.deletedBlockCount > d);
    }

    [Fact]
    public void EndScreenMessageByDistance()
    {
        var p = Normal();
        foreach (var (h, message) in new[] { (130, "(NEW BEST!|RECORD!)"), (100, "NOT BAD"), (80, "KEEP TRYING"), (-1, "YOU CAN DO BETTER") })
        {
            Climb(p, () => At(p).y > h);
            p.Do("tap");
            Until(p, () => p.Screen.Contains("Home (button)"));
            Assert.Matches("Distance \"" + p.Game.furthestDistanceTravelled + "\"(?s).*Message \"" + message + "\"", p.Screen);
            p.Do("click Home", "wait 0.1", "click Play");
        }
    }
}
