/*
 * Tests that drive the game's panels as a player would, through the Scene host and Host helpers.
 * Each test starts from fresh saved preferences. It then clicks named buttons or sends command
 * lines, and advances engine time with Engine.Run so that panel slides and fades can finish. It
 * checks the panel list that Show prints, saved settings, coin totals and component state. The
 * tests share the PLAYERPREFS variable and static Engine state, so they rely on Host's assembly
 * attribute that runs them one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;
using E = UnityEngine.Engine;

public class PanelTests
{
    /// <summary>
    /// Show's first line is the list of open panels, compared as whole strings such as "panels:
    /// InGamePanelUI".
    /// </summary>
    static string Panels(Scene s) => s.Show().Split('\n')[0];
    static string Saved(string key) => StStorageLocal.get(key);
    static AudioSource Source(string name) => GameObject.FindObjectOfType<SoundManager>().transform.Find(name).GetComponent<AudioSource>();
    /// <summary>
    /// The bool that Execute returns is dropped here; tests that need it call Execute directly, and
    /// they expect false after a quit.
    /// </summary>
    static void Do(Scene s, string line) => s.Execute(line, TextWriter.Null);

    // Tutorial done, last visit some days ago, then Play.
    static Scene DaysLater(int days, int dailyCount, int coins)
    {
        Host.FreshPrefs();
        DataPrefab.SaveTutorial(false);
        DataPrefab.SaveTotalCoin(coins);
        DataPrefab.SaveDailyCount(dailyCount);
        // Moving the last visit back by whole days puts the daily bonus in reach. For example,
        // DaysLater(1, 2, 100) opens the panel at day 4, and paying it takes the coins from 100 to
        // 800.
        DataPrefab.setDateTime(DateTime.Now.AddDays(-days));
        var s = new Scene();
        s.Click("Play");
        // 1.5 seconds, as in Host.Run, lets the change from home to the game finish before
        // anything is checked.
        E.Run(1.5f);
        return s;
    }

    [Fact]
    public void PausePanelPausesSwitchesSoundsAndLeadsOn()
    {
        var s = Host.Run();
        var pause = s.ui.pausePanelUI;
        s.Click("Pause"); E.Run(1);
        Assert.True(Open(s, "PausePanelUI") && s.game.isPaused);
        // Fresh preferences have both settings on, so one click each stores "False".
        s.Click("PauseMusic"); s.Click("PauseSound");
        Assert.Equal(("False", "False"), (Saved("Music"), Saved("Sound")));
        Assert.False(Source("bg").isPlaying);
        var sprites = Scene.Get<Sprite[]>(pause, "spriteSoundButton");
        // With both off, the two button images must show entries 1 and 3 of the panel's
        // spriteSoundButton array.
        Assert.Equal(new[] { sprites[1], sprites[3] }, Scene.Get<Image[]>(pause, "img").Select(i => i.sprite));
        // Both ways out, Resume and a tap on the backdrop, must close the panel and unpause. On
        // the first pass the panel is still open from the click above.
        foreach (var close in new Action[] { () => s.Click("Resume"), () => s.Backdrop("PausePanelUI") })
        {
            if (!Open(s, "PausePanelUI")) { s.Click("Pause"); E.Run(1); }
            close(); E.Run(1);
            Assert.False(Open(s, "PausePanelUI") || s.game.isPaused);
        }
        // Restart must clear a coloured cell back to -1, the value for an empty cell.
        s.game.setColorIndex(0, 2);
        s.Click("Pause"); E.Run(1); s.Click("Restart"); E.Run(1);
        Assert.Equal(-1, s.cells[0].colorIndex);
        s.Click("Pause"); E.Run(1); s.Click("PauseShop"); E.Run(1);
        // Opening the shop from pause replaces the pause panel instead of stacking on it.
        Assert.Equal("panels: InGamePanelUI ShopPanelUI", Panels(s));
        s.Click("ShopClose"); s.Click("Pause"); E.Run(1); s.Click("MainMenu"); E.Run(0.8f);
        // The home panel is not open 0.8 s after MainMenu but is open by 1.1 s, so the switch
        // lands between these times.
        Assert.False(Open(s, "HomePanelUI"));
        E.Run(0.3f);
        Assert.True(Open(s, "HomePanelUI"));
    }

    [Fact]
    public void HomeMenuSlidesAndItsButtonsWork()
    {
        var s = Host.AfterTutorial();
        var group = s.ui.homePanelUI.transform.GetChild(0).Find("SetGroup");
        s.Click("Settings"); E.Run(0.5f);
        // Within 0.5 s the Settings click must slide the group to y = 120 (within 3 decimal
        // places).
        Assert.Equal(120, group.localPosition.y, 3);
        // All six buttons run inside one log capture. Rate and More must log an OpenURL line, and
        // Rank must log Authenticate but never ShowLeaderboardUI.
        var log = Log(() => { foreach (var b in new[] { "HomeMusic", "HomeSound", "Rate", "More", "Rank", "Language" }) s.Click(b); });
        Assert.Equal(("False", "False", "False"), (Saved("Music"), Saved("Sound"), PlayerPrefs.GetString("eng")));
        Assert.False(Source("bg").isPlaying);
        foreach (var l in new[] { "OpenURL market://details?id=", "OpenURL market://search?q=pub:", "Authenticate" }) Assert.Contains(l, log);
        Assert.DoesNotContain("ShowLeaderboardUI", log);
        s.Click("HomeMusic");
        Assert.True(Source("bg").isPlaying && Saved("Music") == "True");
        s.Click("Settings"); E.Run(0.5f);
        Assert.False(group.gameObject.activeSelf);
        // Execute returns false after Quit, which the tests read as the program asking to stop.
        Assert.False(s.Execute("click Quit", TextWriter.Null));
    }

    [Fact]
    public void LanguageButtonSwitchesTheTextsAndTheNextStartTogglesFromTheSavedChoice()
    {
        var s = Host.AfterTutorial();
        s.Click("Settings"); E.Run(0.5f); s.Click("Language");
        s.Click("Play"); E.Run(1.5f); s.Click("Help"); E.Run(1);
        Assert.Contains("help page: Kéo các mảnh lên bàn", s.Show());
        // The choice is written to the PLAYERPREFS file before the engine reset, so the new Scene
        // starts from it.
        PlayerPrefs.Save();
        E.Reset(typeof(GameController).Assembly);
        var t = new Scene();
        t.Click("Settings"); E.Run(0.5f); t.Click("Language");
        // The saved "False" from the first run makes the next Language click store "True".
        Assert.Equal("True", PlayerPrefs.GetString("eng"));
        t.Click("Play"); E.Run(1.5f); t.Click("Help"); E.Run(1);
        Assert.Contains("help page: Drag pieces onto the board", t.Show());
    }

    /// <summary>
    /// Reads the service's static API from its own Awake, so the read can come before the service's
    /// Awake has run.
    /// </summary>
    class ReadsTheServiceInAwake : MonoBehaviour { void Awake() => GoogleplaygamesService.API.ToString(); }

    [Fact]
    public void PlayGamesServiceReadBeforeItsAwakeStaysAndSignsIn()
    {
        Host.FreshPrefs();
        E.BeginLoad();
        // Both objects are made between BeginLoad and EndLoad, and the reader is added first.
        new GameObject("reader").AddComponent<ReadsTheServiceInAwake>();
        var service = new GameObject("service").AddComponent<GoogleplaygamesService>();
        var log = Log(() => { E.EndLoad(); E.Frame(); });
        // The service must still exist and be the API instance after that early read.
        Assert.True(service && GoogleplaygamesService.API == service);
        Assert.Contains("Authenticate", log);
    }

    [Fact]
    public void ShopGrantsNothingUnpaidAndThePackWhenPaid()
    {
        var s = Host.Run(500);
        var label = Scene.Get<Text>(s.ui.shopPanelUI, "totalMoney");
        s.Click("Shop"); E.Run(1);
        Assert.Contains("shop coins 500\n", s.Show());
        foreach (var b in new[] { "Pack1", "RemoveAds", "Restore" }) s.Click(b);
        E.Run(1);
        Assert.Equal((500, "500", 0), (DataPrefab.TotalCoin, label.text, PlayerPrefs.GetInt("removeads")));
        // Only a purchase that follows this call is approved, so it is called again before
        // RemoveAds.
        OnePF.OpenIAB.approveNextPurchaseForTest();
        s.Click("Pack1");
        E.Run(0.5f);
        Assert.Equal((10000, "10000", 10000), (DataPrefab.TotalCoin, label.text, Host.Label(s, "txtTotalCoin")));
        // Buying Pack1 leaves isBanner at 1, and RemoveAds then sets it to 0 along with the
        // removeads key.
        Assert.Equal(1, DataPrefab.isBanner);
        OnePF.OpenIAB.approveNextPurchaseForTest();
        s.Click("RemoveAds");
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("removeads"), DataPrefab.isBanner));
        s.Click("ShopClose"); E.Run(1);
        Assert.False(Open(s, "ShopPanelUI"));
        Fill(s, 0, 2);
        // One hammer use on cell 0 takes the coins from 10000 to 9800, so it costs 200.
        s.Click("Hammer"); Do(s, "hammer 0"); s.Click("Hammer");
        s.Click("Shop"); E.Run(1);
        Assert.Equal("9800", label.text);
        s.Backdrop("ShopPanelUI"); E.Run(1);
        Assert.False(Open(s, "ShopPanelUI"));
    }

    [Fact]
    public void DailyBonusOneDayLaterAdvancesTheStreakAndPaysOnce()
    {
        var s = DaysLater(1, 2, 100);
        // The bonus panel pauses the game until it is closed.
        Assert.True(Open(s, "DailyBonusPanelUI") && s.game.isPaused);
        Assert.Contains("daily: 1[got] 2[got] 3[got] 4[today] 5 6 7", s.Show());
        s.Click("DailyOk"); E.Run(1);
        Assert.Equal((800, false, false), (DataPrefab.TotalCoin, Open(s, "DailyBonusPanelUI"), s.game.isPaused));
        // A restart on the same day must not offer the bonus again.
        s.Click("Pause"); E.Run(1); s.Click("Restart"); E.Run(1.5f);
        Assert.False(Open(s, "DailyBonusPanelUI"));
    }

    [Fact]
    public void DailyBonusStartsOverAfterAGapOrTheSeventhDay()
    {
        // The pair (2, 3) is a two-day gap. The pair (1, 6) is a count that, going by the test
        // above (count 2 showed days 1 to 3 got), covers all seven days. Both must restart at day
        // 1 and pay 400.
        foreach (var (days, count) in new[] { (2, 3), (1, 6) })
        {
            var s = DaysLater(days, count, 0);
            Assert.Contains("daily: 1[today] ", s.Show());
            s.Backdrop("DailyBonusPanelUI"); E.Run(1);
            Assert.Equal((400, false), (DataPrefab.TotalCoin, Open(s, "DailyBonusPanelUI")));
        }
    }

    [Fact]
    public void DisplayPanelSwitchesThemeAndIconsAndBlocksTheTray()
    {
        var s = Host.Run();
        Fill(s, 0, 2);
        var rot = s.slots[1].GetComponent<TrianleRotation>();
        s.Click("Display"); E.Run(0.5f);
        Assert.True(Open(s, "DisplayPanel"));
        // While the Display panel is open, a tap on a tray piece must not turn it.
        Do(s, "tap 1");
        Assert.Equal(0, rot.Rotation1);
        s.Click("Theme"); s.Click("Icon");
        Assert.Equal(("1", "False"), (Saved("StypeGame"), Saved("ShowIcon")));
        // The Theme click must set the camera background to RGB 238, 245, 207.
        Assert.Equal(new Color(238 / 255f, 245 / 255f, 207 / 255f, 1), Camera.main.backgroundColor);
        Assert.False(s.gridBg.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
        // With icons off, the first child of every piece part is hidden, and so is the first board
        // cell's icon.
        Assert.All(s.slots[1].GetComponentsInChildren<Trianle>(), t => Assert.False(t.transform.GetChild(0).gameObject.activeSelf));
        s.Click("Display"); E.Run(0.5f);
        Assert.False(Open(s, "DisplayPanel"));
        Do(s, "tap 1");
        Assert.NotEqual(0, rot.Rotation1);
    }

    [Fact]
    public void HelpPanelTurnsPagesByButtonsAndSwipes()
    {
        var s = Host.Run();
        s.Click("Help"); E.Run(1);
        Assert.Contains("help page: Drag pieces onto the board", s.Show());
        s.Click("HelpNext"); E.Run(1);
        // Next slides the page strip 720 units to the left, and Prev brings it back to 0.
        Assert.Equal(-720, s.help.panel.anchoredPosition.x, 1);
        s.Click("HelpPrev"); E.Run(1);
        Assert.Equal(0, s.help.panel.anchoredPosition.x, 1);
        // Each swipe is press, move and release. A 100-unit drag to the left turns to the next
        // page, a 60-unit one must leave the title as it was, and a 100-unit drag to the right
        // goes back.
        foreach (var (dx, title) in new[] { (-100, "Tap a piece to rotate it"), (-60, "Tap a piece to rotate it"), (100, "Drag pieces onto the board") })
        {
            Do(s, "press 0 0"); Do(s, $"move {dx} 0"); Do(s, "release"); E.Run(1);
            Assert.Contains("help page: " + title, s.Show());
        }
        s.Click("HelpClose"); E.Run(1);
        Assert.False(Open(s, "TutorialPanelUI"));
        s.Click("Help"); E.Run(1); s.Backdrop("TutorialPanelUI"); E.Run(1);
        Assert.False(Open(s, "TutorialPanelUI"));
    }

    [Fact]
    public void EscapeInARunClosesTheOpenPanelOrPauses()
    {
        var s = Host.Run(1000);
        Do(s, "key escape"); E.Run(1);
        Assert.True(Open(s, "PausePanelUI") && s.game.isPaused);
        // Each panel opened in a run must be closed by Escape, leaving only InGamePanelUI. The
        // pause panel for the first pass is the one opened above.
        foreach (var open in new[] { "Pause", "Help", "Shop", "Del" })
        {
            if (open != "Pause") { s.Click(open); E.Run(1); }
            Assert.NotEqual("panels: InGamePanelUI", Panels(s));
            Do(s, "key escape"); E.Run(1);
            Assert.Equal("panels: InGamePanelUI", Panels(s));
        }
    }

    [Fact]
    public void EscapeOnHomeClosesTheShopThenQuitsAndDoesNothingInTheTutorial()
    {
        Host.FreshPrefs();
        var t = new Scene();
        // With fresh preferences the tutorial is not done, so Play leads into it, where Escape
        // must change no panel and request no quit.
        t.Click("Play"); E.Run(1);
        var before = Panels(t);
        Do(t, "key escape");
        Assert.Equal((before, false), (Panels(t), E.quitRequested));
        var s = Host.AfterTutorial();
        s.Click("HomeShop"); E.Run(1);
        Do(s, "key escape"); E.Run(1);
        Assert.False(Open(s, "ShopPanelUI"));
        // With nothing open on home, Escape ends the program.
        Assert.False(s.Execute("key escape", TextWriter.Null));
    }

    [Fact]
    public void SoundsPlayOnlyWhileTheirSettingIsOn()
    {
        Host.FreshPrefs();
        DataPrefab.SaveTutorial(false);
        DataPrefab.SaveMusic(false);
        var s = new Scene();
        // Music saved as off must keep the music from starting.
        Assert.Contains("music stopped", s.Show());
        s.Click("HomeShop");
        Assert.Equal(1, Source("click").playCount);
        s.Click("ShopClose"); E.Run(1);
        s.Click("Settings"); s.Click("HomeSound");
        // The click count is taken after Sound is turned off, so it must not grow.
        var clicks = Source("click").playCount;
        s.Click("HomeShop");
        Assert.Equal(clicks, Source("click").playCount);
    }

    [Fact]
    public void LanguagePopupListsKnownLanguagesAndSetsTheChosenOne()
    {
        var s = Host.AfterTutorial();
        // Only these two languages are offered, in this order.
        Assert.Equal(new[] { "English", "Vietnamese" }, s.languages.items);
        s.Click("Vietnamese");
        Assert.Equal("Vietnamese", Localization.resourceLanguage);
        Assert.Contains("language Vietnamese", s.Show());
    }
}
