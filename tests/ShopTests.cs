// Jobs 8 to 14: skins with gems, store purchases, ads, free gift, first gift, package offer, end reward panel.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each fact launches a scene through Fresh, drives it with Play clicks, frames, waits and failed
/// runs, and asserts on the GameManager, UI and notice state it exposes. Tests that approve
/// purchases wrap their steps in try/finally so that ForgetStore runs even when an assertion fails.
/// </summary>
public class ShopTests
{
    // A scene whose Purchaser initializes a store of its own: approvals go to this scene.
    static MainScene Fresh(string folder = null)
    {
        Play.ForgetStore();
        // A null folder is passed straight to Launch. Tests that need saved data to survive a
        // relaunch pass the folder from NewDataFolder instead.
        return Play.Launch(folder);
    }

    static void Retry()
    {
        // The two frames after the click let the restarted round set up its panels before the
        // caller asserts on them.
        Play.Click("RetryButton");
        Play.Frames(2);
    }

    static string Price(string skin)
    {
        // Reads the price label under a skin's button. Job9 expects "" while the store declines
        // and "offline" after the store is forgotten.
        return MainScene.FindActive(skin + "/Button/Panel/Text").GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>
    /// Starts at index 2, so entries 0 and 1 of both lists keep their launch values. The free-trial
    /// tests use this to add or remove every purchasable skin as a candidate.
    /// </summary>
    static void OwnAll(bool owned)
    {
        GameManager gm = GameManager.instance;
        for (int i = 2; i < gm.trunkCollect.Count; i++) gm.trunkCollect[i] = owned;
        for (int i = 2; i < gm.budCollect.Count; i++) gm.budCollect[i] = owned;
    }

    [Fact]
    public void Job8_GemBuyShowsTheSkinAndSelectConfirmChangesTheTrunk()
    {
        MainScene s = Fresh();
        // With 250 gems, trunk 5 drops the total to 150 and bud 4 drops it to 50, so each gem buy
        // here costs 100.
        s.gm.gem = 250;
        Play.Click("SkinButton");
        Assert.Contains("SkinCountText: 2/21", s.Texts());
        Assert.True(Play.Shown("TrunkSkin5/Button"));
        Assert.False(Play.Shown("TrunkSkin1/Button"));

        Play.Click("TrunkSkin5/Button/InGamePrice");
        Assert.Equal(150, s.gm.gem);
        Assert.Contains("ResultText: Winter", s.Texts());
        Assert.Contains("SkinCountText: 3/21", s.Texts());
        Assert.False(Play.Shown("TrunkSkin5/Button"));

        // Clicking a skin only previews it. selectTrunkSkin changes only on ConfirmSkinButton, as
        // the repeat with skin 5 shows.
        Play.Click("TrunkSkin1");
        Play.Click("ConfirmSkinButton");
        Assert.Equal(1, s.gm.selectTrunkSkin);
        Play.Click("TrunkSkin5");
        Assert.Equal(1, s.gm.selectTrunkSkin);
        Play.Click("ConfirmSkinButton");
        Assert.Equal(5, s.gm.selectTrunkSkin);

        Play.Click("BudToggle");
        Assert.Contains("SkinCountText: 2/16", s.Texts());
        // Unlike the trunk, a bud gem buy selects the skin at once, and clicking an owned bud
        // selects it with no confirm.
        Play.Click("BudSkin4/Button/InGamePrice");
        Assert.Equal(50, s.gm.gem);
        Assert.Equal(4, s.gm.selectBudSkin);
        Play.Click("BudSkin1");
        Assert.Equal(1, s.gm.selectBudSkin);
    }

    [Fact]
    public void GemBuyChecksThePriceFirst()
    {
        MainScene s = Fresh();
        // 99 is one gem short of the 100 price. The buy opens the gem panel and leaves both the
        // collection and the gem total unchanged.
        s.gm.gem = 99;
        Play.Click("SkinButton");
        Play.Click("TrunkSkin5/Button/InGamePrice");
        Assert.True(s.notice.GemPanel.activeSelf);
        Assert.False(s.gm.trunkCollect[5]);
        Play.Click("BudToggle");
        Play.Click("BudSkin4/Button/InGamePrice");
        Assert.False(s.gm.budCollect[4]);
        Assert.Equal(99, s.gm.gem);
    }

    [Fact]
    public void NewTreeDrawsEveryUnownedSkinFrom2AndNever0Or1()
    {
        MainScene s = Fresh();
        // Only trunk skins are left to draw, because every bud from index 2 is set owned here and
        // trunk 1 is set unowned.
        OwnAll(false);
        for (int i = 2; i < s.gm.budCollect.Count; i++) s.gm.budCollect[i] = true;
        s.gm.trunkCollect[1] = false;
        // 19 draws at 100 gems each match the 19 trunk indexes 2 to 20 (Range(2, 19)). After the
        // loop, gems are exactly 0 and no trunk skin is left to draw.
        s.gm.gem = 19 * 100;
        Play.FailRun(s);
        Assert.True(Play.Shown("NewTreeButton"));
        for (int i = 0; i < 19; i++)
        {
            Play.Click("NewTreeButton");
        }
        Assert.Equal(0, s.gm.gem);
        Assert.All(Enumerable.Range(2, 19), i => Assert.True(s.gm.trunkCollect[i]));
        Assert.False(s.gm.trunkCollect[1]);
        Assert.False(s.skinm.CheckSkinAvailable(SkinType.TRUNK));
    }

    [Fact]
    public void Skin0IsARandomOwnedSkinRerolledEachNewTree()
    {
        MainScene s = Fresh();
        // Trunk 13 is owned besides the one owned at launch, so the random skin 0 has two
        // candidates, and seen is expected to end as {1, 13}.
        s.gm.trunkCollect[13] = true;
        Play.Click("SkinButton");
        Play.Click("TrunkSkin0");
        Play.Click("ConfirmSkinButton");
        Play.Click("SkinCloseButton");
        Assert.True(s.gm.CheckSelectedRandomSkin(SkinType.TRUNK));
        // The confirmed roll brings its own background particles.
        Assert.True(Play.Shown("BgParticle" + s.gm.selectTrunkSkin));
        var seen = new System.Collections.Generic.HashSet<int>();
        // Seeding Unity's random makes the eight rolls repeat on each run, so the test can expect
        // both candidates within eight rounds.
        UnityEngine.Random.InitState(5);
        for (int i = 0; i < 8; i++)
        {
            int rolled = s.gm.selectTrunkSkin;
            seen.Add(rolled);
            Play.FailRun(s, 1);
            // The trunk that the hit grew takes the rolled skin's colour: 13 has its own.
            Transform top = s.gm.spawnTrunks.Where(t => t.activeSelf).OrderBy(t => t.transform.position.y).Last().transform;
            Color colour = top.Find("TrunkModel/TrunkMesh").GetComponent<MeshRenderer>().material.GetColor("_Color");
            // The colour matches ChristMasTrunkColor exactly when the roll was 13, and is
            // different for the other candidate.
            Assert.Equal(rolled == 13, colour == s.gm.clrm.ChristMasTrunkColor);
            Retry();
        }
        Assert.True(s.gm.CheckSelectedRandomSkin(SkinType.TRUNK));
        Assert.Equal(new[] { 1, 13 }, seen.OrderBy(x => x));
    }

    [Fact]
    public void Job9_StoreDeclinesFromTheHostAndOfflinePricesUntilUp()
    {
        MainScene s = Fresh();
        // The store declines the purchase, so the button stays and noAdPurchased stays false.
        Play.Click("NoAdButton");
        Assert.True(Play.Shown("NoAdButton"));
        Assert.False(s.gm.noAdPurchased);
        Play.Click("SkinButton");
        Assert.Equal("", Price("TrunkSkin5"));
        Play.Click("TrunkSkin5/Button/Panel");
        Assert.False(s.gm.trunkCollect[5]);

        // Forgetting the store mid-scene changes the price shown for the next skin list from empty
        // to "offline".
        Play.ForgetStore();
        Play.Click("BudToggle");
        Assert.Equal("offline", Price("BudSkin3"));
    }

    [Fact]
    public void ApprovedPurchasesGrantNoAdStarterPackAndSkins()
    {
        // A dedicated folder lets the relaunch below read the same saved data.
        string folder = Play.NewDataFolder();
        MainScene s = Fresh(folder);
        try
        {
            StandInStore.Approve("SpinTree.RemoveAds");
            Assert.True(s.gm.noAdPurchased);
            Assert.False(Play.Shown("NoAdButton"));
            // A relaunch with the same store, which keeps the receipt as a real store does.
            s = Play.Launch(folder);
            Assert.True(s.gm.noAdPurchased);
            Play.FailRun(s);
            Assert.True(s.gm.noAdPurchased);

            // Fresh with no folder starts from new data. tryCount 5 makes the next fail and retry
            // open the package offer, as Job13 also checks.
            s = Fresh();
            s.gm.tryCount = 5;
            Play.FailRun(s);
            Retry();
            Assert.True(s.ui.packageAD.gameObject.activeSelf);
            // One approval grants trunks 2 to 5, bud 3 and no-ads, closes the offer and opens the
            // done panel.
            StandInStore.Approve("SpinTree.StarterPack");
            Assert.True(new[] { 2, 3, 4, 5 }.All(i => s.gm.trunkCollect[i]));
            Assert.True(s.gm.budCollect[3]);
            Assert.True(s.gm.noAdPurchased);
            Assert.False(Play.Shown("NoAdButton"));
            Assert.False(s.ui.packageAD.gameObject.activeSelf);
            Assert.True(s.notice.PackagePanel.activeSelf);
            string[] items = s.notice.PackagePanel.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray();
            // Empty labels in the done panel are filtered out, leaving the title and the five skin
            // names in order.
            Assert.Equal(new[] { "Purchase Done!", "Spring", "Summer", "Fall", "Winter", "Rose" }, items.Where(t => t.Length > 0));

            StandInStore.Approve("SpinTree.Butterfly");
            Assert.True(s.gm.trunkCollect[6]);
            // A lowercase product id is also granted, here as bud 15.
            StandInStore.Approve("spintree.cactus");
            Assert.True(s.gm.budCollect[15]);
        }
        finally
        {
            // Forgetting the store keeps its approvals from reaching scenes launched by later
            // tests.
            Play.ForgetStore();
        }
    }

    [Fact]
    public void Job10_RewardVideoGivesGemsAndSkipsTheNextInterstitial()
    {
        MainScene s = Fresh();
        Play.FailRun(s);
        Play.Click("RewardVideoButton");
        // One reward video gives 10 gems from 0 and sets isPassInterstitial.
        Assert.Equal(10, s.gm.gem);
        Assert.True(s.ui.isPassInterstitial);
        s.gm.tryCount = 2;
        Retry();
        Play.FailRun(s);
        Retry();
        Play.FailRun(s);
        // The interstitial is loaded, yet the flag is now false, so the pass was spent on this
        // show point.
        Assert.True(Supersonic.Agent.isInterstitialReady());
        Assert.False(s.ui.isPassInterstitial);

        Retry();
        Play.Click("MenuButton");
        Play.Click("OfferwallButton");
        // The offerwall click leaves the gem total unchanged.
        Assert.Equal(10, s.gm.gem);
    }

    [Fact]
    public void InterstitialLoadsAtRound3ShowsAtRound4NeverAfterNoAd()
    {
        MainScene s = Fresh();
        // The wait lets the interstitial load before any run.
        Play.Wait(3.1f);
        Assert.True(Supersonic.Agent.isInterstitialReady());
        // Setting tryCount directly reaches the round-based ad schedule in one run. The asserts
        // below trace loaded and used states across consecutive fails.
        s.gm.tryCount = 3;
        Play.FailRun(s);
        Assert.False(Supersonic.Agent.isInterstitialReady());
        s.gm.tryCount = 6;
        Retry();
        Play.FailRun(s);
        Assert.False(Supersonic.Agent.isInterstitialReady());
        Retry();
        Play.FailRun(s);
        Assert.True(Supersonic.Agent.isInterstitialReady());
        Retry();
        Play.FailRun(s);
        Assert.False(Supersonic.Agent.isInterstitialReady());

        try
        {
            s = Fresh();
            StandInStore.Approve("SpinTree.RemoveAds");
            // The wait outlasts the one at the start of the test, but after the RemoveAds approval
            // no interstitial is loaded at the next fail.
            Play.Wait(3.5f);
            s.gm.tryCount = 2;
            Play.FailRun(s);
            Assert.False(Supersonic.Agent.isInterstitialReady());
        }
        finally
        {
            Play.ForgetStore();
        }
    }

    [Fact]
    public void Job10_TryFreeAppliesAnUnownedTrunkSkinForOneTree()
    {
        MainScene s = Fresh();
        // tryCount 4 opens the free-skin offer after the next fail and retry.
        s.gm.tryCount = 4;
        Play.FailRun(s);
        Retry();
        Assert.True(s.ui.freeSkinGO.activeSelf);
        int offered = s.ui.tempSelectedSkinIdx;
        Assert.False(s.gm.trunkCollect[offered]);
        Assert.Contains("FreeSkinName: " + s.lm.GetSkinName(SkinType.TRUNK, offered), s.Texts());

        // The offered skin becomes selectTrunkSkin although trunkCollect[offered] was false.
        Play.Click("TryFreeButton");
        Assert.Equal(offered, s.gm.selectTrunkSkin);
        Assert.False(s.ui.freeSkinGO.activeSelf);
        Assert.Equal(s.lm.GetSkinName(SkinType.TRUNK, offered), MainScene.FindActive("FreeSkinPanel/back/Body/Desc").GetComponent<UnityEngine.UI.Text>().text);
        // The claim is stored as the day of the year, which blocks another offer on the same day.
        Assert.Equal(DateTime.Now.DayOfYear, PlayerPrefs.GetInt("TodayFreeSkin_Day"));
    }

    [Fact]
    public void FreeTrialNeedsMoreThan3TriesTodayUnclaimedASkinLeftAndAVideo()
    {
        MainScene s = Fresh();
        // At tryCount 2 the count is too low for an offer. Each condition below is then broken one
        // at a time while tryCount keeps rising.
        s.gm.tryCount = 2;
        Play.FailRun(s);
        Retry();
        Assert.False(s.ui.freeSkinGO.activeSelf);

        // Restarting the agent leaves no rewarded video ready, which blocks the offer until
        // initRewardedVideo is called again.
        Supersonic.Agent.start();
        Play.FailRun(s);
        Retry();
        Assert.False(s.ui.freeSkinGO.activeSelf);
        Supersonic.Agent.initRewardedVideo("", "");

        OwnAll(true);
        Play.FailRun(s);
        Retry();
        Assert.False(s.ui.freeSkinGO.activeSelf);
        OwnAll(false);

        // Marking today as claimed blocks the offer even with the other conditions met.
        TimeManager.instance.SetTodayFreeSkin();
        Play.FailRun(s);
        Retry();
        Assert.False(s.ui.freeSkinGO.activeSelf);

        PlayerPrefs.DeleteKey("TodayFreeSkin_Day");
        // With the day key deleted and skin 0 selected, every condition holds and the offer opens.
        s.gm.selectTrunkSkin = 0;
        Play.FailRun(s);
        Retry();
        Assert.True(s.ui.freeSkinGO.activeSelf);
        Play.FailRun(s);
        Retry();
        // The offer is declined here, and the selection remains the random skin 0.
        Assert.True(s.gm.CheckSelectedRandomSkin(SkinType.TRUNK));
    }

    [Fact]
    public void Job11_FreeGiftGivesGemsThenCountsDown6Hours()
    {
        MainScene s = Fresh();
        s.gm.tryCount = 1;
        Play.FailRun(s);
        Assert.True(Play.Shown("FreeGiftButton"));
        Play.Click("FreeGiftButton");
        // The gift gives 10 gems from 0 and sets the timestamp to now.
        Assert.Equal(10, s.gm.gem);
        Assert.True((DateTime.Now - s.gm.freeGiftTimeStamp).TotalSeconds < 5);
        Play.Click("ResultCloseButton");

        s.gm.tryCount = 6;
        Play.FailRun(s);
        Play.Wait(1.1f);
        Assert.False(Play.Shown("FreeGiftButton"));
        // After the gift and a one-second tick, the countdown shows 05:59 plus seconds, as
        // hh:mm:ss, of the 6-hour wait.
        Assert.Matches(new Regex(@"^05:59:\d\d$"), s.ui.freeGiftTimeText.text);

        // Moving the stamp 6 hours and 2 seconds into the past makes the button return within the
        // next tick.
        s.gm.freeGiftTimeStamp = DateTime.Now.AddHours(-6).AddSeconds(-2);
        Play.Wait(1.1f);
        Assert.True(Play.Shown("FreeGiftButton"));
    }

    [Fact]
    public void FreeGiftIsOfferedOnlyPast6Hours()
    {
        MainScene s = Fresh();
        // 30 seconds short of 6 hours hides the button. One second past 6 hours shows it.
        s.gm.freeGiftTimeStamp = DateTime.Now.AddHours(-6).AddSeconds(30);
        s.gm.tryCount = 1;
        Play.FailRun(s);
        Assert.False(Play.Shown("FreeGiftButton"));
        Retry();
        s.gm.freeGiftTimeStamp = DateTime.Now.AddHours(-6).AddSeconds(-1);
        s.gm.tryCount = 6;
        Play.FailRun(s);
        Assert.True(Play.Shown("FreeGiftButton"));
    }

    [Fact]
    public void Job12_FirstGiftAfter4TriesGivesSkinPriceOnce()
    {
        string folder = Play.NewDataFolder();
        MainScene s = Fresh(folder);
        // The first fail and retry from tryCount 3 show no panel. The second shows it, and it pays
        // 100 gems, the gem price of a skin.
        s.gm.tryCount = 3;
        Play.FailRun(s);
        Retry();
        Assert.False(Play.Shown("StartBoostPanel"));
        Play.FailRun(s);
        Retry();
        Play.Click("StartBoostPanel");
        Assert.Equal(100, s.gm.gem);
        // The panel hides one frame after the claim, not in the click itself.
        Play.Frames(1);
        Assert.False(Play.Shown("StartBoostPanel"));

        // The relaunch from the same folder keeps the gems and the claim, so the panel stays
        // hidden at later tries.
        s = Play.Launch(folder);
        Assert.Equal(100, s.gm.gem);
        s.gm.tryCount = 5;
        Play.FailRun(s);
        Retry();
        Assert.False(Play.Shown("StartBoostPanel"));
    }

    [Fact]
    public void Job13_PackageOfferOpensAtTry6WithItsSixItems()
    {
        MainScene s = Fresh();
        s.gm.tryCount = 5;
        Play.FailRun(s);
        Retry();
        Assert.True(Play.Shown("PackageADPanel"));
        // The store declines, so the panel stays open and neither the package nor trunk 2 is
        // granted.
        Play.Click("PackageBuyButton");
        Assert.True(Play.Shown("PackageADPanel"));
        Assert.False(s.gm.packageCollect[0] || s.gm.trunkCollect[2]);
        var items = s.ui.packageAD.GetComponentsInChildren<PackageElement>();
        Assert.Equal(6, items.Length);
        // Six elements: the five skins of the package, then one with an empty description.
        Assert.Equal(new[] { "Spring", "Summer", "Fall", "Winter", "Rose", "" },
            items.Select(e => e.transform.Find("Desc").GetComponent<UnityEngine.UI.Text>().text));
        Play.Click("PackageCloseButton");
        // After closing, the next round does not offer the package again.
        Play.FailRun(s);
        Retry();
        Assert.False(Play.Shown("PackageADPanel"));
    }

    [Fact]
    public void PackageIsOfferedWhileUnboughtAndAnItemUnowned()
    {
        MainScene s = Fresh();
        try
        {
            // Every package skin is owned, yet the offer still opens at this try, so the no-ads
            // item alone keeps the offer open.
            foreach (int i in new[] { 2, 3, 4, 5 }) s.gm.trunkCollect[i] = true;
            s.gm.budCollect[3] = true;
            s.gm.tryCount = 15;
            Play.FailRun(s);
            Retry();
            Assert.True(Play.Shown("PackageADPanel"));
            Play.Click("PackageCloseButton");

            StandInStore.Approve("SpinTree.RemoveAds");
            // Once no-ads is approved as well, no item is left unowned and the offer stays hidden.
            s.gm.tryCount = 5;
            Play.FailRun(s);
            Retry();
            Assert.False(Play.Shown("PackageADPanel"));

            s = Fresh();
            // Marking the package as bought also hides the offer at the same try.
            s.gm.packageCollect[0] = true;
            s.gm.tryCount = 5;
            Play.FailRun(s);
            Retry();
            Assert.False(Play.Shown("PackageADPanel"));
        }
        finally
        {
            Play.ForgetStore();
        }
    }

    [Fact]
    public void Job14_EndRewardPanelNewTreeThenShareOnARecord()
    {
        string folder = Play.NewDataFolder();
        MainScene s = Fresh(folder);
        // 100 gems pay for exactly one New Tree, leaving 0.
        s.gm.gem = 100;
        Play.FailRun(s);
        Assert.Contains("NewTreeText: New Tree", s.Texts());
        Play.Click("NewTreeButton");
        Assert.Equal(0, s.gm.gem);

        // Quitting and relaunching from the same folder makes the run below compare against the
        // saved record.
        PlayerLoop.Quit();
        s = Play.Launch(folder);
        s.gm.isReserveShareCapture = false; // set by the load's skin setter: only the record counts
        Play.FailRun(s, 1);
        Assert.True(Play.Shown("SharePanel"));
        // The screenshot preview has its texture one frame after the panel opens.
        Play.Frames(1);
        Assert.NotNull(s.ui.sharePanelScreenShotPreview.texture);
        Retry();
        // A run that sets no record does not open the share panel.
        Play.FailRun(s);
        Assert.False(Play.Shown("SharePanel"));
    }

    [Fact]
    public void FirstRunNeverSharesAndTheRoundsCycleEvery5()
    {
        MainScene s = Fresh();
        // Entries are indexed by round, so entries 0 and 5 are unused. A null entry means no gem
        // panel that round.
        string[] panels = { null, "RewardVideoPanel", "FreeGiftPanel", "RewardVideoPanel", "SkinADPanel", null };
        for (int round = 1; round <= 5; round++)
        {
            Play.FailRun(s, round == 1 ? 1 : 0);
            Assert.False(Play.Shown("SharePanel"));
            Assert.Equal(panels[round] != null, Play.Shown("GemInfoPanel"));
            if (panels[round] != null) Assert.True(Play.Shown(panels[round]));
            // The rate panel opens only at round 3.
            Assert.Equal(round == 3, s.ui.ratePanel.activeSelf);
            if (round == 4) Play.Click("SkinADBuyButton");
            Retry();
        }
        // The total counts owned entries in both skin lists after the five rounds, including the
        // round-4 skin ad click.
        Assert.Equal(4, s.gm.trunkCollect.Count(b => b) + s.gm.budCollect.Count(b => b));
    }
}
