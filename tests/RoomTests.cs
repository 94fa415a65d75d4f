/*
 * Drives the game through its UI from the lobby to the room list and the tables, then checks both
 * the screens and the server's own records through GameSession.Server. Tables holds the shared
 * steps: InRooms reaches RoomScreen, Join opens a row's table, and Sit takes a free seat.
 * BackToRoomsSeated combines Join and Sit to return to the rooms while still seated. Each test
 * runs inside a using block, so the session is disposed at its end. Most waits use game.Until with
 * a condition on the screen, a popup or static game state instead of a fixed delay.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The way to the rooms and tables as a player takes it, shared by the room and table tests.</summary>
internal static class Tables
{
    /// <summary>Starts the game, collects the daily bonus, names the guest and opens RoomScreen.</summary>
    public static GameSession InRooms()
    {
        GameSession game = GameSession.InLobby();
        game.Until(() => GameSession.IsOpen(PopUpType.DailyBonusDialog));
        game.Click("Collect");
        // The bonus's updateProfile is answered first, after the bonus details that the lobby asked for
        // on show; those may come back after the click and open the dialog again, which the player closes.
        game.Until(() => ProfileData.dailyBonusCollected);
        // The fixed wait lets a late reply reopen the dialog before it is hidden, so the hide
        // comes after the reopening and not before it.
        game.Wait(1);
        PopUpManager.HideOverlayedPopUp(PopUpType.DailyBonusDialog, false);
        game.Type("userNameInput", "Ravi");
        game.Click("LoginButton");
        // The wait needs LoginDialog closed as well as AvatarDialog open before OkButton is
        // clicked.
        game.Until(() => GameSession.IsOpen(PopUpType.AvatarDialog) && !GameSession.IsOpen(PopUpType.LoginDialog));
        game.Click("OkButton");
        game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0);
        game.Click("PlayNow_Button");
        // A third Play_Button shows that at least three room rows have been built, which the tests
        // that click rows 2 and 3 rely on.
        game.Until(() => ScreenManager.currentScreen == ScreenEnum.RoomScreen && GameSession.Find("Play_Button#3") != null);
        return game;
    }

    /// <summary>Play_Button of the Nth room row, then the table's GameInfoDialog closed.</summary>
    public static void Join(GameSession game, int row = 1)
    {
        game.Click("Play_Button#" + row);
        // The table opens with GameInfoDialog over it, so the wait needs both before CloseButton
        // is clicked.
        game.Until(() => ScreenManager.currentScreen == ScreenEnum.GamePlayScreen && GameSession.IsOpen(PopUpType.GameInfoDialog));
        game.Click("CloseButton");
        game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0);
    }

    /// <summary>Joins the first room's table, sits, goes back to the rooms keeping the table and closes PlayerWinLoseDialog.</summary>
    public static void BackToRoomsSeated(GameSession game)
    {
        Join(game);
        Sit(game);
        // BackButton brings up BackToRoomBtn, which returns to the rooms without leaving the
        // table.
        game.Click("BackButton");
        game.Click("BackToRoomBtn");
        // Arriving back in the rooms this way shows PlayerWinLoseDialog, which OK_Button closes.
        // Callers that need no popup wait for that themselves.
        game.Until(() => ScreenManager.currentScreen == ScreenEnum.RoomScreen && GameSession.IsOpen(PopUpType.PlayerWinLoseDialog));
        game.Click("OK_Button");
    }

    /// <summary>Sits on the first free seat.</summary>
    public static void Sit(GameSession game)
    {
        // Takes the first player view whose sitHere marker is active, and First throws if no seat
        // is free. The click path is the parent's name followed by the marker's own name.
        GameObject free = GamePlayScreen.Instance.playerViews.Select(v => v.sitHere).First(s => s.activeInHierarchy);
        game.Click(free.transform.parent.name + "/" + free.name);
        game.Until(() => TeenPattiFactory.game.mySittedPlayer != null);
    }

}

/// <summary>RoomScreen, MultipleTableDialogue and TableScreen, as the host runs them against the server stand-in.</summary>
public class RoomTests
{
    [Fact]
    public void RoomListShowsEveryRoomAndItsButtonsOpenTheirDialogs()
    {
        using (GameSession game = Tables.InRooms())
        {
            // The rows come in the server's order with Bronze first. The second boot label carries
            // a leading space and the rupee sign, and the third buy-in label reads
            // minimum/maximum.
            Assert.Equal("Bronze", GameSession.Text("roomPrefabsData(Clone)/Room_Name"));
            Assert.Equal(" ₹100", GameSession.Text("roomPrefabsData(Clone)/Boot_Amount_Label#2"));
            Assert.Equal("100000/10000000", GameSession.Text("roomPrefabsData(Clone)/Buy-In_Amount_Label#3"));
            // The online count is compared with the server's seated count at Bronze's first table,
            // not with a fixed number.
            Assert.Equal(GameSession.Server.Tables.First(t => t.Id == "channel-bronze-1").SeatedCount.ToString(), GameSession.Text("roomPrefabsData(Clone)/OnlinePlayerCount_Label"));
            // No entry in roomBtns is active before any table has been joined.
            Assert.DoesNotContain(GameSession.Find("RoomScreen").GetComponent<RoomScreen>().roomBtns, b => b.activeSelf);
            game.Click("Profile_Button");
            game.Until(() => GameSession.Text("ProfileDialog/PlayerNameLabel") == "Ravi");
            game.Click("CloseButton");
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0);
            game.Click("BuyButton");
            game.Until(() => GameSession.Text("IAPDialog/BuySection_1/Price") == "$0.99");
            game.Click("CloseButton");
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0);
            game.Click("Home_Button");
            // Home leaves the rooms for LoginScreen, after which the room rows can no longer be
            // found.
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.LoginScreen && GameSession.Find("roomPrefabsData(Clone)") == null);
        }
    }

    [Fact]
    public void PlayJoinsTheRoomsFirstTableAndShowsItsSeatedPlayers()
    {
        using (GameSession game = Tables.InRooms())
        {
            Tables.Join(game);
            // Play joins the first table of the row's room, channel-bronze-1, only as a watcher,
            // so there is no seated local player yet.
            Assert.Equal("channel-bronze-1", TeenPattiFactory.currentChannelID);
            Assert.Null(TeenPattiFactory.game.mySittedPlayer);
            Player bot = TeenPattiFactory.game.joinTable.players["bot-bronze-1"];
            // playerRotatedPos is the bot's index into playerViews, so its name is read from the
            // view drawn at that seat.
            Assert.Equal("Aarav", GamePlayScreen.Instance.playerViews[bot.playerRotatedPos].playerName.text);
            Assert.Contains(GameSession.Server.Tables.First(t => t.Id == "channel-bronze-1").Watchers, w => w == PlayerLocalData.PlayerToken);
            // Back to the rooms while watching and in again: the table's chat is heard once.
            game.Click("BackButton");
            game.Click("BackToRoomBtn");
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.RoomScreen && GameSession.Find("Play_Button#3") != null);
            Tables.Join(game);
            // Counting starts only after the second join, so hearing exactly one chat means the
            // first join left no second handler behind.
            int chats = 0;
            TeenPattiEvents.OnChat += chat => chats++;
            GameSession.Server.Command("push onChat {\"channelId\":\"channel-bronze-1\",\"playerId\":\"bot-bronze-1\",\"msg\":\"hello\"}");
            game.Until(() => chats > 0);
            // The half-second wait after the first chat gives a second delivery time to arrive
            // before the count is checked.
            game.Wait(0.5);
            Assert.Equal(1, chats);
        }
    }

    [Fact]
    public void PlayStillJoinsAfterATableLookupTheServerRefused()
    {
        using (GameSession game = Tables.InRooms())
        {
            // Silver is closed on the server after the list was shown, so its table lookup is refused.
            GameSession.Server.Tables.First(t => t.Id == "channel-silver-1").Room.Id = "room-silver-closed";
            game.Click("Play_Button#2");
            // The refusal shows only as the loading indicator going away while the screen stays on
            // the rooms.
            game.Until(() => !GameSession.Find("RoomScreen").GetComponent<RoomScreen>().loadingGO.activeSelf);
            Assert.Equal(ScreenEnum.RoomScreen, ScreenManager.currentScreen);
            // The same session can still join Bronze, so the refused lookup leaves nothing that
            // blocks a later Play.
            Tables.Join(game);
            Assert.Equal("channel-bronze-1", TeenPattiFactory.currentChannelID);
        }
    }

    [Fact]
    public void JoinRefusedForTooFewCoinsShowsTheServersReasonAndAddsNoGame()
    {
        using (GameSession game = Tables.InRooms())
        {
            game.Click("Play_Button#3");
            game.Until(() => GameSession.IsOpen(PopUpType.MultiPleTableDialog));
            // The dialog shows the server's refusal text as sent, with the room's minimum and the
            // player's coins.
            Assert.Equal("You need at least 100000 coins to join Gold (you have 52000)", GameSession.Text("MultiPleTableDialog/MessageText"));
            // The dialog tries the refused table again in its own steps; that join is refused too.
            game.Until(() => !GameSession.Find("MultiPleTableDialog").GetComponent<MultipleTableDialogue>().loadingGo.activeSelf);
            // Neither refused join added anything to GameDataMap.
            Assert.Empty(TeenPattiFactory.GameDataMap);
            Assert.Equal(ScreenEnum.RoomScreen, ScreenManager.currentScreen);
            // CancelBtn then leaves a game that was never joined: the host logs the exception and goes on.
            Program.Run("click CancelBtn", 0);
            Assert.Empty(PopUpManager.CurrentOverlayedPopUps);
            // Once the popups are empty, Play on row 1 joins normally and adds exactly one game.
            game.Click("Play_Button#1");
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.GamePlayScreen && TeenPattiFactory.GameDataMap.Count == 1);
        }
    }

    [Fact]
    public void BackInTheRoomsTheJoinedTableShowsPulsesOnTheTurnAndOpens()
    {
        using (GameSession game = Tables.InRooms())
        {
            Tables.BackToRoomsSeated(game);
            // The button's label joins the room name and the table name with "*", and the buy-in
            // reads minimum/maximum for that table.
            Assert.Equal("Bronze*Table 1", GameSession.Text("1_RoomBtn/PlayerRoomName_Label"));
            Assert.Equal("100/100000", GameSession.Text("1_RoomBtn/BuyIn_Label"));
            // One joined table gives exactly one button.
            Assert.Null(GameSession.Find("2_RoomBtn"));
            TweenScale pulse = GameSession.Find("1_RoomBtn").GetComponent<TweenScale>();
            // The pulse starts when the turn reaches this seat, which may take a while, so the
            // wait is given the longer limit of 30.
            game.Until(() => pulse.enabled, 30);
            game.Click("1_RoomBtn");
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.GamePlayScreen);
            Assert.Equal("channel-bronze-1", TeenPattiFactory.currentChannelID);
            // Opening the button returns to Bronze with the seat still held.
            Assert.NotNull(TeenPattiFactory.game.mySittedPlayer);
        }
    }

    [Fact]
    public void WhereTheServerAllowsTwoTablesPlayAddsTheSecondAndBothGetButtons()
    {
        using (GameSession game = Tables.InRooms())
        {
            // The server is set to allow two tables per player before any table is joined.
            GameSession.Server.TablesPerPlayer = 2;
            Tables.BackToRoomsSeated(game);
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0);
            Tables.Join(game, 2);
            // The GameDataMap keys follow the join order, and the table joined last becomes the
            // current one.
            Assert.Equal(new[] { "channel-bronze-1", "channel-silver-1" }, TeenPattiFactory.GameDataMap.Keys.ToArray());
            Assert.Equal("channel-silver-1", TeenPattiFactory.currentChannelID);
            // Seated at Silver too (with coins for it), back in the rooms each table has its button.
            GameSession.Server.Accounts[PlayerLocalData.PlayerToken].Coins += 1000;
            Tables.Sit(game);
            game.Click("BackButton");
            game.Click("BackToRoomBtn");
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.RoomScreen && GameSession.IsOpen(PopUpType.PlayerWinLoseDialog));
            Assert.Equal("Bronze*Table 1", GameSession.Text("1_RoomBtn/PlayerRoomName_Label"));
            Assert.Equal("Silver*Table 1", GameSession.Text("2_RoomBtn/PlayerRoomName_Label"));
            // Leaving Silver leaves Bronze the turn timer that the two tables share.
            TeenPattiFactory.game.LeaveRequest();
            game.Until(() => TeenPattiFactory.GameDataMap.Count == 1);
            // timerObj converts to true only while the Unity object still exists, so this shows
            // that Bronze keeps the shared timer after Silver leaves.
            Assert.True(TeenPattiFactory.GameDataMap["channel-bronze-1"].timerObj);
        }
    }

    [Fact]
    public void JoinRefusedWhileSeatedElsewhereRejoinsThatTableAndOkOpensIt()
    {
        using (GameSession game = Tables.InRooms())
        {
            Tables.BackToRoomsSeated(game);
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0 && GameSession.Find("Play_Button#3") != null);
            // With one table per player and a seat held at Bronze, the join at Silver is refused
            // with an offer to rejoin.
            game.Click("Play_Button#2");
            game.Until(() => GameSession.IsOpen(PopUpType.MultiPleTableDialog));
            Assert.Equal("You are already playing on Bronze*Table 1. Rejoin that table?", GameSession.Text("MultiPleTableDialog/MessageText"));
            game.Until(() => !GameSession.Find("MultiPleTableDialog").GetComponent<MultipleTableDialogue>().loadingGo.activeSelf);
            game.Click("OKBtn");
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.GamePlayScreen);
            // OK rejoins Bronze without adding a game: the map still has a single key and the seat
            // is kept.
            Assert.Equal(new[] { "channel-bronze-1" }, TeenPattiFactory.GameDataMap.Keys.ToArray());
            Assert.NotNull(TeenPattiFactory.game.mySittedPlayer);
        }
    }

    [Fact]
    public void TableScreenListsTheRoomsTablesAndJoinOpensOne()
    {
        using (GameSession game = Tables.InRooms())
        {
            // Shows TableScreen directly with a Room built in the test, so only its id and name
            // are set.
            ScreenManager.ShowScreen(ScreenEnum.TableScreen, new Room { id = "room-silver", roomName = "Silver" });
            game.Until(() => GameSession.Find("tableDataGO(Clone)/JoinButton") != null);
            Assert.Equal("Silver", GameSession.Text("TableScreen/roomName"));
            Assert.Equal("Silver*Table 1", GameSession.Text("tableDataGO(Clone)/TableText_Label"));
            // Silver's table shows its own limits, 1000/1000000, and only JoinButton, with neither
            // WatchButton nor WaitButton.
            Assert.Equal("1000/1000000", GameSession.Text("tableDataGO(Clone)/BuyIn_Label"));
            Assert.Null(GameSession.Find("tableDataGO(Clone)/WatchButton"));
            Assert.Null(GameSession.Find("tableDataGO(Clone)/WaitButton"));
            game.Click("tableDataGO(Clone)/JoinButton");
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.GamePlayScreen);
            Assert.Equal("channel-silver-1", TeenPattiFactory.currentChannelID);
        }
    }
}
