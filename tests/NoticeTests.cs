/*
 * Checks how the client reacts to server pushes, the update check, a second login, pauses and
 * resumes, and push notifications by clicking through the real screens and polling for the result.
 * The static helpers build on one another: InRooms goes from the lobby to the room screen, AtTable
 * enters the table from there and may sit, and Leave, Close, Push and Content wrap leaving,
 * closing a dialog, sending a server push and reading a dialog's text. Pauses are sent through
 * PlayerLoop, and the resume tests wait for TeenPattiFactory.disconnectedPlayer to clear as the
 * sign the reconnect is done. Server log lines are watched by swapping GameSession.Server.Log and
 * restoring it in a finally block.
 */
using System;
using System.Collections.Generic;
using pomeloUnityClient;
using SimpleJson;
using UnityEngine;
using Xunit;

/// <summary>Issue 13: the server's notices, the update check, multiple login, reconnects and push notifications, as the host runs them.</summary>
public class NoticeTests
{
    /// <summary>
    /// The URL that the update dialog's OK button is expected to open.
    /// </summary>
    const string Store = "https://play.google.com/store/apps/details?id=com.teenpatti.diamond";

    /// <summary>
    /// Returns only once the room screen shows Play_Button, so callers can click it right away.
    /// </summary>
    static GameSession InRooms()
    {
        GameSession game = GameSession.InLobby();
        // The lobby opens the daily bonus dialog; waiting for it before HideAllPopUps stops it
        // from appearing after the hide.
        game.Until(() => GameSession.IsOpen(PopUpType.DailyBonusDialog));
        PopUpManager.HideAllPopUps();
        game.Click("PlayNow_Button");
        game.Until(() => ScreenManager.currentScreen == ScreenEnum.RoomScreen && GameSession.Find("Play_Button") != null);
        return game;
    }

    /// <summary>At the Bronze table, seated or watching.</summary>
    static GameSession AtTable(bool sit)
    {
        GameSession game = InRooms();
        game.Click("Play_Button");
        // The game info dialog opens on arrival and is hidden so that later clicks reach the
        // table.
        game.Until(() => ScreenManager.currentScreen == ScreenEnum.GamePlayScreen && GameSession.IsOpen(PopUpType.GameInfoDialog));
        PopUpManager.HideAllPopUps();
        if (sit)
        {
            game.Click("SitHere_Container");
            // Sitting counts as done once mySittedPlayer is set; the reconnect tests read its seat
            // index.
            game.Until(() => TeenPattiFactory.game.mySittedPlayer != null);
        }
        return game;
    }

    static void Leave(GameSession game)
    {
        TeenPattiFactory.game.LeaveRequest();
        // Leaving is complete when GameDataMap is empty; the reconnect tests wait for it to refill
        // as their sign of being back at a table.
        game.Until(() => TeenPattiFactory.GameDataMap.Count == 0);
    }

    static void Close(GameSession game, string button)
    {
        // The popup type is the first path segment of the button, so "TopUpMsgDialogue/OkBtn"
        // gives PopUpType.TopUpMsgDialogue; Enum.Parse throws if no such member exists.
        PopUpType popUp = (PopUpType)Enum.Parse(typeof(PopUpType), button.Split('/')[0]);
        game.Click(button);
        game.Until(() => !GameSession.IsOpen(popUp));
    }

    static void Push(string command)
    {
        // The server command is "push" followed by the event name and its JSON body.
        GameSession.Server.Command("push " + command);
    }

    static string Content(PopUpType popUp)
    {
        // Reads the ContentLabel under the popup's Container, with the path built from the popup's
        // enum name.
        return GameSession.Text(popUp + "/Container/ContentLabel");
    }

