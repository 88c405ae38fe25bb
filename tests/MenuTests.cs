// Jobs 15 to 23 (issue 6): language, sound, capture and share, save and load, reminder, rate popup,
#pragma warning disable SYSLIB0011
// notices, sign-in buttons, links and panels; each through MainScene and the player loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

public class MenuTests
{
    // ---- helpers ----

    // The save as the game writes it: its own SaveData through BinaryFormatter.
    static void WriteSave(string folder, GameManager.SaveData data)
    {
        // File.Create truncates any earlier save, so a second WriteSave into the same folder
        // replaces the first, as the padding test relies on.
        using (FileStream f = File.Create(Play.SavePath(folder)))
        {
            new BinaryFormatter().Serialize(f, data);
        }
    }

    static GameManager.SaveData ReadSave(string folder)
    {
        using (FileStream f = File.OpenRead(Play.SavePath(folder)))
        {
            // The cast throws InvalidCastException if the file holds another type; it only reads
            // folders that these tests or the game wrote.
            return (GameManager.SaveData)new BinaryFormatter().Deserialize(f);
        }
    }

    /// <summary>
    /// Builds count flags with just the listed indexes true, e.g. Flags(5, 0, 3) gives true, false,
    /// false, true, false; indexes outside 0..count-1 are ignored and Flags(1) is a single false.
    /// </summary>
    static List<bool> Flags(int count, params int[] on)
    {
        return Enumerable.Range(0, count).Select(i => on.Contains(i)).ToList();
    }

    /// <summary>
    /// Returns everything written to standard output while act runs; the finally restores the old
    /// writer even if act throws, so later output doesn't go into this StringWriter.
    /// </summary>
    static string Console(Action act)
    {
        // Fully qualified because this helper's own name hides System.Console inside the class.
        TextWriter old = System.Console.Out;
        StringWriter w = new StringWriter();
        System.Console.SetOut(w);
        try
        {
            act();
        }
        finally
        {
            System.Console.SetOut(old);
        }
        return w.ToString();
    }

    // ---- job 15: language ----

    [Fact]
    public void LanguageButtonRedrawsEveryLabelSavesAndTheNextLaunchUsesIt()
    {
        // A fresh folder so the saved choice lands where the relaunch below reads it.
        string folder = Play.NewDataFolder();
        MainScene s = Play.Launch(folder);
        Play.Click("MenuButton");
        // One click moves from the starting language to Korean, the next in the cycle.
        Play.Click("LanguageButton");

        // Each label sits in a different group (menu, retry, tree and bud skins, collectibles,
        // notices, new tree), so the checks cover a redraw of every group, not only the menu text.
        Assert.Equal("한국어", s.ui.menuLanguageText.text);
        Assert.Equal("탭하여 다시 하기", s.lm.TapToRetryText.text);
        Assert.Equal("봄", s.lm.TreeSkinTexts[2].text);
        Assert.Equal("장미", s.lm.BudSkinTexts[3].text);
        Assert.Equal("가지 위의 참새", s.lm.collTexts[8].text);
        Assert.Equal("젬이 더 필요합니다.", s.lm.NoticeGemLack.text);
        Assert.Equal("새로운 나무", s.ui.newTreeText.text);

        // The saved choice beats the system language.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            // Japanese is the system language only while the scene is built; the finally puts the
            // culture back so other tests are unaffected.
            CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
            s = Play.Launch(folder);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
        // Korean comes back although the system asked for Japanese.
        Assert.Equal("한국어", s.ui.menuLanguageText.text);
        Assert.Equal("탭하여 다시 하기", s.lm.TapToRetryText.text);
    }

