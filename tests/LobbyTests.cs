using System;
using System.IO;
using GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>The lobby's jobs as the host runs them: guest name, bonuses, profile, settings, redeem, password, quit, shop, ads, invite, push.</summary>
public class LobbyTests
{
    /// <summary>
    /// The lobby of a returning player who has a name, so no LoginDialog covers the lobby: a first start registers,
    /// the server's record is named, and a second start with the same data folder logs in.
    /// </summary>
    static GameSession ReturningPlayer(bool dailyCollected = true)
    {
        // Set inside the first session and used after it is disposed, to start the second on the
        // same folder.
        string folder;
        using (GameSession first = GameSession.InLobby())
        {
            // The server keys accounts by the token the client stored, so these edits reach the
            // account the second start logs in to.
            Account account = GameSession.Server.Accounts[PlayerLocalData.PlayerToken];
            account.Name = "Tester";
            // false leaves the daily bonus to be collected in the second session.
            account.DailyCollected = dailyCollected;
            folder = first.DataFolder;
        }
        // Passing the folder keeps the server and the stored token, so this start logs in rather
        // than registering.
        GameSession game = new GameSession(true, folder);
        // Waiting for "Tester" shows the login answer has reached the lobby, not just that the
        // screen is up.
        game.Until(() => ScreenManager.screenState == ScreenState.SHOWN && GameSession.Text("LoginScreen/playerName") == "Tester");
        return game;
    }

    static Account Me
    {
        // Looked up on each read, so it always reflects the server's current record.
        get { return GameSession.Server.Accounts[PlayerLocalData.PlayerToken]; }
    }

    static void Command(string line)
    {
        // Runs the line and one frame, so its effect can be asserted at once.
        Program.Run(line, 0);
        PlayerLoop.RunFrame(1f / 30f);
    }

    static bool Active(string path)
    {
        // Counts any object Find returns, without checking activeInHierarchy.
        return GameSession.Find(path) != null;
    }

    /// <summary>Play Now and Home: the lobby shows again and asks for the bonus details.</summary>
    static void RoomsAndBack(GameSession game)
    {
        game.Click("PlayNow_Button");
        // Each screen change is waited on until SHOWN, so the next click lands on the screen it is
        // meant for.
        game.Until(() => ScreenManager.currentScreen == ScreenEnum.RoomScreen && ScreenManager.screenState == ScreenState.SHOWN);
        game.Click("Home_Button");
        game.Until(() => ScreenManager.currentScreen == ScreenEnum.LoginScreen && ScreenManager.screenState == ScreenState.SHOWN);
    }

    /// <summary>Opens the reset from the lobby settings and sends a new password with no current one; it is refused.</summary>
    static void ResetWithoutTheCurrentPassword(GameSession game, string password)
    {
        game.Click("SettingButton");
        game.Click("ChangePasswordBtn");
        game.Type("newPasswordLabel", password);
        game.Type("confirmPasswordLabel", password);
        game.Click("ResetButton");
        // The old password field is left as it was, so in the second session of the reset test it
        // is empty.
        game.Until(() => GameSession.Text("ResetPasswordDialog/statusLabel") == "Current Password is incorrect");
    }

    [Fact]
    public void GuestNameIsSentOnlyWhenTypedAndTheLobbyShowsIt()
    {
        using (GameSession game = GameSession.InLobby())
        {
            Assert.True(GameSession.IsOpen(PopUpType.LoginDialog));
            game.Until(() => GameSession.IsOpen(PopUpType.DailyBonusDialog));
            // Escape closes the daily bonus dialog, leaving the LoginDialog under it.
            Command("key escape");
            game.Until(() => !GameSession.IsOpen(PopUpType.DailyBonusDialog));

            // CheckValidation: an empty name is not sent and the dialog stays.
            game.Click("LoginButton");
            // A short wait: had the empty name gone out, the dialog would have closed and the
            // avatar dialog opened by now.
            game.Wait(0.3);
            Assert.True(GameSession.IsOpen(PopUpType.LoginDialog));
            Assert.False(GameSession.IsOpen(PopUpType.AvatarDialog));

            game.Type("userNameInput", "Alice");
            game.Click("LoginButton");
            game.Until(() => !GameSession.IsOpen(PopUpType.LoginDialog));
            Assert.Equal("Alice", GameSession.Text("LoginScreen/playerName"));
            Assert.Equal("Alice", Me.Name);
            // After the name is accepted the avatar dialog follows.
            Assert.True(GameSession.IsOpen(PopUpType.AvatarDialog));
        }
    }

