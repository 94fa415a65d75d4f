/*
 * Builds the scene against GameSession.Address and checks each way the start can end. It can reach
 * LoginScreen, stop on a maintenance or no-connection dialog, or have the scene rebuilt within one
 * run. Tests that create GameSession with false set the server's state first and then call
 * Scene.Build themselves. GameSession.Server stays across sessions, so the first test can compare
 * its accounts before and after a second start.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start, as the host runs it: splash, registration, maintenance and update checks, gate, connector, lobby.</summary>
public class StartTests
{
    [Fact]
    public void FirstStartRegistersAndReachesTheLobbyAndASecondStartReusesTheToken()
    {
        string folder;
        string token;
        using (GameSession game = GameSession.InLobby())
        {
            Assert.Equal("Guest User", GameSession.Text("LoginScreen/playerName"));
            game.Until(() => GameSession.Text("LoginScreen/playerTotalChips") == "50000");
            Assert.Equal("1", GameSession.Find("LoginScreen/AvatarImg").GetComponent<UISprite>().spriteName);
            token = PlayerLocalData.PlayerToken;
            // The data folder is kept so that the second session starts from what the first one
            // saved.
            folder = game.DataFolder;
            Assert.True(GameSession.Server.Accounts.ContainsKey(token));
        }
        // The account count is read between the two sessions so the second start can be compared
        // against it.
        int accounts = GameSession.Server.Accounts.Count;
        using (GameSession game = new GameSession(true, folder))
        {
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.LoginScreen);
            Assert.Equal(token, PlayerLocalData.PlayerToken);
            // The same token and an unchanged account count show that the second start registered
            // no new account.
            Assert.Equal(accounts, GameSession.Server.Accounts.Count);
        }
    }

    [Fact]
    public void TheSceneLoadedAgainInTheSameRunRegistersItsScreensAndDialogs()
    {
        using (GameSession game = GameSession.InLobby())
        {
            // The scene is destroyed and built again; the game's statics stay, as in a scene reload.
            UnityEngine.Object.Destroy(PlayerLoop.Roots.Single(root => root.name == "UI Root"));
            // Unity destroys objects at the end of the frame, so the short wait lets the old UI
            // Root go before the new one is built.
            game.Wait(0.1);
            Scene.Build(GameSession.Address);
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.LoginScreen && ScreenManager.screenState == ScreenState.SHOWN);
            // The popups that the login opened are hidden so that the settings dialog opens alone.
            // The label then shows that the rebuilt dialog was registered and responds.
            PopUpManager.HideAllPopUps();
            game.Click("SettingButton");
            Assert.Equal("Sound On", GameSession.Text("LobbySettingDialog/SoundLabel"));
        }
    }

    [Fact]
    public void MaintenanceStopsTheStartWithItsDialog()
    {
        using (GameSession game = new GameSession(false))
        {
            // The state is set before the scene is built, so the start's first check already sees
            // maintenance.
            GameSession.Server.Command("state Maintenance");
            Scene.Build(GameSession.Address);
            game.Until(() => GameSession.IsOpen(PopUpType.SomethingWentWrongDialog));
            Assert.Equal("Game is currently under Maintenance", GameSession.Text("SomethingWentWrongDialog/Container/ContentLabel"));
            Assert.Equal(ScreenEnum.SplashScreen, ScreenManager.currentScreen);
        }
    }

    [Fact]
    public void WithNoVersionOnRecordTheEmptyUpdateResultGoesOnToTheLobby()
    {
        using (GameSession game = new GameSession(false))
        {
            GameSession.Server.LatestVersion = 0;
            Scene.Build(GameSession.Address);
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.LoginScreen);
            // With LatestVersion at 0 there is no version on record, and the start must still
            // reach the lobby with no exception logged.
            Assert.Empty(PlayerLoop.Exceptions);
        }
    }

    [Fact]
    public void WithTheServerDownTheNoInternetDialogShowsAndRetryTriesAgain()
    {
        using (GameSession game = new GameSession(false))
        {
            // The scene is built against an address other than GameSession.Address, so no server
            // answers.
            Scene.Build("127.0.0.43");
            game.Until(() => GameSession.IsOpen(PopUpType.NOInternetSplashScreenDialog));
            game.Click("NOInternetSplashScreenDialog/RetryBtn");
            // Retry closes the dialog and tries again, and the next wait sees the dialog reopen
            // once that try fails too.
            game.Until(() => !GameSession.IsOpen(PopUpType.NOInternetSplashScreenDialog));
            game.Until(() => GameSession.IsOpen(PopUpType.NOInternetSplashScreenDialog));
            Assert.Equal(ScreenEnum.SplashScreen, ScreenManager.currentScreen);
        }
    }
}