    [Fact]
    public void FirstLaunchFollowsTheSystemLanguageAndTheCycleWrapsAfterTheLast()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        MainScene s;
        try
        {
            // With a fresh folder there is no saved choice, so the Russian system culture decides.
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            s = Play.Launch();
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
        Assert.Equal("русский", s.ui.menuLanguageText.text);
        Assert.Equal("Попробуй еще раз", s.lm.TapToRetryText.text);

        // русский is the last of the nine: the button goes on from English through all nine.
        Play.Click("MenuButton");
        List<string> names = new List<string>();
        // Starting from Russian, the enum's last member, the first click wraps to its first member
        // and the ninth returns to Russian, so the nine labels equal the enum names in declaration
        // order.
        for (int i = 0; i < 9; i++)
        {
            Play.Click("LanguageButton");
            names.Add(s.ui.menuLanguageText.text);
        }
        Assert.Equal(Enum.GetNames(typeof(SupportLanguage)), names);
    }

    // ---- job 16: sound ----

    [Fact]
    public void SoundTogglesMuteAndUnmuteMirroredAndSaved()
    {
        string folder = Play.NewDataFolder();
        MainScene s = Play.Launch(folder);
        // A fresh folder starts with the toggle off.
        Assert.False(s.ui.menuSoundToggle.isOn);
        Play.Click("MenuButton");
        // Flipping the menu toggle flips the pause-panel toggle with it.
        Play.Click("MenuSoundToggle");
        Assert.True(s.ui.menuSoundToggle.isOn);
        Assert.True(s.ui.pauseSoundToggle.isOn);
        // The menu toggle writes no isSoundOn key, yet the on state still returns after
        // PlayerLoop.Quit and the relaunch below.
        Assert.False(PlayerPrefs.HasKey("isSoundOn"));
        PlayerLoop.Quit();

        s = Play.Launch(folder);
        Assert.True(s.ui.menuSoundToggle.isOn);
        Assert.True(s.ui.pauseSoundToggle.isOn);
        // The pause toggle is only reachable during a run, hence Start then Pause.
        Play.Click("StartButton");
        Play.Click("BT_Pause");
        Play.Click("PauseSoundToggle");
        Assert.False(s.ui.pauseSoundToggle.isOn);
        Assert.False(s.ui.menuSoundToggle.isOn);
        // Unlike the menu toggle, the pause toggle does write the isSoundOn key.
        Assert.True(PlayerPrefs.HasKey("isSoundOn"));
    }

    // ---- job 17: capture and share ----

    [Fact]
    public void CaptureAndShareHideTheUiWriteAPngHandItOnAndRestore()
    {
        string folder = Play.NewDataFolder();
        MainScene s = Play.Launch(folder);
        // FailRun leaves the scene at END, where the capture button is.
        Play.FailRun(s);
        Play.Click("CaptureButton");
        Assert.Equal(GameState.CAPTURE, s.gm.gState);
        Assert.True(s.gm.capturePanel.activeSelf);

        // Cleared so the order check below sees only these three shares.
        ShareSheet.Requests.Clear();
        foreach (string app in new[] { "Facebook", "Twitter", "Instagram" })
        {
            // MainScene.Click runs no frame, so the state is checked mid-shot: capture and gem
            // panels hidden, watermark shown.
            Assert.True(MainScene.Click(app + "ShareButton"));
            Assert.False(s.gm.capturePanel.activeSelf);
            Assert.False(Play.Shown("GemPanel"));
            Assert.True(s.ui.watermark.activeSelf);
            // Two frames later the shot is done and the UI is back; each app repeats the whole
            // hide and restore cycle.
            Play.Frames(2);
            Assert.True(s.gm.capturePanel.activeSelf);
            Assert.True(Play.Shown("GemPanel"));
            Assert.False(s.ui.watermark.activeSelf);
        }
        // App names reach the share sheet in lower case, in click order.
        Assert.Equal(new[] { "facebook", "twitter", "instagram" }, ShareSheet.Requests.Select(r => r.App));
        // Only the first request's image is checked on disk.
        Assert.True(File.Exists(ShareSheet.Requests[0].ImagePath));

        // The next launch is no first run: the end screen offers the share panel.
        s = Play.Launch(folder);
        Play.FailRun(s);
        ShareSheet.Requests.Clear();
        // The plain share hides the whole end panel for the shot and sends a single request whose
        // App is null, unlike the per-app buttons.
        Assert.True(MainScene.Click("ShareButton"));
        Assert.False(s.gm.endPanel.activeSelf);
        Play.Frames(2);
        Assert.True(s.gm.endPanel.activeSelf);
        Assert.Null(Assert.Single(ShareSheet.Requests).App);
    }