    [Fact]
    public void DailyAndHourlyBonusesAreCollectedAndTheHourlyCountdownFollows()
    {
        using (GameSession game = ReturningPlayer(false))
        {
            game.Until(() => GameSession.IsOpen(PopUpType.DailyBonusDialog));
            Assert.Equal("DAILY BONUS", GameSession.Text("DailyBonusDialog/heading"));
            Assert.Equal("2000", GameSession.Text("DailyBonusDialog/amount"));
            game.Until(() => GameSession.Text("LoginScreen/playerTotalChips") == "50000");
            game.Click("Collect");
            bool countedUp = false;
            game.Until(() =>
            {
                string chips = GameSession.Text("LoginScreen/playerTotalChips");
                // Marks any sampled value between 50000 and 52000, which shows the label counted
                // up rather than jumping to the total.
                countedUp |= chips != "50000" && chips != "52000";
                return chips == "52000";
            });
            Assert.True(countedUp);
            Assert.True(Me.DailyCollected);
            Assert.False(GameSession.IsOpen(PopUpType.DailyBonusDialog));

            // The hourly bonus is 100, so collecting it takes the total from 52000 to 52100.
            Assert.Equal("100", GameSession.Text("LoginScreen/CollectHourlyBonusButton/Amount_Label"));
            game.Click("CollectBonus_Button");
            Assert.Equal("HOURLY BONUS", GameSession.Text("DailyBonusDialog/heading"));
            game.Click("Collect");
            game.Until(() => GameSession.Text("LoginScreen/playerTotalChips") == "52100" && Me.HourlyCollected);
            Assert.False(Active("LoginScreen/CollectHourlyBonusButton"));
            Assert.True(Active("LoginScreen/ShowHourlyBonusTimer"));
            // No remaining time given: the countdown runs from 24 hours and the bar is full.
            game.Until(() => GameSession.Text("LoginScreen/remainingTime") == "23h : 59m : 58s");
            Assert.Equal(1f, GameSession.Find("LoginScreen/progressBar").GetComponent<UIProgressBar>().value);

            // Back in the lobby, the server's remaining time replaces the running countdown, which ends at zero.
            Me.HourlyCollectedAt = DateTime.UtcNow.AddSeconds(5 - Server.HourlyWindow);
            RoomsAndBack(game);
            // The countdown that replaces the old one runs to zero, shown in the format that
            // includes days.
            game.Until(() => GameSession.Text("LoginScreen/remainingTime") == "00d : 00h : 00m : 00s");
            // The hourly bonus comes back, and collecting it starts the countdown again.
            GameSession.Server.Command("push hourlyBonusReset {\"coins\":52100}");
            RoomsAndBack(game);
            game.Until(() => Active("LoginScreen/CollectHourlyBonusButton"));
            game.Click("CollectBonus_Button");
            game.Click("Collect");
            game.Until(() => GameSession.Text("LoginScreen/remainingTime") == "23h : 59m : 58s");
        }
    }