    [Fact]
    public void InTheRoomsChipNoticesUpdateTheChipsAndMaintenanceQuitsOnOk()
    {
        using (GameSession game = InRooms())
        {
            Push("playerCoins {\"accountBal\":61000}");
            // The room screen shows the balance as a plain integer string.
            game.Until(() => GameSession.Text("RoomScreen/totalChips") == "61000");
            Push("topUp {\"amount\":70000,\"topUp\":9000,\"info\":\"9000 chips credited\"}");
            game.Until(() => GameSession.IsOpen(PopUpType.TopUpMsgDialogue));
            Assert.Equal("9000 chips credited", Content(PopUpType.TopUpMsgDialogue));
            // The label takes the pushed amount, 70000, not the 9000 top-up.
            Assert.Equal("70000", GameSession.Text("RoomScreen/totalChips"));
            Close(game, "TopUpMsgDialogue/OkBtn");
            Push("redeemRejected {\"message\":\"Redeem rejected\",\"amount\":71000}");
            game.Until(() => GameSession.IsOpen(PopUpType.TopUpMsgDialogue));
            // The heading is fixed text, the body carries the pushed message, and the chip label
            // again takes the pushed amount.
            Assert.Equal("REDEEM REJECTED", GameSession.Text("TopUpMsgDialogue/headingLbl"));
            Assert.Equal("Redeem rejected", Content(PopUpType.TopUpMsgDialogue));
            Assert.Equal("71000", GameSession.Text("RoomScreen/totalChips"));
            Close(game, "TopUpMsgDialogue/OkBtn");
            Push("maintenance {\"info\":\"Maintenance in 5 minutes\"}");
            // Maintenance reuses the MultipleLogin dialog, with its own title in MessageText.
            game.Until(() => GameSession.IsOpen(PopUpType.MultipleLogin));
            Assert.Equal("MAINTENANCE", GameSession.Text("MultipleLogin/MessageText"));
            Assert.Equal("Maintenance in 5 minutes", Content(PopUpType.MultipleLogin));
            game.Click("MultipleLogin/OkBtn");
            // The OK click requests the quit at once, so no wait comes before the assert.
            Assert.True(PlayerLoop.QuitRequested);
        }
    }

    [Fact]
    public void AfterPauseAndResumeInTheRoomsRedeemRejectedStillOpensTheDialog()
    {
        using (GameSession game = InRooms())
        {
            // The test waits for disconnectedPlayer to clear after the resume, so the push below
            // reaches the client after it has reconnected.
            PlayerLoop.SendApplicationPause(true);
            PlayerLoop.SendApplicationPause(false);
            game.Until(() => TeenPattiFactory.disconnectedPlayer == null);
            Push("redeemRejected {\"message\":\"Redeem rejected\",\"amount\":71000}");
            game.Until(() => GameSession.IsOpen(PopUpType.TopUpMsgDialogue));
            Assert.Equal("Redeem rejected", Content(PopUpType.TopUpMsgDialogue));
            Assert.Equal("71000", GameSession.Text("RoomScreen/totalChips"));
        }
    }