    // ---- job 18: save and load ----

    [Fact]
    public void SaveIsWrittenAtQuitAndTheRelaunchKeepsIt()
    {
        // The store starts in the first scene of a process only; that is job 9's part.
        Play.Launch();
        // The folder is made after that first launch, so its hand-written save is in place before
        // its own scene reads it.
        string folder = Play.NewDataFolder();
        // Stored as ToBinary text, the form freeGiftTime holds; the relaunch must parse it back to
        // this exact DateTime.
        DateTime gift = new DateTime(2026, 12, 1, 8, 30, 0);
        WriteSave(folder, new GameManager.SaveData
        {
            bestScore = 7, gem = 40, bestCombo = 3, selectTrunkSkin = 4, selectBudSkin = 5, noAdPurchase = true,
            trunkCollect = Flags(21, 0, 1, 4), budCollect = Flags(16, 0, 1, 5), collCollect = Flags(15, 2),
            packageCollect = Flags(1), freeGiftTime = gift.ToBinary().ToString()
        });
        // This launch loads the hand-written save; the two edits below change only in-memory
        // state.
        MainScene s = Play.Launch(folder);
        s.gm.gem += 15;
        s.gm.collCollect[6] = true;
        // Quit writes the save, so the next launch sees 40 + 15 = 55 gems and collectible 6 added
        // to the saved 2.
        PlayerLoop.Quit();

        s = Play.Launch(folder);
        Assert.Equal(55, s.gm.gem);
        Assert.Equal(4, s.gm.selectTrunkSkin);
        Assert.Equal(5, s.gm.selectBudSkin);
        // The file's noAdPurchase appears as noAdPurchased on GameManager.
        Assert.True(s.gm.noAdPurchased);
        Assert.Equal(gift, s.gm.freeGiftTimeStamp);
        Assert.Equal(Flags(21, 0, 1, 4), s.gm.trunkCollect);
        Assert.Equal(Flags(16, 0, 1, 5), s.gm.budCollect);
        Assert.Equal(Flags(15, 2, 6), s.gm.collCollect);
        PlayerLoop.Quit();
        // Read after a second quit: best score and combo, which neither launch touched, are
        // written back as loaded.
        GameManager.SaveData saved = ReadSave(folder);
        Assert.Equal(7, saved.bestScore);
        Assert.Equal(3, saved.bestCombo);
    }

    [Fact]
    public void AnOlderShorterSaveIsPaddedAndMissingListsAreMade()
    {
        string folder = Play.NewDataFolder();
        // An older save: negative gems, a 4-entry trunk list, an empty bud list, a 3-entry
        // collectible list and no package list.
        WriteSave(folder, new GameManager.SaveData
        {
            gem = -5, selectTrunkSkin = 3, selectBudSkin = 2,
            trunkCollect = new List<bool> { true, true, false, true }, budCollect = new List<bool>(),
            collCollect = new List<bool> { true, false, true }
        });
        MainScene s = Play.Launch(folder);
        // Negative gems load as 0.
        Assert.Equal(0, s.gm.gem);
        // The trunk list is padded with false to 21, keeping flags 0, 1 and 3; selected trunk 3
        // stays because flag 3 is true.
        Assert.Equal(Flags(21, 0, 1, 3), s.gm.trunkCollect);
        Assert.Equal(3, s.gm.selectTrunkSkin);
        // The empty bud list is made anew with only 0 and 1 owned, so selected bud 2 falls back to
        // 1.
        Assert.Equal(Flags(16, 0, 1), s.gm.budCollect);
        Assert.Equal(1, s.gm.selectBudSkin);
        // The collectibles are padded to 15, keeping flags 0 and 2.
        Assert.Equal(Flags(15, 0, 2), s.gm.collCollect);
        // The missing package list becomes a single false.
        Assert.Equal(Flags(1), s.gm.packageCollect);

        // No lists at all, and a collection longer than the collectibles: made anew.
        WriteSave(folder, new GameManager.SaveData { selectTrunkSkin = 4, selectBudSkin = 2, collCollect = Flags(20, 1) });
        s = Play.Launch(folder);
        // Absent trunk lists default to flags 0 and 1, so selected trunk 4 drops to 1.
        Assert.Equal(Flags(21, 0, 1), s.gm.trunkCollect);
        Assert.Equal(1, s.gm.selectTrunkSkin);
        Assert.Equal(Flags(16, 0, 1), s.gm.budCollect);
        // The 20-entry list is longer than 15 and is replaced by all false, so flag 1 is lost
        // rather than the list being cut.
        Assert.Equal(Flags(15), s.gm.collCollect);
        Assert.Equal(Flags(1), s.gm.packageCollect);
    }

