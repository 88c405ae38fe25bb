// Jobs 3, 5, 6 and 7: milestones and collectibles, retry and home, pause and resume, the back key.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class FlowTests
{
    // ---- helpers ----

    // Seeds Random so that its next draws are a value in (low, high] and then, if pick >= 0,
    // Range(0, count) == pick: the draws CheckCollecting makes for its tier and its list.
    static void SeedFor(float low, float high, int count = 0, int pick = -1)
    {
        // Tries seeds 0, 1, 2 and so on until the first draws fit, with no upper bound, so a
        // window that no float in [0, 1] can hit, such as low >= high, never returns. Example:
        // SeedFor(0.5f, 0.8f, 5, 4) skips every seed whose first value is not in (0.5, 0.8] or
        // whose next Range(0, 5) is not 4.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            float v = UnityEngine.Random.value;
            // The || short-circuits, so with pick < 0 the Range draw is never made and only the
            // value is checked.
            if (v > low && v <= high && (pick < 0 || UnityEngine.Random.Range(0, count) == pick))
            {
                // The search itself used up draws, so the same seed is set again and the code
                // under test replays exactly the draws that were checked.
                UnityEngine.Random.InitState(seed);
                return;
            }
        }
    }

    static GameObject Spawned(MainScene s)
    {
        // Finds the spawned object by the name of the sprite on the collectible panel's icon, so
        // it relies on a check having set that icon first.
        return MainScene.FindActive(s.ui.cllcIcon.sprite.name);
    }

    static void PressBack()
    {
        // One frame is run after the key so the scene's per-frame code gets to read it.
        Input.PressKey(KeyCode.Escape);
        Play.Frames(1);
    }

    // ---- the jobs ----

    [Fact]
    public void AMilestoneLevelBringsANewCollectibleAndARevisitGivesAGem()
    {
        MainScene s = Play.Launch();
        // Cleared so the asserts below see only the reports made during this test.
        PlayGamesPlatform.ReportedProgress.Clear();
        Play.Click("StartButton");
        // With level at 24, the one-point tap lands on 25, the milestone that the asserts expect.
        s.gm.level = 24;
        // The tap's frame draws a tier value, then a pick from the 5 normal ones: the 5th, 301.
        Play.TapAt(s, 0f, () => { s.bud.leafIdleFlapLeft = 10f; SeedFor(0.5f, 0.8f, 5, 4); });

        Assert.Equal(25, s.gm.level);
        Assert.True(s.ui.cllcPanel.activeSelf);
        Assert.Equal("Sparrow on a Branch", s.ui.cllcNameTxt.text);
        Assert.True(s.ui.cllcNewTxt.enabled);
        Assert.Equal("\"Tree has a visitor!\"", s.ui.lvNoticeText.text);
        Assert.True(s.gm.collCollect[8]);
        GameObject bird = Spawned(s);
        Assert.Equal("Cllc301(Clone)", bird.name);
        Assert.NotNull(bird.GetComponent<CllcBranchFlyMover>());
        Assert.Equal(100.0, PlayGamesPlatform.ReportedProgress["ACHIEVEMENT_ID_19"]);
        Assert.Equal(100.0, PlayGamesPlatform.ReportedProgress["ACHIEVEMENT_ID_1"]);
        // The bird flies in and lands on the branch.
        Play.Wait(2.5f);
        Assert.True(bird.transform.Find("Flyer").GetComponent<Animator>().GetBool("Landed"));

        Play.Click("CollectiblePanel/CollectibleCloseButton");
        int gems = s.gm.gem;
        // The same seed draws the same collectible again, so this check is a revisit: no new text,
        // a revisit note in the notice and one more gem.
        SeedFor(0.5f, 0.8f, 5, 4);
        s.cllcm.CheckCollecting(25);
        Assert.True(s.ui.cllcPanel.activeSelf);
        Assert.False(s.ui.cllcNewTxt.enabled);
        Assert.Equal("\"Tree has a visitor!\" \n (revisit +♦)", s.ui.lvNoticeText.text);
        Assert.Equal(gems + 1, s.gm.gem);

        // One that opens at level 25 can come at the 25 milestone: the 6th of the 6 rare ones, 401, on trunk skin 5.
        s.gm.selectTrunkSkin = 5;
        // Level goes back to 24 so Score(1) crosses the 25 milestone again; the (0.8, 0.95] window
        // picks the rare tier.
        s.gm.level = 24;
        SeedFor(0.8f, 0.95f, 6, 5);
        s.gm.Score(1);
        Assert.Equal("Cllc401(Clone)", Spawned(s).name);
    }

    [Fact]
    public void RetryAndHomeGiveANewTreeAndAFreeTrialEndsAtTheNextRetry()
    {
        MainScene s = Play.Launch();
        Play.FailRun(s, 2);
        Assert.Equal(2, s.gm.trunkCount);
        Play.Click("RetryButton");
        Assert.Equal(GameState.START, s.gm.gState);
        Assert.True(s.gm.mainPanel.activeSelf);
        Assert.False(s.gm.endPanel.activeSelf);
        Assert.Equal(0, s.gm.trunkCount);
        Assert.Equal(0, s.gm.level);
        Assert.Equal("0", s.gm.lvText.text);

        Play.FailRun(s, 1);
        Play.Click("HomeButton");
        Assert.Equal(GameState.START, s.gm.gState);
        Assert.True(s.gm.mainPanel.activeSelf);
        Assert.False(s.gm.endPanel.activeSelf);
        Assert.Equal(0, s.gm.trunkCount);

        // After more than three tries the retry offers a trial skin; it lasts one tree.
        s.gm.tryCount = 4;
        Play.FailRun(s);
        Play.Click("RetryButton");
        Play.Click("TryFreeButton");
        // Kept so it can be checked that this trial skin is not owned once the trial ends.
        int trial = s.ui.tempSelectedSkinIdx;
        // The trial has to differ from skin 1, or the later check that skin 1 is selected again
        // would pass without the trial ending.
        Assert.NotEqual(1, trial);
        Play.FailRun(s);
        Play.Click("RetryButton");
        Assert.Equal(1, s.gm.selectTrunkSkin);
        Assert.False(s.gm.trunkCollect[trial]);
        Assert.False(s.gm.isInFreeTrySkin);
    }

    [Fact]
    public void PauseButtonStopsTimeAndResumeCountsDownBackToTheRun()
    {
        MainScene s = Play.Launch();
        Play.Click("StartButton");
        Play.Click("RuntimePanel/BT_Pause");
        Assert.Equal(GameState.PAUSE, s.gm.gState);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(s.ui.pausePanel.activeSelf);
        // DeltaAngle is used instead of subtracting, because eulerAngles wraps at 360: 359.995 and
        // 0.002 come out 0.007 apart, not 359.993.
        float spin = s.bud.transform.rotation.eulerAngles.y;
        Play.Wait(1f);
        Assert.True(Math.Abs(Mathf.DeltaAngle(spin, s.bud.transform.rotation.eulerAngles.y)) < 0.01f);

        Play.Click("PausePanel/ResumeButton");
        Assert.True(s.ui.resumePanel.activeSelf);
        // While the countdown runs the state is still PAUSE, and it takes a little over three
        // seconds to reach RUNTIME.
        Assert.Equal(GameState.PAUSE, s.gm.gState);
        Play.Wait(3.1f);
        Assert.Equal(GameState.RUNTIME, s.gm.gState);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(s.ui.pausePanel.activeSelf);
        Assert.False(s.ui.resumePanel.activeSelf);
        // One more frame with time running gives the spin a chance to move, which shows that
        // resuming really restarts it.
        Play.Frames(1);
        Assert.True(Math.Abs(Mathf.DeltaAngle(spin, s.bud.transform.rotation.eulerAngles.y)) > 1f);
    }

    [Fact]
    public void BackAtTheStartShowsTheExitPromptAndYesQuitsAndSaves()
    {
        // A fresh data folder means no save file exists yet, so the file found after quitting must
        // have been written by the exit.
        string folder = Play.NewDataFolder();
        MainScene s = Play.Launch(folder);
        string save = Play.SavePath(folder);
        Assert.False(File.Exists(save));
        PressBack();
        Assert.True(s.ui.exitPanel.activeSelf);
        Play.Click("ExitPanel/ExitYesButton");
        Assert.True(PlayerLoop.HasQuit);
        Assert.True(File.Exists(save));
    }

    // ---- the rules they rest on ----

    [Fact]
    public void ScoreChecksEachMilestoneLevelOnceAndReportsLevelAndComboAchievements()
    {
        MainScene s = Play.Launch();
        PlayGamesPlatform.ReportedProgress.Clear();
        // Sound is turned on so that the collectible audio source records each play, which is what
        // the checks count.
        s.audio.OnSoundToggle(true);
        Play.Click("StartButton");
        // Each check plays the collectible sound once: the drawn value always brings one.
        Func<int, int, int> checks = (from, points) =>
        {
            s.gm.level = from;
            // Pick is left at -1, so only the tier draw is fixed; the list draw can be anything.
            SeedFor(0.5f, 1f);
            int before = s.audio.cllcAudioSource.played.Count;
            s.gm.Score(points);
            return s.audio.cllcAudioSource.played.Count - before;
        };
        // 24, 49, 99 and 199 plus one point give the milestones 25, 50, 100 and 200; the next
        // loop's 1, 75 and 150 are not milestones.
        foreach (int lv in new[] { 24, 49, 99, 199 })
        {
            Assert.Equal(1, checks(lv, 1));
        }
        foreach (int lv in new[] { 0, 74, 149 })
        {
            Assert.Equal(0, checks(lv, 1));
        }
        // A two-point score that skips a milestone still checks it, once.
        Assert.Equal(1, checks(23, 2));
        Assert.Equal(1, checks(48, 2));
        Assert.Equal(1, checks(98, 2));
        Assert.Equal(0, checks(26, 2));

        // Reaching 10, 250, 500 and 1000 as well brings the reported level achievements to IDs 0
        // through 6, and no ID 7.
        foreach (int lv in new[] { 9, 249, 499, 999 })
        {
            checks(lv, 1);
        }
        for (int i = 0; i <= 6; i++)
        {
            Assert.Equal(100.0, PlayGamesPlatform.ReportedProgress["ACHIEVEMENT_ID_" + i]);
        }
        Assert.False(PlayGamesPlatform.ReportedProgress.ContainsKey("ACHIEVEMENT_ID_7"));

        // Clean hits in a row: combos of 3, 5 and 10 each report their achievement.
        string[] combos = { "COMBO_ACHIEVEMENT_ID_0", "COMBO_ACHIEVEMENT_ID_1", "COMBO_ACHIEVEMENT_ID_2" };
        s.gm.level = 300;
        // Each step scores one clean hit and checks that every combo report shows up exactly at
        // its count and not before.
        for (int i = 1; i <= 10; i++)
        {
            s.gm.Score(1, true);
            Assert.Equal(i >= 3, PlayGamesPlatform.ReportedProgress.ContainsKey(combos[0]));
            Assert.Equal(i >= 5, PlayGamesPlatform.ReportedProgress.ContainsKey(combos[1]));
            Assert.Equal(i >= 10, PlayGamesPlatform.ReportedProgress.ContainsKey(combos[2]));
        }
    }

    [Fact]
    public void TheTierFollowsTheDrawnValueAndTheCollectibleComesFromItsList()
    {
        MainScene s = Play.Launch();
        // The windows sit just under and just over 0.5, 0.8 and 0.95, so they pin where each tier
        // begins; a window (low, high] includes its upper end.
        var tiers = new (float low, float high, CollectibleRarity rarity)[]
        {
            (0.49f, 0.5f, CollectibleRarity.NONE),
            (0.5f, 0.51f, CollectibleRarity.NORMAL),
            (0.79f, 0.8f, CollectibleRarity.NORMAL),
            (0.8f, 0.81f, CollectibleRarity.RARE),
            (0.94f, 0.95f, CollectibleRarity.RARE),
            (0.95f, 0.96f, CollectibleRarity.LEGEND),
        };
        foreach (var t in tiers)
        {
            // The panel is hidden first so that its state afterwards reflects only this check.
            s.ui.cllcPanel.SetActive(false);
            SeedFor(t.low, t.high);
            s.cllcm.CheckCollecting(25);
            Assert.Equal(t.rarity != CollectibleRarity.NONE, s.ui.cllcPanel.activeSelf);
            if (t.rarity != CollectibleRarity.NONE)
            {
                Assert.Equal(t.rarity, Spawned(s).GetComponent<Collectible>().cRarity);
                // The rarity sprite is looked up by the enum's int value, so the order of that
                // array must follow CollectibleRarity.
                Assert.Same(s.skinm.collectibleRarity[(int)t.rarity], s.ui.cllcRarity.sprite);
            }
        }
    }

    [Fact]
    public void EachTypeSpawnsWhereItsMoverWorks()
    {
        MainScene s = Play.Launch();
        Play.Click("StartButton");
        s.gm.level = 30;
        s.gm.selectTrunkSkin = 5;
        Vector3 m = s.gm.marker.transform.position;
        // The marker's direction is flipped and scaled to 0.6; only x and z are kept. Example: a
        // marker at (3, 0, 4) gives behind (-0.36, 0, -0.48) and trunkBack (-0.36, 29, -0.48).
        Vector3 behind = m.normalized * -0.6f;
        Vector3 trunkBack = new Vector3(behind.x, 29f, behind.z);

        // Normal list: 100 clouds (CAM_HORIZONTAL) at 0, 202 (TRUNK_FLY) at 3, 301 (BRANCH_FLY) at 4.
        SeedFor(0.5f, 0.8f, 5, 0);
        s.cllcm.CheckCollecting(30);
        GameObject cloud = Spawned(s);
        // The cloud hangs on the camera at its local origin, so it follows the camera.
        Assert.Same(s.cam.transform, cloud.transform.parent);
        Assert.True(cloud.transform.localPosition.magnitude < 0.001f);

        SeedFor(0.5f, 0.8f, 5, 3);
        s.cllcm.CheckCollecting(30);
        GameObject fly = Spawned(s);
        Assert.Same(s.gm.trunkRoot, fly.transform.parent);
        Assert.True(Vector3.Distance(trunkBack, fly.transform.position) < 0.001f);
        Assert.NotNull(fly.GetComponent<CllcTrunkFlyMover>());

        SeedFor(0.5f, 0.8f, 5, 4);
        s.cllcm.CheckCollecting(30);
        GameObject bird = Spawned(s);
        // The branch bird has no parent and starts at the newest branch point.
        Assert.Null(bird.transform.parent);
        Assert.Equal(s.branchGrow.recentBranchPoint.position, bird.transform.position);

        // Rare list: 401 (TRUNK_VERTICAL, trunk skin 5, from level 25) at 5.
        SeedFor(0.8f, 0.95f, 6, 5);
        s.cllcm.CheckCollecting(30);
        GameObject onTrunk = Spawned(s);
        Assert.Equal("Cllc401(Clone)", onTrunk.name);
        Assert.Same(s.gm.trunkRoot, onTrunk.transform.parent);
        // The trunk one is checked by local position against trunkBack, while the trunk fly at 843
        // is checked by world position.
        Assert.True(Vector3.Distance(trunkBack, onTrunk.transform.localPosition) < 0.001f);
    }

    [Fact]
    public void AppPauseAndResumeGoThroughTheCountdownOnlyDuringARun()
    {
        MainScene s = Play.Launch();
        // At START an app pause neither changes the state nor, on resume, brings up the countdown.
        PlayerLoop.Pause();
        Play.Frames(1);
        Assert.Equal(GameState.START, s.gm.gState);
        PlayerLoop.Resume();
        Play.Frames(1);
        Assert.False(s.ui.resumePanel.activeSelf);

        Play.Click("StartButton");
        PlayerLoop.Pause();
        Play.Frames(1);
        Assert.Equal(GameState.PAUSE, s.gm.gState);
        Assert.Equal(0f, Time.timeScale);
        PlayerLoop.Resume();
        Play.Frames(1);
        Assert.True(s.ui.resumePanel.activeSelf);
        Play.Wait(3.1f);
        Assert.Equal(GameState.RUNTIME, s.gm.gState);

        // The pause button again, while paused, brings the countdown too.
        Play.Click("RuntimePanel/BT_Pause");
        // The first click pauses and the second, made while paused, starts the countdown as
        // ResumeButton does.
        Play.Click("RuntimePanel/BT_Pause");
        Assert.True(s.ui.resumePanel.activeSelf);
    }

    [Fact]
    public void BackClosesTheTopPanelOfEachState()
    {
        MainScene s = Play.Launch();
        // START: a skin result first, then the skin panel; credits before the menu; the exit prompt.
        s.gm.gem = s.skinm.skinPrice;
        Play.Click("SkinButton");
        Play.Click("TrunkSkin2/Button/InGamePrice");
        Assert.True(s.ui.resultText.text.Length > 0);
        // Back closes only the topmost layer: first the result, leaving the skin panel open, then
        // the panel itself.
        PressBack();
        Assert.True(s.ui.skinPanel.activeSelf);
        Assert.False(s.ui.resultImage.transform.parent.GetComponent<Menu>().getPresent);
        PressBack();
        Assert.False(s.ui.skinPanel.activeSelf);
        Play.Click("MenuButton");
        Play.Click("CreditButton");
        PressBack();
        Assert.False(s.ui.creditPanel.activeSelf);
        Assert.True(s.ui.menuPanel.activeSelf);
        PressBack();
        Assert.False(s.ui.menuPanel.activeSelf);
        // With no panel left open at START, back opens the exit prompt, and back again closes it.
        PressBack();
        Assert.True(s.ui.exitPanel.activeSelf);
        PressBack();
        Assert.False(s.ui.exitPanel.activeSelf);

        // RUNTIME: nothing; PAUSE: the countdown.
        Play.Click("StartButton");
        // Back during a run changes nothing: no pause and no exit prompt.
        PressBack();
        Assert.Equal(GameState.RUNTIME, s.gm.gState);
        Assert.False(s.ui.exitPanel.activeSelf);
        Play.Click("RuntimePanel/BT_Pause");
        PressBack();
        Assert.True(s.ui.resumePanel.activeSelf);
        Play.Wait(3.1f);
        Assert.Equal(GameState.RUNTIME, s.gm.gState);

        // FAIL: nothing while the end is pending; END: menu, then START.
        Play.TapAt(s, 60f);
        // The back press made while the end is pending is ignored; the state still reaches END
        // after the wait.
        PressBack();
        Play.Wait(1.6f);
        Assert.Equal(GameState.END, s.gm.gState);
        Play.Click("EndPanel/MenuButton");
        Play.Click("CreditButton");
        PressBack();
        Assert.False(s.ui.creditPanel.activeSelf);
        // Closing the menu at END leaves the state at END; only a further back press returns to
        // START.
        PressBack();
        Assert.False(s.ui.menuPanel.activeSelf);
        Assert.Equal(GameState.END, s.gm.gState);

        // CAPTURE goes back to END, and END back to START.
        Play.Click("CaptureButton");
        Assert.Equal(GameState.CAPTURE, s.gm.gState);
        // From CAPTURE, back shows the end panel again.
        PressBack();
        Assert.Equal(GameState.END, s.gm.gState);
        Assert.True(s.gm.endPanel.activeSelf);
        PressBack();
        Assert.Equal(GameState.START, s.gm.gState);
        Assert.True(s.gm.mainPanel.activeSelf);
    }
}
