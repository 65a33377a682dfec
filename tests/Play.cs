using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A started program in its own data folder, driven by the host's commands as a player types them.
/// Every command fails the test when the host does not know it or the game logs an exception.
/// </summary>
public class Play
{
    public readonly string Data;
    public readonly int Seed;
    public GameHost Host { get; private set; }

    public Play(int seed = 1, string data = null)
    {
        Seed = seed;
        Data = data ?? Path.Combine(Path.GetTempPath(), "woodpecker-tests", Guid.NewGuid().ToString("N"));
        Host = new GameHost(Data, Seed);
        AssertNoException();
    }

    /// <summary>Quits and starts the program again on the same data folder.</summary>
    public void Restart()
    {
        Host.Quit();
        Host = new GameHost(Data, Seed);
        AssertNoException();
    }

    public string Do(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
        {
            output = Host.Run(command);
            Assert.False(output.StartsWith("no ") || output.StartsWith("unknown") || output.StartsWith("usage"), command + ": " + output);
            AssertNoException();
        }
        return output;
    }

    public string Screen => Host.Run("show");
    public GameManager Game => GameManager.Instance;
    public Woodpecker Bird => GameManager.Instance.player;
    public SaveGame Saved => JsonUtility.FromJson<SaveGame>(File.ReadAllText(Path.Combine(Data, "SaveGame.json")));
    public bool Logged(string line) => Host.Log.Contains(line);

    /// <summary>A full pull straight down and release: the bird jumps straight up.</summary>
    public void Jump() => Do("down 540 900", "move 540 910", "up");

    /// <summary>Plays the tutorial round to a fall and goes home, so later rounds are normal ones.</summary>
    public void FinishTutorialRound()
    {
        Do("click Play");
        Jump();
        Do("wait 4", "click Home", "wait 0.1");
    }

    void AssertNoException()
    {
        string error = Host.Log.FirstOrDefault(l => l.Contains("Exception"));
        Assert.True(error == null, error);
    }
}
