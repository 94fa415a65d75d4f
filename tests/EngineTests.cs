/*
 * Each test builds its objects in code, steps simulated frames with PlayerLoop.RunFrame or
 * TestScene.RunUntil, and checks state between frames; three of them end by asserting that
 * PlayerLoop.Exceptions is empty. xUnit makes a new instance per test, so the constructor resets
 * shared statics first. The persistence test reloads the game assembly, so only the prefs file
 * carries values across.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

/// <summary>The engine stand-in running the project's Timer, ScreenManager, PopUpManager, PlayerLocalData and StringHelper.</summary>
public class EngineTests
{
    /// <summary>
    /// These are static, so without clearing them, screens and pop-ups from an earlier test would
    /// leak into this one.
    /// </summary>
    public EngineTests()
    {
        PlayerLoop.Reset();
        ScreenManager.screens.Clear();
        ScreenManager.currentScreen = ScreenEnum.None;
        ScreenManager.screenState = ScreenState.HIDDEN;
        PopUpManager.dPopup.Clear();
        PopUpManager.CurrentOverlayedPopUps.Clear();
    }

    [Fact]
    public void TimerTicksThenEndsAndResumesFromARemainingTime()
    {
        // A second InstantiateTimer call must return the existing timer.
        Timer timer = Timer.InstantiateTimer(1f, 0.25f);
        Assert.Same(timer, Timer.InstantiateTimer(5f));
        var events = new List<(TimerEventType, float)>();
        timer.TimerEvent += (sender, e) => events.Add((e.eventType, e.totalTimeElapsed));
        timer.TimerTicking = true;
        timer.TimerRunning = true;
        // Twelve 0.125 s frames make 1.5 s; the expected events still end with ENDED at 1 s
        // elapsed, and the timer has stopped.
        for (int i = 0; i < 12; i++)
        {
            PlayerLoop.RunFrame(0.125f);
        }
        Assert.Equal(new[] { (TimerEventType.FIRED, 0f), (TimerEventType.TICK, 0.625f), (TimerEventType.TICK, 0.25f), (TimerEventType.ENDED, 1f) }, events);
        Assert.False(timer.TimerRunning);

        events.Clear();
        // With 0.25 s left, two 0.125 s frames use it up yet raise nothing; ENDED, still reporting
        // 1 in total, comes on the third frame, with no FIRED or TICK.
        timer.RemainingTime = 0.25f;
        timer.Reset();
        timer.TimerRunning = true;
        PlayerLoop.RunFrame(0.125f);
        PlayerLoop.RunFrame(0.125f);
        Assert.Empty(events);
        PlayerLoop.RunFrame(0.125f);
        Assert.Equal(new[] { (TimerEventType.ENDED, 1f) }, events);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void ScreenManagerSwitchesScreensAfterTheFades()
    {
        RecordingApi api = TestScene.Server();
        GameObject root = TestScene.Root("ScreenManager");
        ScreenManager manager = root.AddComponent<ScreenManager>();
        SplashScreen splash = TestScene.Child<SplashScreen>(root, "SplashScreen");
        TableScreen table = TestScene.Child<TableScreen>(root, "TableScreen", false);
        splash.gameObject.AddComponent<FadeInOutAnim>().fadeSpeed = 10f;
        table.gameObject.AddComponent<FadeInOutAnim>().fadeSpeed = 10f;
        manager.screenList = new[]
        {
            new ScreenData { screenEnum = ScreenEnum.SplashScreen, ascreen = splash },
            new ScreenData { screenEnum = ScreenEnum.TableScreen, ascreen = table }
        };
        root.SetActive(true);
        Assert.True(TestScene.RunUntil(() => ScreenManager.screenState == ScreenState.SHOWN));
        Assert.Equal(ScreenEnum.SplashScreen, ScreenManager.currentScreen);
        // Cancels the splash screen's pending ShowLoginScreen so it cannot switch screens during
        // the frames below.
        Assert.True(splash.IsInvoking("ShowLoginScreen"));
        splash.CancelInvoke();

        bool shown = false;
        // The switch waits for the splash fade: right after the call, the splash is still current
        // and active.
        ScreenManager.ShowScreen(ScreenEnum.TableScreen, new Room { id = "r1" }, () => shown = true);
        Assert.Equal(ScreenEnum.SplashScreen, ScreenManager.currentScreen);
        Assert.True(splash.gameObject.activeSelf);
        Assert.True(TestScene.RunUntil(() => ScreenManager.currentScreen == ScreenEnum.TableScreen));
        Assert.False(splash.gameObject.activeSelf);
        Assert.True(table.gameObject.activeSelf);
        Assert.Equal(new[] { "connector.entryHandler.getChannelsOfRoom" }, api.Routes);
        // The callback has not run when currentScreen changes; it runs later, when the state is
        // SHOWN.
        Assert.False(shown);
        Assert.True(TestScene.RunUntil(() => shown));
        Assert.Equal(ScreenState.SHOWN, ScreenManager.screenState);

        GameObject row = new GameObject("TableRow");
        row.transform.SetParent(table.tableParentGrid.transform, false);
        bool back = false;
        // With the last argument false, the switch completes inside the call, so the callback has
        // already run.
        ScreenManager.ShowScreen(ScreenEnum.SplashScreen, null, () => back = true, false);
        Assert.True(back);
        // The row is destroyed on leaving the table screen, but its C# reference remains, so the
        // test uses the Unity-style == that reports destroyed objects as null instead of
        // Assert.Null.
        Assert.True(row == null);
        Assert.False(table.gameObject.activeSelf);
        Assert.True(splash.gameObject.activeSelf);
        Assert.True(splash.IsInvoking("ShowLoginScreen"));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void PopUpsStackAndEscapeClosesTheTopOne()
    {
        TestScene.Audio();
        GameObject root = TestScene.Root("PopUpManager");
        PopUpManager manager = root.AddComponent<PopUpManager>();
        manager.loadingPopCircle.SetActive(false);
        manager.loadingPopText.SetActive(false);
        HelpDialog help = TestScene.Child<HelpDialog>(root, "HelpDialog", false);
        QuitMenuDialog quit = TestScene.Child<QuitMenuDialog>(root, "QuitMenuDialog", false);
        RateUsDialog rate = TestScene.Child<RateUsDialog>(root, "RateUsDialog", false);
        rate.gameObject.AddComponent<FadeInOutAnim>().fadeSpeed = 10f;
        manager.popUpList = new[]
        {
            new PopUpManager.PopUpData { popUpType = PopUpType.HelpDialog, popUpBase = help },
            new PopUpManager.PopUpData { popUpType = PopUpType.QuitMenuDialog, popUpBase = quit },
            new PopUpManager.PopUpData { popUpType = PopUpType.RateUsDialog, popUpBase = rate }
        };
        root.SetActive(true);
        // Set before the quit dialog opens; the asserts below expect opening it to stack the rate
        // dialog on top and reset the count to 0.
        PlayerLocalData.PlayerQuitCount = 3;

        PopUpManager.ShowOverlayedPopUp(PopUpType.HelpDialog);
        PopUpManager.ShowOverlayedPopUp(PopUpType.QuitMenuDialog);
        Assert.Equal(new[] { PopUpType.HelpDialog, PopUpType.QuitMenuDialog, PopUpType.RateUsDialog }, PopUpManager.CurrentOverlayedPopUps);
        Assert.True(help.gameObject.activeSelf && quit.gameObject.activeSelf && rate.gameObject.activeSelf);
        Assert.Equal(0, PlayerLocalData.PlayerQuitCount);

        // The rate dialog stays listed while it fades out and leaves the list once it is inactive.
        PlayerLoop.PressKey(KeyCode.Escape);
        PlayerLoop.RunFrame(TestScene.Frame);
        Assert.Contains(PopUpType.RateUsDialog, PopUpManager.CurrentOverlayedPopUps);
        Assert.True(TestScene.RunUntil(() => !rate.gameObject.activeSelf));
        Assert.Equal(new[] { PopUpType.HelpDialog, PopUpType.QuitMenuDialog }, PopUpManager.CurrentOverlayedPopUps);

        PlayerLoop.PressKey(KeyCode.Escape);
        PlayerLoop.RunFrame(TestScene.Frame);
        Assert.True(quit.gameObject.activeSelf);
        // Escape left the quit dialog open. The dialog is given only the clicked object, hence a
        // new GameObject named NoBtn, and one more Escape frame afterwards closes everything.
        quit.OnButtonClick(new GameObject("NoBtn"));
        PlayerLoop.PressKey(KeyCode.Escape);
        PlayerLoop.RunFrame(TestScene.Frame);
        Assert.Empty(PopUpManager.CurrentOverlayedPopUps);
        Assert.False(help.gameObject.activeSelf || quit.gameObject.activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void PlayerLocalDataReadsBackWhatItStoredAfterARestart()
    {
        string folder = Path.Combine(Path.GetTempPath(), "teenpatti-prefs-" + Guid.NewGuid().ToString("N"));
        try
        {
            // Set before the writes, since PlayerPrefs writes no file while Folder is null.
            PlayerPrefs.Folder = folder;
            PlayerLocalData.PlayerToken = "tok-9";
            PlayerLocalData.AvtarId = 6;
            PlayerLocalData.Soundtoggle = false;
            PlayerLocalData.IsAlreadyLogIn = true;
            PlayerLocalData.PlayerQuitCount = 2;

            // A collectible load context loads a second copy of the game assembly with fresh
            // statics, as after a restart; the PlayerPrefs type lives in that assembly, so that
            // copy's Folder is set through reflection.
            var restart = new AssemblyLoadContext("restart", true);
            Assembly game = restart.LoadFromAssemblyPath(typeof(PlayerLocalData).Assembly.Location);
            game.GetType("UnityEngine.PlayerPrefs").GetProperty("Folder").SetValue(null, folder);
            Func<string, object> read = name => game.GetType("PlayerLocalData").GetProperty(name).GetValue(null);
            Assert.Equal("tok-9", read("PlayerToken"));
            Assert.Equal(6, read("AvtarId"));
            Assert.Equal(false, read("Soundtoggle"));
            Assert.Equal(true, read("IsAlreadyLogIn"));
            Assert.Equal(2, read("PlayerQuitCount"));
            // Never stored, so true is PlayerLocalData's default.
            Assert.Equal(true, read("Vibratetoggle"));
            restart.Unload();
        }
        finally
        {
            PlayerLoop.Reset();
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void KmbStringsCutTheSameOnADeviceWithCommaDecimals()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // de-DE writes decimals with a comma, yet the expected strings use a dot.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // 1,234,567 is 1.234567 million, shown as 1.23M; 1,500 is 1.5 thousand, shown without
            // a trailing zero.
            Assert.Equal("1.23M", StringHelper.GetKMBString(1234567));
            Assert.Equal("1.5K", StringHelper.GetKMBString(1500));
        }
        finally
        {
            // CurrentCulture belongs to the thread, so it is put back for later code on that
            // thread.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
