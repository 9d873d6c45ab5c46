using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the scene through the example host's commands, as a player would.</summary>
static class Play
{
    public static string Run(string theCommand)
    {
        var aOutput = Commands.Run(theCommand);
        Assert.DoesNotContain("no such", aOutput);
        return aOutput;
    }

    /// <summary>A new scene with no news, the given game level, and the console open.</summary>
    public static void Begin(int theLevel = 2)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("UserPrefs_Opening", 0);
        PlayerPrefs.SetInt("UserPrefs_GameLevel", theLevel);
        Commands.Begin();
        Run("wait 1");
    }

    public static void StartRound(int theSeed)
    {
        UnityEngine.Random.InitState(theSeed);
        Run("click StartButton");
        Run("wait 1");
    }

    /// <summary>The field's 144 tokens, row by row.</summary>
    public static string[] Field()
    {
        return Run("show").Split('\n').Take(12).SelectMany(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
    }

    public static string Cell(int theIndex)
    {
        return "GameCell_" + (theIndex / 12 * 100 + theIndex % 12).ToString("D4");
    }

    public static void Drop(int theKey, int theCell)
    {
        Run("key " + theKey);
        Run("click " + Cell(theCell));
        Run("wait 1");
    }

    /// <summary>
    /// The keys that a seed lays at a level (0 on open cells): a round is failed on purpose and
    /// Reflect shows the rest.
    /// </summary>
    public static int[] Layout(int theSeed, int theLevel)
    {
        Begin(theLevel);
        StartRound(theSeed);
        for (var aCell = 0; !Field().Any(t => t.StartsWith("x")); ++aCell)
        {
            if (Field()[aCell] == "#") Drop(Array.FindIndex(Pools(), c => c > 0) + 1, aCell);
        }
        Run("wait 2");
        Run("click ReflectButton");
        return Field().Select(t => t[0] == 'o' || t[0] == 'r' ? t[1] - '0' : 0).ToArray();
    }

    /// <summary>A new scene and a round of the layout that a seed lays at a level.</summary>
    public static int[] Replay(int theSeed, int theLevel)
    {
        var aLayout = Layout(theSeed, theLevel);
        Begin(theLevel);
        StartRound(theSeed);
        return aLayout;
    }

    /// <summary>The count in each key pool, 0 for a hidden pool.</summary>
    public static int[] Pools()
    {
        var aLine = Run("show").Split('\n').FirstOrDefault(l => l.StartsWith("keys: ")) ?? "keys: ";
        var aCounts = new int[6];
        foreach (var aPool in aLine.Substring(6).Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            aCounts[aPool.Trim('[', ']')[0] - '1'] = int.Parse(aPool.Split(':')[1]);
        }
        return aCounts;
    }

    public static string Line(string thePrefix)
    {
        return Run("show").Split('\n').FirstOrDefault(l => l.StartsWith(thePrefix));
    }

    /// <summary>Places every key of a layout right.</summary>
    public static void Clear(int[] theLayout)
    {
        for (var aCell = 0; aCell < 144; ++aCell)
        {
            if (theLayout[aCell] > 0) Drop(theLayout[aCell], aCell);
        }
    }
}