    // ---- job 19: reminder ----

    [Fact]
    public void PauseReplacesTheReminderWithOneForADayLaterWithTheDefaultText()
    {
        // Both schedule records are static and shared between tests, so each is emptied first.
        NotificationManager.Scheduled.Clear();
        var ios = SA.Common.Pattern.Singleton<ISN_LocalNotificationsController>.Instance.Scheduled;
        ios.Clear();
        Play.Launch();
        // The download runs in the background; here it fails (no network).
        DateTime until = DateTime.Now.AddSeconds(30);
        // Each pause then resume schedules the reminder again; the loop ends once the last
        // reminder has a message, meaning the failed download has fallen back, or after 30
        // seconds.
        do
        {
            Thread.Sleep(20);
            PlayerLoop.Pause();
            PlayerLoop.Resume();
            Play.Frames(1);
        }
        while (NotificationManager.Scheduled.Last().Message == null && DateTime.Now < until);
        // One more cycle after the fallback; the Single check shows each pause replaces the
        // earlier reminder instead of adding one.
        PlayerLoop.Pause();
        PlayerLoop.Resume();

        ScheduledNotification n = Assert.Single(NotificationManager.Scheduled);
        Assert.Equal("SpinTree", n.Title);
        Assert.Equal("Come and plant your tree!", n.Message);
        Assert.Equal(TimeSpan.FromHours(24), n.Delay);
        // On Android nothing goes to the iOS controller.
        Assert.Empty(ios);

        // On iPhone the next pause goes to the iOS controller; the badge set to 3 lets the test
        // see the cycle reset it to 0.
        Application.platform = RuntimePlatform.IPhonePlayer;
        IOSNativeUtility.SetApplicationBagesNumber(3);
        PlayerLoop.Pause();
        PlayerLoop.Resume();
        PlayerLoop.Pause();
        // After resume and another pause exactly one iOS reminder remains, again replaced, not
        // added.
        ISN_LocalNotification i = Assert.Single(ios);
        Assert.Equal("Come and plant your tree!", i.Message);
        // The fire date is taken from the clock at the pause, so it lands just under 24 hours
        // ahead.
        Assert.InRange((i.FireDate - DateTime.Now).TotalHours, 23.9, 24);
        Assert.Equal(0, IOSNativeUtility.ApplicationBadgesNumber);
    }

    // ---- job 20: rate popup ----

    [Fact]
    public void RatePopupShowsUntilRatedAndStoresTheAnswer()
    {
        // Shown is a static log of dialogs, cleared so the final count covers only this test.
        NativeDialogAnswer.Shown.Clear();
        MainScene s = Play.Launch();
        Play.Click("MenuButton");
        // LATER stores LATE, YES stores RATED and opens the store page; once RATED a third click
        // shows no dialog, so the log holds two.
        NativeDialogAnswer.Android = AndroidDialogResult.LATER;
        Play.Click("RatePopupButton");
        Assert.Equal("LATE", PlayerPrefs.GetString("rate"));
        NativeDialogAnswer.Android = AndroidDialogResult.YES;
        Play.Click("RatePopupButton");
        Assert.Equal("RATED", PlayerPrefs.GetString("rate"));
        Assert.Contains("http://play.google.com/store/apps/details?id=" + Application.bundleIdentifier, Application.openedUrls);
        Play.Click("RatePopupButton");
        Assert.Equal(2, NativeDialogAnswer.Shown.Count);
        // Puts the Android answer back to LATER for the tests that follow.
        NativeDialogAnswer.Android = AndroidDialogResult.LATER;
    }