    [Fact]
    public void ProfileShowsThePlayerAndChangesAvatarAndName()
    {
        using (GameSession game = ReturningPlayer())
        {
            game.Click("Profile_Button");
            Assert.Equal("Tester", GameSession.Text("ProfileDialog/PlayerNameLabel"));
            Assert.Equal("50000", GameSession.Text("ProfileDialog/TotalChipsLabel"));
            Assert.Equal(Me.RefId, GameSession.Text("ProfileDialog/PlayerRefIdLabel"));
            // The version label as the profile dialog prints it.
            Assert.Equal("V. 2", GameSession.Text("ProfileDialog/versionNoLabel"));

            game.Click("EditAvatar");
            Assert.True(Active("AvatarDialog/Avatar_1/Frame"));
            // Avatar 1 is framed at first; clicking avatar 4 moves the frame.
            Assert.False(Active("AvatarDialog/Avatar_4/Frame"));
            game.Click("Avatar_4");
            Assert.True(Active("AvatarDialog/Avatar_4/Frame"));
            Assert.False(Active("AvatarDialog/Avatar_1/Frame"));
            // The server holds the new avatar before OK is clicked.
            game.Until(() => Me.AvatarId == 4);
            game.Click("OkButton");
            game.Until(() => !GameSession.IsOpen(PopUpType.AvatarDialog));
            Assert.Equal("4", GameSession.Find("LoginScreen/AvatarImg").GetComponent<UISprite>().spriteName);
            Assert.Equal("4", GameSession.Find("ProfileDialog/PlayerPic").GetComponent<UISprite>().spriteName);

            // An empty name is not sent: the label goes back to the stored name.
            game.Type("PlayerNameLabel", "");
            // With an empty name, EditName puts the stored name back in the label.
            game.Click("EditName");
            Assert.Equal("Tester", GameSession.Text("ProfileDialog/PlayerNameLabel"));

            game.Type("PlayerNameLabel", "Bob");
            game.Click("EditName");
            // A new name leads on to the room screen; the lobby label changes after Home.
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.RoomScreen);
            Assert.Equal("Bob", Me.Name);
            game.Click("Home_Button");
            game.Until(() => GameSession.Text("LoginScreen/playerName") == "Bob");
        }
    }

    [Fact]
    public void SettingsToggleSoundOpenHelpAndExitAndLogOut()
    {
        using (GameSession game = ReturningPlayer())
        {
            game.Click("SettingButton");
            Assert.Equal("Sound On", GameSession.Text("LobbySettingDialog/SoundLabel"));
            game.Click("SoundBtn");
            Assert.Equal("Sound Off", GameSession.Text("LobbySettingDialog/SoundLabel"));
            // Sound off is stored under SOUND as 0; the lookup defaults to 1.
            Assert.Equal(0, PlayerPrefs.GetInt("SOUND", 1));

            game.Click("HelpBtn");
            // Help replaces the settings dialog rather than opening over it.
            game.Until(() => GameSession.IsOpen(PopUpType.HelpDialog) && !GameSession.IsOpen(PopUpType.LobbySettingDialog));
            game.Click("CloseButton");
            game.Until(() => !GameSession.IsOpen(PopUpType.HelpDialog));

            game.Click("SettingButton");
            // Reopened, the settings dialog still shows the stored sound state.
            Assert.Equal("Sound Off", GameSession.Text("LobbySettingDialog/SoundLabel"));
            game.Click("ExitBtn");
            game.Until(() => GameSession.IsOpen(PopUpType.QuitMenuDialog) && !GameSession.IsOpen(PopUpType.LobbySettingDialog));
            game.Click("NoBtn");
            game.Until(() => !GameSession.IsOpen(PopUpType.QuitMenuDialog));

            game.Click("SettingButton");
            game.Click("LogOutBtn");
            // Both checks run straight after the click, before any wait: logging out clears the
            // login flag and all popups at once.
            Assert.False(PlayerLocalData.IsAlreadyLogIn);
            Assert.Empty(PopUpManager.CurrentOverlayedPopUps);
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.LoginScreen && ScreenManager.screenState == ScreenState.SHOWN);
        }
    }

    [Fact]
    public void RedeemSendsTheSliderAmountAndRefusesZeroOrMoreThanTheChips()
    {
        using (GameSession game = ReturningPlayer())
        {
            game.Click("SettingButton");
            game.Click("RedeemBtn");
            Assert.Equal("Max: 50000", GameSession.Text("RedeemDialog/maxlabel"));
            game.Click("Redeem_Button");
            // With the slider where it opens, Redeem sends nothing and the dialog stays, which is
            // the zero case.
            Assert.True(GameSession.IsOpen(PopUpType.RedeemDialog));

            game.Type("RedeemDialog/slider", "0.25");
            // A slider at 0.25 of 50000 chips gives 12500.
            Assert.Equal("12500", GameSession.Find("RedeemDialog/updatedcointext").GetComponent<UIInput>().value);
            game.Click("Redeem_Button");
            // The server holds 12500 as pending and the chips fall to 50000 − 12500 = 37500.
            game.Until(() => Me.PendingRedeem == 12500 && ProfileData.playerChips == 37500);
            game.Until(() => !GameSession.IsOpen(PopUpType.RedeemDialog));

            game.Click("SettingButton");
            game.Click("RedeemBtn");
            Assert.Equal("Max: 37500", GameSession.Text("RedeemDialog/maxlabel"));
            game.Type("updatedcointext", "99999");
            game.Click("Redeem_Button");
            // 99999 is over the 37500 held, so an error dialog opens and nothing is sent; the
            // server's coins stay at 37500.
            Assert.True(GameSession.IsOpen(PopUpType.SomethingWentWrongDialog));
            Assert.Equal("You Have Insufficient amount, please contact Admin!!", GameSession.Text("SomethingWentWrongDialog/Container/ContentLabel"));
            game.Wait(0.3);
            Assert.Equal(37500, Me.Coins);
        }
    }

    [Fact]
    public void ResetPasswordChecksTheCurrentAndRepeatedPasswordsThenSendsTheNewOne()
    {
        string folder;
        using (GameSession game = ReturningPlayer())
        {
            game.Click("SettingButton");
            game.Click("ChangePasswordBtn");
            game.Type("oldPasswordLabel", "x");
            game.Click("ResetButton");
            // Asserted straight after the click, with no wait for the server.
            Assert.Equal("Current Password is incorrect", GameSession.Text("ResetPasswordDialog/statusLabel"));

            game.Type("oldPasswordLabel", "");
            game.Type("newPasswordLabel", "abcd");
            game.Type("confirmPasswordLabel", "abce");
            game.Click("ResetButton");
            // The two new passwords differ in the last letter, so the mismatch message shows.
            Assert.Equal("Passwords do not match", GameSession.Text("ResetPasswordDialog/statusLabel"));

            // The server's refusal is shown as it says it.
            game.Type("newPasswordLabel", "ab");
            game.Type("confirmPasswordLabel", "ab");
            game.Click("ResetButton");
            // A password of 2 characters reaches the server, whose refusal text shows as it
            // stands; the stored password stays empty.
            game.Until(() => GameSession.Text("ResetPasswordDialog/statusLabel") == "The password needs at least 4 characters");
            Assert.Equal("", Me.Password);

            game.Type("newPasswordLabel", "abcd");
            game.Type("confirmPasswordLabel", "abcd");
            game.Click("ResetButton");
            // A reset that is accepted closes every popup and leaves the lobby on screen.
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0);
            Assert.Equal("abcd", Me.Password);
            Assert.Equal(ScreenEnum.LoginScreen, ScreenManager.currentScreen);
            // The new password is not written into the data folder's prefs file.
            Assert.DoesNotContain("abcd", File.ReadAllText(Path.Combine(game.DataFolder, "playerprefs.json")));
            folder = game.DataFolder;
        }

        // Logged in again, the password just set is the current one: the old one is refused, the new one lets the next in.
        using (GameSession game = new GameSession(true, folder))
        {
            game.Until(() => ScreenManager.screenState == ScreenState.SHOWN && ScreenManager.currentScreen == ScreenEnum.LoginScreen);
            // A new session on the same folder: sending "efgh" with no current password is
            // refused.
            ResetWithoutTheCurrentPassword(game, "efgh");
            game.Type("oldPasswordLabel", "abcd");
            // With the current password "abcd" typed, the reset to "efgh" goes through.
            game.Click("ResetButton");
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0);
            Assert.Equal("efgh", Me.Password);
        }
    }

    [Fact]
    public void ResetPasswordIsRefusedByTheServerWithoutTheCurrentPassword()
    {
        using (GameSession game = ReturningPlayer())
        {
            // The password was set with an earlier client, which kept none on the device.
            Me.Password = "abcd";
            ResetWithoutTheCurrentPassword(game, "efgh");
            // The refused reset leaves the server's password unchanged.
            Assert.Equal("abcd", Me.Password);
        }
    }

    [Fact]
    public void RateAndSocialLinksOpenAndEscapeAsksBeforeQuitting()
    {
        using (GameSession game = ReturningPlayer())
        {
            // The third quit asks for a rating first.
            PlayerLocalData.PlayerQuitCount = 3;
            Command("key escape");
            Assert.True(GameSession.IsOpen(PopUpType.QuitMenuDialog));
            Assert.True(GameSession.IsOpen(PopUpType.RateUsDialog));
            Assert.Equal(0, PlayerLocalData.PlayerQuitCount);
            game.Click("Rate_Button");
            // Each link button opens a URL, read back through Application.LastOpenedUrl.
            Assert.Equal("market://details?id=com.teenpatti.diamond", Application.LastOpenedUrl);
            game.Click("Later_Button");
            game.Until(() => !GameSession.IsOpen(PopUpType.RateUsDialog));
            game.Click("NoBtn");
            game.Until(() => !GameSession.IsOpen(PopUpType.QuitMenuDialog));

            game.Click("FB_Button");
            Assert.StartsWith("https://www.facebook.com/TeenPattiDiamond/", Application.LastOpenedUrl);
            game.Click("G_Button");
            Assert.StartsWith("https://plus.google.com/share?url=", Application.LastOpenedUrl);
            game.Click("Rate_Button");
            Assert.Equal("market://details?id=com.teenpatti.diamond", Application.LastOpenedUrl);

            Command("key escape");
            // With the count back at 0 the next escape asks nothing about rating.
            Assert.False(GameSession.IsOpen(PopUpType.RateUsDialog));
            game.Click("YesBtn");
            Assert.True(PlayerLoop.QuitRequested);
            // After this quit the count stands at 1.
            Assert.Equal(1, PlayerLocalData.PlayerQuitCount);
        }
    }

    [Fact]
    public void ShopShowsFivePricedPacksAndAnUnpaidPurchaseClearsThePendingCoins()
    {
        using (GameSession game = ReturningPlayer())
        {
            game.Click("BuyButton");
            Assert.Equal("$0.99", GameSession.Text("IAPDialog/BuySection_1/Price"));
            Assert.Equal("$19.99", GameSession.Text("IAPDialog/BuySection_5/Price"));
            game.Click("BuySection_2");
            // An unpaid purchase leaves no coin update pending, no amount to add, and the shop
            // open.
            Assert.False(DisconnectionProcess.Instance.IsCoinUpdateRequest);
            Assert.Equal(0, DisconnectionProcess.Instance.amountTobeadded);
            Assert.True(GameSession.IsOpen(PopUpType.IAPDialog));

            // A paid purchase (only a test may make one) closes the shop and leaves its coins for the next reconnect.
            GoogleIAB.SetTestPurchaseResult(true);
            try
            {
                game.Click("BuySection_3");
            }
            finally
            {
                GoogleIAB.SetTestPurchaseResult(false);
            }
            Assert.True(DisconnectionProcess.Instance.IsCoinUpdateRequest);
            // The pending amount equals the coins label of the pack bought.
            Assert.Equal(DisconnectionProcess.Instance.amountTobeadded.ToString(), GameSession.Text("IAPDialog/BuySection_3/Coins"));
            game.Until(() => !GameSession.IsOpen(PopUpType.IAPDialog));
            // The server's coins are unchanged; the coins wait for a reconnect.
            Assert.Equal(50000, Me.Coins);
        }
    }

    [Fact]
    public void ARewardedVideoAddsAThousandCoinsOnTheReconnectAfterResume()
    {
        using (GameSession game = ReturningPlayer())
        {
            game.Click("Earn_Button");
            // The video reward is held as 1000 pending coins, not yet sent.
            Assert.Equal(1000, DisconnectionProcess.Instance.amountTobeadded);
            Command("pause");
            Command("resume");
            // Pause and resume reconnect and send the pending 1000, so server and label both read
            // 51000 and the pending flag clears.
            game.Until(() => Me.Coins == 51000 && GameSession.Text("LoginScreen/playerTotalChips") == "51000");
            Assert.False(DisconnectionProcess.Instance.IsCoinUpdateRequest);
        }
    }

    [Fact]
    public void InviteLogsInToFacebookAndSendsTheRequest()
    {
        using (GameSession game = ReturningPlayer())
        {
            StringWriter log = new StringWriter();
            // GameSession sets Debug.Writer to TextWriter.Null; a StringWriter here keeps the log
            // for the checks below, and the next session sets it back.
            Debug.Writer = log;
            game.Click("Invite_FriendBtn");
            Assert.True(FB.IsLoggedIn);
            Assert.Equal(1, PlayerPrefs.GetInt("IsFBLoggedIn"));
            Assert.Contains("FB.AppRequest {\"request\":\"1\"", log.ToString());
            Assert.Contains("logged in", log.ToString());
        }
    }

    [Fact]
    public void APushOpensItsLinkAndCountsTheClickOnce()
    {
        using (GameSession game = GameSession.InLobby())
        {
            int clicks = 0;
            Action<string> serverLog = GameSession.Server.Log;
            // Counts the server log lines for a click on the push named news; the old logger is
            // kept and put back in finally.
            GameSession.Server.Log = line => clicks += line.StartsWith("link click on push news") ? 1 : 0;
            try
            {
                Command("push {\"link\":\"http://" + GameSession.Address + ":3001/news\",\"pushName\":\"news\"}");
                // The push opens its link at once, while the click count reaches the server later.
                Assert.Equal("http://" + GameSession.Address + ":3001/news", Application.LastOpenedUrl);
                game.Until(() => clicks == 1);
                // Until the game is resumed again, a second push is not shown.
                Command("push {\"link\":\"http://" + GameSession.Address + ":3001/other\",\"pushName\":\"news\"}");
                // A second push under the same name before any resume is not shown: after a short
                // wait the link and the count are as before.
                game.Wait(0.3);
                Assert.Equal("http://" + GameSession.Address + ":3001/news", Application.LastOpenedUrl);
                Assert.Equal(1, clicks);
            }
            finally
            {
                GameSession.Server.Log = serverLog;
            }
        }
    }
}
