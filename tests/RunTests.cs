// Jobs 2 and 4 (JOBS.md): a run's hits and its end, the chaser.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays whole runs through Play's helpers and checks what they lead to: hits and combos, where the
/// first target comes, a failed tap and what END records, the marker passing the target untapped,
/// and the chaser catching the player. StartRun seeds UnityEngine.Random with 7 and presses START.
/// Each Launch gets a new data folder unless one is passed in. Within a test, later runs reuse the
/// same scene through RETRY and START.
/// </summary>
public class RunTests
{
    static MainScene StartRun(string folder = null)
    {
        // Seeded before Launch so every random draw from the scene's build onward repeats from
        // test to test.
        UnityEngine.Random.InitState(7);
        MainScene s = Play.Launch(folder);
        Play.Click("StartButton");
        Assert.Equal(GameState.RUNTIME, s.gm.gState);
        return s;
    }

    [Fact]
    public void TapOnTheTargetGrowsTheTreeAndCleanHitsCountTheCombo()
    {
        MainScene s = StartRun();
        float firstHeight = Play.Target(s).transform.position.y;

        // Three degrees short is a hit but not a clean one: it scores and grows the tree, yet
        // earns no gem.
        Play.TapAt(s, 3f);
        Assert.Equal(1, s.gm.score);
        Assert.Equal(1, s.gm.trunkCount);
        Assert.True(Play.Target(s).transform.position.y > firstHeight);
        Assert.Contains("LvText: 1", s.Texts());
        Assert.Equal(0, s.gm.gem);

        // Two clean hits in a row: the combo shows X2, and by the gem assert they add 1 and then 2
        // gems.
        Play.TapAt(s, 0f);
        Play.TapAt(s, 0f);
        Assert.Equal(3, s.gm.score);
        Assert.Equal(3, s.gm.trunkCount);
        Assert.Contains("ComboText: X2!", s.Texts());
        Assert.Equal(1 + 2, s.gm.gem);
        Assert.Equal(GameState.RUNTIME, s.gm.gState);
    }

    [Fact]
    public void TheFirstTargetComesAQuarterTurnFromTheMarkerAfterAWaitAtTheStart()
    {
        UnityEngine.Random.InitState(7);
        MainScene s = Play.Launch();
        // The camera target, with the bud on it, turns while the start screen waits.
        Play.Wait(30f);
        Play.Click("StartButton");
        // The target may lie to either side, but it is still a quarter turn or more away from the
        // marker.
        Assert.InRange(Math.Abs(Play.Ahead(s)), 85f, 180f);
    }

    [Fact]
    public void TapOffTheTargetEndsTheRunWithBestGemsLeaderboardAndSave()
    {
        PlayGamesPlatform.ReportedScores.Clear();
        string folder = Play.NewDataFolder();
        string save = Play.SavePath(folder);
        MainScene s = StartRun(folder);
        Play.TapAt(s, 0f);
        Play.TapAt(s, 0f);
        // Off both: 40 degrees past the hit target, once it is gone, and short of the next (60 or more on).
        Play.TapAt(s, Play.Ahead(s) - 40f);
        // The block panel shows at once, but END and the save come later: still RUNTIME with no
        // file at 1.4 s, END by 1.6 s.
        Assert.True(s.gm.blockPanel.activeSelf);
        Play.Wait(1.4f);
        Assert.Equal(GameState.RUNTIME, s.gm.gState);
        Assert.False(File.Exists(save));

        Play.Wait(0.2f);
        Assert.Equal(GameState.END, s.gm.gState);
        // Best !! marks a new record, and +3 is the gems from the two clean hits; the leaderboard
        // gets the score 2.
        Assert.Contains("BestScoreText: Best !!", s.Texts());
        Assert.Contains("CurrentGemText: +3", s.Texts());
        Assert.Equal(2, PlayGamesPlatform.ReportedScores["LEADERBOARD_ID_SCORE"]);
        Assert.Contains(s.gm.spawnTrunks, t => t.activeSelf && t.transform.Find("ScaleBase").localScale != Vector3.one);
        Assert.True(File.Exists(save));
        // A pigeon flies off for each gem of the try.
        Play.Wait(2.5f);
        Assert.Equal(3, s.cam.GetComponentsInChildren<CllcHorizontalPrefab>().Count(p => p.name.StartsWith("Pigeon")));

        // No record: the best score stands.
        Play.Click("RetryButton");
        Play.Click("StartButton");
        // This tap at the screen centre is not aimed, and END follows within 1.6 s.
        Play.Tap();
        Play.Wait(1.6f);
        Assert.Equal(GameState.END, s.gm.gState);
        Assert.Contains("BestScoreText: Best 2", s.Texts());
    }

    [Fact]
    public void MarkerRunningIntoTheFailAreaEndsTheRun()
    {
        MainScene s = StartRun();
        float passed = 0f;
        for (int i = 0; i < 300 && !s.gm.blockPanel.activeSelf; i++)
        {
            // A negative Ahead is how far the marker has gone past the target. The value kept is
            // the one read just before the frame that opened the block panel, and it must be under
            // 20 degrees.
            passed = -Play.Ahead(s);
            Play.Frames(1);
        }
        Assert.True(s.gm.blockPanel.activeSelf);
        Assert.InRange(passed, 0f, 20f);
        Assert.False(s.chaser.success);
        Play.Wait(1.6f);
        Assert.Equal(GameState.END, s.gm.gState);
    }

    [Fact]
    public void ChaserEndsARunThatDoesNotOutscoreIt()
    {
        // The scene's chaser climbs behind a player who hits every target, and within a few runs
        // it catches one: it ends the run, and END follows.
        MainScene s = StartRun();
        for (int i = 0; i < 8; i++)
        {
            Play.TapAt(s, 0f);
        }
        Assert.Equal(GameState.RUNTIME, s.gm.gState);
        Assert.False(s.gm.blockPanel.activeSelf);
        // After 8 hits the chaser is still at least one level below the player.
        Assert.InRange(s.chaser.transform.position.y, 0f, s.gm.level - 1f);

        for (int run = 1; ; run++)
        {
            // Up to 60 clean hits per run, stopping once the block panel shows; a run the chaser
            // does not end is failed by a miss and retried.
            for (int i = 0; i < 60 && !s.gm.blockPanel.activeSelf; i++)
            {
                Play.TapAt(s, 0f);
            }
            if (s.chaser.success)
            {
                break;
            }
            // Runs 1 to 3 may end without a catch; a fourth such run fails the test.
            Assert.True(run < 4, "the chaser ended none of four runs");
            Play.TapAt(s, 60f);
            Play.Wait(2f);
            Play.Click("RetryButton");
            Play.Click("StartButton");
        }
        // On a catch the chaser stands at least half a level above the player's level.
        Assert.True(s.chaser.transform.position.y >= s.gm.level + 0.5f);
        Play.Wait(1.6f);
        Assert.Equal(GameState.END, s.gm.gState);
    }
}