    [Fact]
    public void RateStatusParseDeclineOnBothPlatformsAndThePlainPopup()
    {
        Play.Launch();
        Assert.Equal(RateStatus.LATE, NativePopup.RateStatus);
        PlayerPrefs.SetString("rate", "maybe");
        // An unknown stored string makes the getter throw ArgumentException instead of giving a
        // default.
        Assert.Throws<ArgumentException>(() => NativePopup.RateStatus);

        NativeDialogAnswer.Shown.Clear();
        PlayerPrefs.SetString("rate", "LATE");
        // FORTH declines: the status becomes NO and a later CreateRatePopup shows nothing, so the
        // log holds one.
        NativeDialogAnswer.Android = AndroidDialogResult.FORTH;
        NativePopup.CreateRatePopup();
        // A frame lets the answer come back before the status is read.
        Play.Frames(1);
        Assert.Equal(RateStatus.NO, NativePopup.RateStatus);
        NativePopup.CreateRatePopup();
        Assert.Single(NativeDialogAnswer.Shown);

        // On iPhone with no stored answer, an iOS NO also stores NO.
        Application.platform = RuntimePlatform.IPhonePlayer;
        PlayerPrefs.DeleteKey("rate");
        NativeDialogAnswer.IOS = IOSDialogResult.NO;
        NativePopup.CreateRatePopup();
        Play.Frames(1);
        Assert.Equal(RateStatus.NO, NativePopup.RateStatus);
        NativeDialogAnswer.Android = AndroidDialogResult.LATER;
        NativeDialogAnswer.IOS = IOSDialogResult.LATER;

        // On iPhone the plain popup logs as IOSMessage with its title and runs its callback once;
        // on the desktop platform it neither logs a dialog (the count stays 3) nor runs the
        // callback.
        int closed = 0;
        NativePopup.CreatePopup("Title", "Body", () => closed++);
        Play.Frames(1);
        Assert.Equal("IOSMessage: Title", NativeDialogAnswer.Shown.Last());
        Assert.Equal(1, closed);
        Application.platform = RuntimePlatform.OSXPlayer;
        NativePopup.CreatePopup("Other", "Body", () => closed++);
        Play.Frames(1);
        Assert.Equal(3, NativeDialogAnswer.Shown.Count);
        Assert.Equal(1, closed);
    }

    // ---- job 21: notices ----