    [Fact]
    public void AtTheTableBonusResetsOpenTheBonusDialogAndAKickReturnsToTheLobby()
    {
        using (GameSession game = AtTable(false))
        {
            // Each bonus reset sets the chips to the pushed coins and opens the bonus dialog with
            // text naming the kind of bonus.
            Push("hourlyBonusReset {\"coins\":60000}");
            game.Until(() => GameSession.IsOpen(PopUpType.DailyBonusDialog));
            Assert.Equal("Collect Your HourlyBonus Chips !", GameSession.Text("DailyBonusDialog/content"));
            Assert.Equal(60000m, ProfileData.playerChips);
            // Hidden so that the next wait sees the dialog open again rather than the one already
            // open.
            PopUpManager.HideAllPopUps();
            Push("dailyBonusReset {\"coins\":61000}");
            game.Until(() => GameSession.IsOpen(PopUpType.DailyBonusDialog));
            Assert.Equal("Collect Your DailyBonus Chips !", GameSession.Text("DailyBonusDialog/content"));
            Assert.Equal(61000m, ProfileData.playerChips);
            Push("casinoClosed {}");
            game.Until(() => GameSession.IsOpen(PopUpType.MultipleLogin));
            Assert.Equal("Casino has been closed!", Content(PopUpType.MultipleLogin));
            // The kick closes the casino dialog, returns to the login screen and clears
            // API.POMELO_CLIENT.
            Push("kickPlayer {}");
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.LoginScreen && !GameSession.IsOpen(PopUpType.MultipleLogin));
            Assert.Null(API.POMELO_CLIENT);
        }
    }

    [Fact]
    public void ANewerVersionShowsUpdateAvailableAndOkOpensTheStore()
    {
        using (GameSession game = new GameSession(false))
        {
            // Unlike InLobby, this session is started by Scene.Build only after LatestVersion is
            // raised, so the first version check already sees 99.
            GameSession.Server.LatestVersion = 99;
            Scene.Build(GameSession.Address);
            game.Until(() => GameSession.IsOpen(PopUpType.MultipleLogin));
            Assert.Equal("UPDATE AVAILABLE", GameSession.Text("MultipleLogin/MessageText"));
            game.Click("MultipleLogin/OkBtn");
            Assert.Equal(Store, Application.LastOpenedUrl);
            // Opening the store leaves the client on the splash screen.
            Assert.Equal(ScreenEnum.SplashScreen, ScreenManager.currentScreen);
        }
    }

    [Fact]
    public void ASecondLoginIsRefusedOnCancelAndLetInOnOkWhileTheFirstReturnsToLogin()
    {
        using (GameSession game = GameSession.InLobby())
        {
            PopUpManager.HideAllPopUps();
            bool connected = false;
            // A second Pomelo client on the same connector enters with the same player token,
            // acting as another device.
            PomeloClient other = new PomeloClient(GameSession.Address + ":" + GameSession.Server.ConnectorPort, () => connected = true);
            game.Until(() => connected);
            JsonObject enter = new JsonObject { { "playerId", PlayerLocalData.PlayerToken } };
            string reply = null;
            // Kept as a delegate so the same entry request can be sent three times, with reply
            // reset between sends.
            Action login = () => other.request("connector.entryHandler.enter", enter, r => reply = r["info"].ToString());
            login();
            game.Until(() => reply != null && GameSession.IsOpen(PopUpType.MultipleLogin));
            Assert.Equal("You are already logged in into other device!", reply);
            Assert.Equal("Someone tried to login into your account. Do you allow?", Content(PopUpType.MultipleLogin));
            // Cancel refuses the second login; after a short wait this client's connection is
            // still there.
            Close(game, "MultipleLogin/CancelBtn");
            game.Wait(0.3);
            Assert.NotNull(API.POMELO_CLIENT);

            reply = null;
            login();
            game.Until(() => reply != null && GameSession.IsOpen(PopUpType.MultipleLogin));
            // OK lets the other device in: this client drops its Pomelo client and returns to
            // login, and the same entry request is then welcomed.
            game.Click("MultipleLogin/OKBtn");
            game.Until(() => API.POMELO_CLIENT == null);
            Assert.Equal(ScreenEnum.LoginScreen, ScreenManager.currentScreen);
            reply = null;
            login();
            game.Until(() => reply != null);
            Assert.StartsWith("Welcome", reply);
            // Closes the extra client so that its connection does not outlive the test.
            other.disconnect();
        }
    }

    [Fact]
    public void OfflineAtTheTableShowsNoInternetAndOkReconnectsToTheSameSeat()
    {
        using (GameSession game = AtTable(true))
        {
            // Channel and seat are captured before going offline so they can be compared after the
            // reconnect.
            string channel = TeenPattiFactory.game.joinTable.channelid;
            int seat = TeenPattiFactory.game.mySittedPlayer.playerSeatIdx;
            // With the network marked unreachable, the SeeButton click ends in the No Internet
            // dialog and records the table's channel in disconnectedPlayer.
            Application.internetReachability = NetworkReachability.NotReachable;
            game.Click("SeeButton");
            game.Until(() => GameSession.IsOpen(PopUpType.SomethingWentWrongDialog));
            Assert.Equal("No Internet", GameSession.Text("SomethingWentWrongDialog/somethingWentWrongLbl"));
            Assert.Equal(channel, TeenPattiFactory.disconnectedPlayer.channelId);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            game.Click("SomethingWentWrongDialog/OKBtn");
            // OK reconnects, which is done once disconnectedPlayer clears and GameDataMap holds
            // the rejoined table.
            game.Until(() => TeenPattiFactory.disconnectedPlayer == null && TeenPattiFactory.GameDataMap.Count > 0);
            Assert.Equal(ScreenEnum.GamePlayScreen, ScreenManager.currentScreen);
            Assert.Equal(channel, TeenPattiFactory.game.joinTable.channelid);
            Assert.Equal(seat, TeenPattiFactory.game.mySittedPlayer.playerSeatIdx);
            Leave(game);
        }
    }

    [Fact]
    public void AnUnansweredWaitAtTheTableTimesOutIntoNoInternetAndCancelQuits()
    {
        using (GameSession game = AtTable(false))
        {
            // Shows the game screen's loading overlay with no request behind it; when it times out
            // the overlay is hidden, the error dialog opens and a disconnect is recorded.
            GameObject loading = ScreenManager.screens[ScreenEnum.GamePlayScreen].ascreen.GetComponent<GamePlayScreen>().loadingGO;
            loading.SetActive(true);
            game.Until(() => GameSession.IsOpen(PopUpType.SomethingWentWrongDialog));
            Assert.False(loading.activeSelf);
            Assert.NotNull(TeenPattiFactory.disconnectedPlayer);
            game.Click("SomethingWentWrongDialog/CancelBtn");
            // Cancel on that dialog requests a quit.
            Assert.True(PlayerLoop.QuitRequested);
        }
    }

    [Fact]
    public void PauseAndResumeAtTheTableReconnectToTheSameTable()
    {
        using (GameSession game = AtTable(true))
        {
            string channel = TeenPattiFactory.game.joinTable.channelid;
            int seat = TeenPattiFactory.game.mySittedPlayer.playerSeatIdx;
            PlayerLoop.SendApplicationPause(true);
            PlayerLoop.SendApplicationPause(false);
            // The resume marks the player as disconnected at once, before the reconnect runs.
            Assert.NotNull(TeenPattiFactory.disconnectedPlayer);
            game.Until(() => TeenPattiFactory.disconnectedPlayer == null && TeenPattiFactory.GameDataMap.Count > 0);
            Assert.Equal(ScreenEnum.GamePlayScreen, ScreenManager.currentScreen);
            Assert.Equal(seat, TeenPattiFactory.game.mySittedPlayer.playerSeatIdx);
            Assert.Equal(channel, TeenPattiFactory.game.joinTable.channelid);
            Leave(game);
        }
    }

    [Fact]
    public void PauseAndResumeRightAfterLeavingTheTableEndOnTheRoomsWithoutTheOverlay()
    {
        using (GameSession game = AtTable(false))
        {
            Leave(game);
            // Leaving keeps the game screen current, so the resume below must move to the room
            // screen itself.
            Assert.Equal(ScreenEnum.GamePlayScreen, ScreenManager.currentScreen);
            PlayerLoop.SendApplicationPause(true);
            PlayerLoop.SendApplicationPause(false);
            game.Until(() => TeenPattiFactory.disconnectedPlayer == null && ScreenManager.currentScreen == ScreenEnum.RoomScreen);
            // The disconnection overlay must also be hidden, within the limit of 3.
            game.Until(() => !DisconnectionProcess.Instance.loadingGO.activeSelf, 3);
        }
    }

    [Fact]
    public void AFailedLoginOnResumeShowsItsMessageWithoutTheOverlay()
    {
        using (GameSession game = InRooms())
        {
            // An unknown token makes the login on resume fail with the server's not-registered
            // message.
            PlayerLocalData.PlayerToken = "unknown-token";
            PlayerLoop.SendApplicationPause(true);
            PlayerLoop.SendApplicationPause(false);
            game.Until(() => GameSession.IsOpen(PopUpType.SomethingWentWrongDialog));
            Assert.Equal("Player not registered on server, please register again", Content(PopUpType.SomethingWentWrongDialog));
            game.Until(() => !DisconnectionProcess.Instance.loadingGO.activeSelf, 3);
        }
    }

    [Fact]
    public void AfterAResumeAPushRegistrationIsSentOnce()
    {
        using (GameSession game = GameSession.InLobby())
        {
            int registrations = 0;
            Action<string> log = GameSession.Server.Log;
            // Counts only registration lines for gcm-again, the token given below, and ignores any
            // other log output.
            GameSession.Server.Log = line => registrations += line.StartsWith("push registration of device gcm-again") ? 1 : 0;
            try
            {
                PlayerLoop.SendApplicationPause(true);
                // Pause and focus events interleave as they do on a device going to the background
                // and back.
                PlayerLoop.SendApplicationFocus(false);
                PlayerLoop.SendApplicationPause(false);
                PlayerLoop.SendApplicationFocus(true);
                game.Until(() => TeenPattiFactory.disconnectedPlayer == null);
                Prime31.GoogleCloudMessagingManager.RegistrationSucceeded("gcm-again");
                game.Until(() => registrations > 0);
                // The extra wait after the first registration gives any duplicate time to arrive
                // before the count is checked.
                game.Wait(0.5);
                Assert.Equal(1, registrations);
            }
            finally
            {
                // The previous log handler is restored even if an assertion fails, so later tests
                // keep it.
                GameSession.Server.Log = log;
            }
        }
    }

    [Fact]
    public void APushNotificationOpensItsLinkAndReportsTheClick()
    {
        using (GameSession game = GameSession.InLobby())
        {
            string link = "http://" + GameSession.Address + ":3001/news";
            // A unique push name so that the log match cannot come from another test's click.
            string name = "news-" + Guid.NewGuid().ToString("N");
            bool reported = false;
            Action<string> log = GameSession.Server.Log;
            GameSession.Server.Log = line => reported |= line.StartsWith("link click on push " + name);
            try
            {
                Prime31.GoogleCloudMessagingManager.ReceiveNotification(new Dictionary<string, object> { { "link", link }, { "pushName", name } });
                // The link is opened at once, while the click report reaches the server later and
                // is waited for.
                Assert.Equal(link, Application.LastOpenedUrl);
                game.Until(() => reported);
            }
            finally
            {
                GameSession.Server.Log = log;
            }
        }
    }
}
