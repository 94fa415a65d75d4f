/*
 * Takes a seat at Bronze's first table through the shared Tables steps and works each table extra
 * through its buttons. It then checks the result both on the client and in the server's record of
 * the seat. Seated runs InRooms, Join and Sit in that order. MySeat reads the server's seat for
 * the local token and gives null once the player holds no seat. Tests that need no seat, such as
 * the settings and escape tests, join only as watchers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The table's extras (chat, tip, settings, top-up, shop, sit out, stand up, leave) as the host runs them.</summary>
public class TableExtrasTests
{
    static GameSession Seated()
    {
        GameSession game = Tables.InRooms();
        Tables.Join(game);
        Tables.Sit(game);
        return game;
    }

    /// <summary>
    /// Looks up the seat by the local player's token at channel-bronze-1. The tests expect null
    /// from it after standing up or leaving.
    /// </summary>
    static GameServerStandIn.Seat MySeat()
    {
        return GameSession.Server.Tables.First(t => t.Id == "channel-bronze-1").SeatOf(PlayerLocalData.PlayerToken);
    }

    [Fact]
    public void ChatGoesOutAndComesBackAsTheSeatsBubbleAndInTheDialog()
    {
        using (GameSession game = Seated())
        {
            game.Click("ChatButton");
            game.Type("ChatDialog/ChatInputLabel", "hello all");
            // InputMsg sends the typed text, which comes back as a bubble over the local player's
            // own view.
            game.Click("InputMsg");
            PlayerView mine = GamePlayScreen.Instance.myPlayer;
            game.Until(() => mine.chatPopUP.activeInHierarchy && mine.chatPopUP.transform.FindChild("Text_Label").GetComponent<UILabel>().text == "hello all");
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0);
            game.Click("ChatButton");
            ChatDialog chat = GameSession.Find("ChatDialog").GetComponent<ChatDialog>();
            // Reopening the dialog lists the message once, prefixed with "Me:" because it is the
            // local player's.
            game.Until(() => chat.MsgGrid.transform.childCount == 1);
            Assert.Equal("Me:hello all", chat.MsgGrid.transform.GetChild(0).GetComponentInChildren<UILabel>().text);
            game.Click("CloseBtn");
            game.Until(() => !GameSession.IsOpen(PopUpType.ChatDialog));
        }
    }

    [Fact]
    public void TipInTheHandTakesTheBootFromTheTable()
    {
        using (GameSession game = Seated())
        {
            // The tip button is waited for with the longer limit of 30 before its amount is read.
            game.Until(() => GamePlayScreen.Instance.tipBtn.activeInHierarchy, 30);
            decimal before = TeenPattiFactory.game.mySittedPlayer.amountOnTable;
            game.Click("TipBtn");
            game.Until(() => GamePlayScreen.Instance.tipNotificationUI.activeSelf);
            // The tip of 10 comes off both the client's amountOnTable and the server's seat chips,
            // so the two stay equal.
            Assert.Equal(before - 10, TeenPattiFactory.game.mySittedPlayer.amountOnTable);
            Assert.Equal((long)before - 10, MySeat().Chips);
            Assert.StartsWith("Ravi, ", GamePlayScreen.Instance.tipNotificationUI.GetComponentInChildren<UILabel>().text);
        }
    }

    [Fact]
    public void SettingsToggleSoundChangeTheDealerAndOpenTheShop()
    {
        using (GameSession game = Tables.InRooms())
        {
            Tables.Join(game);
            game.Click("SettingButton");
            game.Click("SoundBtn");
            // One click changes both the label and PlayerLocalData.Soundtoggle.
            Assert.Equal("Sound Off", GameSession.Text("GameplaySettings_OptionsDialog/SoundLabel"));
            Assert.False(PlayerLocalData.Soundtoggle);
            game.Click("ChangeDealerBtn");
            // SequenceEqual with a single entry means the settings dialog has closed and
            // DealerAvatarDialog is the only popup.
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.SequenceEqual(new[] { PopUpType.DealerAvatarDialog }));
            game.Click("Dealer_2");
            game.Click("OkButton");
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0);
            Assert.Equal(2, PlayerLocalData.DealerId);
            game.Click("SettingButton");
            game.Click("TopUpBtn");
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.SequenceEqual(new[] { PopUpType.IAPDialog }));
            Assert.Equal("$0.99", GameSession.Text("IAPDialog/BuySection_1/Price"));
        }
    }

    [Fact]
    public void VideoGiftThenTopUpSendsTheNextGamesBuyInAndTheShopStaysUnpaid()
    {
        using (GameSession game = Seated())
        {
            // Each round clicks the gift, sends a pause and then a resume, and waits for 1000 more
            // chips: 53000 after the first round and 54000 after the second.
            for (int gift = 1; gift <= 2; gift++)
            {
                game.Click("VideoGiftButton");
                PlayerLoop.SendApplicationPause(true);
                PlayerLoop.SendApplicationPause(false);
                game.Until(() => ProfileData.playerChips == 52000 + gift * 1000);
            }
            game.Click("TopUP_Btn");
            game.Until(() => GameSession.IsOpen(PopUpType.InGameTopUpDialog));
            // Typing into the slider sets its value, and 0.53 shows as 53000.
            game.Type("InGameTopUpDialog/slider", "0.53");
            Assert.Equal("53000", GameSession.Text("InGameTopUpDialog/updatedcointext"));
            game.Click("TopUp_Button");
            // The server keeps 53000 as NextBuyIn, the buy-in for the next game, which is separate
            // from the current chips.
            game.Until(() => MySeat().NextBuyIn == 53000);
            game.Until(() => !GameSession.IsOpen(PopUpType.InGameTopUpDialog));

            game.Click("BuyButton");
            game.Until(() => GameSession.IsOpen(PopUpType.IAPInGamePlay));
            game.Click("BuySection_1");
            game.Wait(0.5);
            // Half a second after a pack is chosen the shop is still open and the chips stay at
            // 54000, so nothing was credited.
            Assert.True(GameSession.IsOpen(PopUpType.IAPInGamePlay));
            Assert.Equal(54000, ProfileData.playerChips);
        }
    }

    [Fact]
    public void SitOutAndResumeFollowTheBroadcast()
    {
        using (GameSession game = Seated())
        {
            GamePlayScreen table = GamePlayScreen.Instance;
            game.Until(() => table.sitOutBtn.activeInHierarchy, 30);
            game.Click("SitOut_Btn");
            Assert.Equal("SIT OUT", GameSession.Text("QuitTableDialog/headingLbl"));
            game.Click("YesBtn");
            // The client state becomes ONBREAK, and the server's seat shows OnBreak as well.
            game.Until(() => table.resumeGameBtn.activeInHierarchy && TeenPattiFactory.game.mySittedPlayer.playerState == PlayerState.ONBREAK);
            Assert.True(MySeat().OnBreak);
            Assert.False(table.sitOutBtn.activeSelf);
            game.Click("ResumeGame_Btn");
            // Resume clears OnBreak on the server and returns the client state to NONE.
            game.Until(() => !MySeat().OnBreak && TeenPattiFactory.game.mySittedPlayer.playerState == PlayerState.NONE);
            Assert.False(table.resumeGameBtn.activeSelf);
            // The same dialog then asked to quit the table leaves it.
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0);
            // Escape opens QuitTableDialog with the QUIT TABLE heading, the same dialog that asked
            // about sitting out.
            PlayerLoop.PressKey(KeyCode.Escape);
            game.Until(() => GameSession.Text("QuitTableDialog/headingLbl") == "QUIT TABLE");
            game.Click("YesBtn");
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.RoomScreen && TeenPattiFactory.GameDataMap.Count == 0);
            // Leaving frees the seat, so MySeat gives null.
            Assert.Null(MySeat());
        }
    }

    [Fact]
    public void BuyInDialogShownAfterABankruptOneCancelsWithoutLeaving()
    {
        using (GameSession game = Seated())
        {
            // Nothing in the game opens this dialog yet; the test opens and closes it as a caller would.
            PopUpManager.ShowOverlayedPopUp(PopUpType.BuyInGameDialogue, true, null, "BANKRUPT");
            // Shown with "BANKRUPT", the dialog's coin label reads 10000.
            game.Until(() => GameSession.Text("BuyInGameDialogue/updatedcointext") == "10000");
            PopUpManager.HideOverlayedPopUp(PopUpType.BuyInGameDialogue);
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0);
            PopUpManager.ShowOverlayedPopUp(PopUpType.BuyInGameDialogue, true, null, "Buy Into Game");
            game.Until(() => GameSession.IsOpen(PopUpType.BuyInGameDialogue));
            game.Click("Cancel_Button");
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0);
            // The wait gives a late leave time to show up, yet both the screen and the seat
            // remain.
            game.Wait(0.5);
            Assert.Equal(ScreenEnum.GamePlayScreen, ScreenManager.currentScreen);
            Assert.NotNull(MySeat());
        }
    }

    [Fact]
    public void StandUpFreesTheSeatThenExitTableLeavesForTheRooms()
    {
        using (GameSession game = Seated())
        {
            game.Click("BackButton");
            game.Click("StandUpBbtn");
            // Standing up clears the seat on both the client and the server, while the channel
            // stays current with the player watching.
            game.Until(() => TeenPattiFactory.game.mySittedPlayer == null && MySeat() == null);
            Assert.Equal("channel-bronze-1", TeenPattiFactory.currentChannelID);
            game.Until(() => GameSession.IsOpen(PopUpType.PlayerWinLoseDialog));
            game.Click("OK_Button");
            game.Until(() => PopUpManager.CurrentOverlayedPopUps.Count == 0);
            // A seat can be taken again after standing up.
            Tables.Sit(game);

            game.Click("BackButton");
            game.Click("ExitTableBtn");
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.RoomScreen && TeenPattiFactory.GameDataMap.Count == 0);
            Assert.Null(MySeat());
            // ExitTableBtn frees the seat and also removes the token from the table's watchers.
            Assert.DoesNotContain(PlayerLocalData.PlayerToken, GameSession.Server.Tables.First(t => t.Id == "channel-bronze-1").Watchers);
        }
    }

    [Fact]
    public void EscapeAtTheTableAsksAndYesLeavesForTheRooms()
    {
        using (GameSession game = Tables.InRooms())
        {
            Tables.Join(game);
            // Even when joined only as a watcher, Escape asks before leaving.
            PlayerLoop.PressKey(KeyCode.Escape);
            game.Until(() => GameSession.IsOpen(PopUpType.QuitTableDialog));
            Assert.Equal("QUIT TABLE", GameSession.Text("QuitTableDialog/headingLbl"));
            game.Click("YesBtn");
            game.Until(() => ScreenManager.currentScreen == ScreenEnum.RoomScreen && TeenPattiFactory.GameDataMap.Count == 0);
        }
    }
}