    [Fact]
    public void CollectionButtonShowsItsHintWithSkinAndLevelTerms()
    {
        MainScene s = Play.Launch();
        Play.Click("SkinButton");
        Play.Click("CollectToggle");
        Play.Click("Collectible3");
        // Collectible 3's hint shows the trunk term, set to Spring, and hides the bud term.
        Assert.True(s.notice.HintPanel.activeSelf);
        Assert.Contains("Text: Hint !!", s.Texts());
        Assert.True(Play.Shown("HintPanel/Image/TrunkTerm"));
        Assert.False(Play.Shown("HintPanel/Image/BudTerm"));
        Assert.Equal("Spring", MainScene.FindActive("HintPanel/Image/TrunkTerm/Text").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void HintLevelBoundsAreOpenAndOneNoticeShowsAtATime()
    {
        MainScene s = Play.Launch();
        Play.Click("SkinButton");
        Play.Click("CollectToggle");
        // Clicks a collectible and returns its level text; an empty side means an open bound, e.g.
        // "50 ~ " is 50 upward and " ~ 50" up to 50.
        string Level(int i)
        {
            Play.Click("Collectible" + i);
            return MainScene.FindActive("HintPanel/Image/LevelTerm/Text").GetComponent<UnityEngine.UI.Text>().text;
        }
        Assert.Equal(" ~ ", Level(0));
        Assert.Equal("50 ~ ", Level(1));
        Assert.Equal(" ~ 50", Level(4));
        // Collectible 7 has no level bounds and a bud term instead of a trunk term; the three
        // checks are folded into one assert.
        Assert.False(Level(7) != " ~ " || !Play.Shown("HintPanel/Image/BudTerm") || Play.Shown("HintPanel/Image/TrunkTerm"));

        Play.Click("TreeToggle");
        // Trunk skin 5 for gems with too few gems replaces the hint with the gem-lack notice.
        Play.Click("TrunkSkin5/Button/InGamePrice");
        Assert.False(s.notice.HintPanel.activeSelf);
        Assert.Contains("Text: Need More Gems", s.Texts());

        // A declined purchase shows the error notice in place of the gem notice.
        Play.Click("SkinCloseButton");
        Play.Click("NoAdButton");
        Assert.True(s.notice.ErrorPanel.activeSelf);
        // The gem notice from before is hidden, so opening one notice closes the other.
        Assert.False(s.notice.GemPanel.activeSelf);
        Assert.Contains("Text: Error !", s.Texts());
    }

    // ---- job 22: sign-in ----

    [Fact]
    public void SignInButtonsShowTheBoardsAndTheCloudSignIn()
    {
        MainScene s = Play.Launch();
        // The boards show up only as printed lines here, so both clicks run inside the capture.
        string shown = Console(() =>
        {
            Play.Click("LeaderboardButton");
            Play.Click("AchievementButton");
        });
        Assert.Contains("[PlayGames] leaderboards (", shown);
        Assert.Contains("[PlayGames] achievements (", shown);

        // Hidden first so the cloud button is seen to show it again.
        s.gpgs.cloudGO.SetActive(false);
        Play.Click("MenuButton");
        Play.Click("CloudButton");
        Assert.True(s.gpgs.cloudGO.activeSelf);
    }

    // ---- job 23: links and panels ----

    [Fact]
    public void LinksOpenTheirAddressesAndButtonsOpenAndClosePanels()
    {
        MainScene s = Play.Launch();
        Play.Click("SkinButton");
        Assert.True(s.ui.skinPanel.activeSelf);
        Play.Click("SkinCloseButton");
        Assert.False(s.ui.skinPanel.activeSelf);
        Play.Click("MenuButton");
        Play.Click("CreditButton");
        Assert.True(s.ui.creditPanel.activeSelf);
        // A second click on the credit button closes its panel.
        Play.Click("CreditButton");
        Assert.False(s.ui.creditPanel.activeSelf);
        Play.Click("FacebookPageButton");
        Play.Click("StudioPageButton");
        // The menu button toggles too, closing the menu.
        Play.Click("MenuButton");
        Assert.False(s.ui.menuPanel.activeSelf);

        // The end screen's rate panel comes at round 3 of 5.
        for (int i = 0; i < 3; i++)
        {
            // Rounds 1 and 2 retry; in round 3 the end screen has the rate panel, whose button
            // opens the store page as the third address.
            Play.FailRun(s);
            Play.Click(i < 2 ? "RetryButton" : "RatePanel/RateButton");
        }
        // Exactly these three in click order, so nothing else in this launch opened an address.
        Assert.Equal(new[] { "https://www.facebook.com/examplegames", "https://www.facebook.com/examplestudio/",
            "http://play.google.com/store/apps/details?id=" + Application.bundleIdentifier }, Application.openedUrls);

        // Capture mode holds the runtime-text toggle, which hides and then shows the runtime text
        // panel.
        Play.Click("CaptureButton");
        Play.Click("RuntimeTextToggle");
        Assert.False(s.gm.runtimeTextPanel.activeSelf);
        Play.Click("RuntimeTextToggle");
        Assert.True(s.gm.runtimeTextPanel.activeSelf);
    }
}
