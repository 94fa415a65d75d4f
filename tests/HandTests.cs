using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 11: a hand at the Bronze table, as the host runs it. The player sits on seat 2, between the
/// computer players Aarav (seat 1) and Priya (seat 4). Deals are seeded; each seed holds for any dealer:
/// with seed 1 Priya packs a high card on her second move and Aarav holds a colour, with seed 3 Priya
/// holds a pair of nines and asks the player (king high) for a side show.
/// </summary>
public class HandTests
{
    /// <summary>
    /// The seed for tests whose hand must end by packs or a show, never by a side show.
    /// </summary>
    const int PriyaPacks = 1;
    /// <summary>
    /// The seed used only by the two side-show tests, which need another player to ask the seated
    /// player.
    /// </summary>
    const int PriyaAsksASideShow = 3;

    /// <summary>
    /// Read through ScreenManager on every use, so it follows whichever table is on screen, which
    /// is Silver in the background-table test.
    /// </summary>
    static GamePlayScreen Table
    {
        get { return (GamePlayScreen)ScreenManager.screens[ScreenEnum.GamePlayScreen].ascreen; }
    }

    /// <summary>
    /// Null until the server has seated the player; Seated and several tests wait for it to become
    /// non-null.
    /// </summary>
    static Player Me
    {
        get { return TeenPattiFactory.game.mySittedPlayer; }
    }

    static bool MyTurn
    {
        get
        {
            // Me is checked first so playerId is never read from null; the ChaalUI at local zero
            // means the move bar has come up, so the buttons clicked next are in place.
            return Me != null && TeenPattiFactory.game.joinTable.gamedata.currentplayerId == Me.playerId
                && Table.ChaalUI.transform.localPosition == Vector3.zero;
        }
    }

    /// <summary>Watching the Bronze table, its GameInfoDialog closed.</summary>
    static GameSession AtTable()
    {
        GameSession game = GameSession.InLobby();
        // Waiting for the daily bonus dialog first means HideAllPopUps removes it, rather than
        // running before it opens and leaving it over Play Now.
        game.Until(() => GameSession.IsOpen(PopUpType.DailyBonusDialog));
        PopUpManager.HideAllPopUps();
        game.Click("PlayNow_Button");
        // Play_Button is looked up on each frame until it exists, since the room screen builds it
        // after Play Now.
        game.Until(() => GameSession.Find("Play_Button") != null);
        game.Click("Play_Button");
        game.Until(() => ScreenManager.currentScreen == ScreenEnum.GamePlayScreen && GameSession.IsOpen(PopUpType.GameInfoDialog));
        game.Click("GameInfoDialog/CloseButton");
        return game;
    }

    /// <summary>Seated on seat 2 with the deal seeded, once no hand is running.</summary>
    static GameSession Seated(int seed)
    {
        GameSession game = AtTable();
        // A seat taken during a hand waits for the next round, so this waits up to 30 s for
        // WAITING before sitting.
        game.Until(() => TeenPattiFactory.game.joinTable.gamedata.gamestate == GameState.WAITING, 30);
        // Set after AtTable, whose new session made this server, so the seed reaches the server
        // the table runs on and fixes the next deal.
        GameSession.Server.Rng = new System.Random(seed);
        game.Click("Seat_2/SitHere_Container");
        game.Until(() => Me != null);
        return game;
    }

    /// <summary>
    /// Watching Bronze, then joined at Silver from its TableScreen row and seated on its seat 2:
    /// Bronze stays joined in the background while Silver shows.
    /// </summary>
    static GameSession SeatedAtSilverWithBronzeBehind()
    {
        GameSession game = AtTable();
        // Opens Silver's table list straight from a Room built here; Bronze is not left, so it
        // stays joined behind.
        ScreenManager.ShowScreen(ScreenEnum.TableScreen, new Room { id = "room-silver", roomName = "Silver" });
        game.Until(() => GameSession.Find("tableDataGO(Clone)/JoinButton") != null);
        game.Click("tableDataGO(Clone)/JoinButton");
        game.Until(() => ScreenManager.currentScreen == ScreenEnum.GamePlayScreen && GameSession.IsOpen(PopUpType.GameInfoDialog));
        game.Click("GameInfoDialog/CloseButton");
        game.Click("Seat_2/SitHere_Container");
        game.Until(() => Me != null);
        // Both channel keys in GameDataMap show that two tables are joined at once; the keys are
        // sorted so the order of joining doesn't matter.
        Assert.Equal(new[] { "channel-bronze-1", "channel-silver-1" }, TeenPattiFactory.GameDataMap.Keys.OrderBy(k => k));
        return game;
    }

    /// <summary>Leaves the table and ends the run.</summary>
    static void Leave(GameSession game)
    {
        // With no joined table there is nothing to leave, and only Dispose runs.
        if (TeenPattiFactory.GameDataMap.Count > 0)
        {
            TeenPattiFactory.game.LeaveRequest();
            // Waits for the map to empty, so the leave is handled before Dispose disconnects.
            game.Until(() => TeenPattiFactory.GameDataMap.Count == 0);
        }
        game.Dispose();
    }

    /// <summary>Waits for the player's turn (the move bar up), makes a move and waits for the turn to pass.</summary>
    static void Move(GameSession game, string button)
    {
        game.Until(() => MyTurn);
        game.Click(button);
        // Either condition ends the wait: the turn passing to someone else, or the player packed
        // even while currentplayerId still names them.
        game.Until(() => TeenPattiFactory.game.joinTable.gamedata.currentplayerId != Me.playerId || Me.playerState == PlayerState.PACKED);
    }

    /// <summary>Sees and plays chaal on each turn until another player asks for a side show.</summary>
    static void ChaalUntilASideShowIsAsked(GameSession game)
    {
        // turn counts only the player's own moves, not other players' turns.
        for (int turn = 0; ; turn++)
        {
            // Waits for whichever comes first, so a side show asked before the player's turn is
            // not missed.
            game.Until(() => MyTurn || GameSession.IsOpen(PopUpType.SideShowDialog));
            if (GameSession.IsOpen(PopUpType.SideShowDialog))
            {
                return;
            }
            // Allows three of the player's own moves (turns 0, 1 and 2) without a side show; the
            // fourth fails.
            Assert.True(turn < 3, "no side show asked");
            // A blind player sees first; waiting for ChaalButton to show keeps Move from clicking
            // before the bar has switched from blind to chaal.
            if (Me.playerState == PlayerState.BLIND)
            {
                game.Click("SeeButton");
                game.Until(() => Shown("ChaalUI/ChaalButton"));
            }
            Move(game, "ChaalButton");
        }
    }

    static bool Shown(string path)
    {
        GameObject go = GameSession.Find(path);
        // activeInHierarchy, so an object under a hidden parent counts as not shown.
        return go != null && go.activeInHierarchy;
    }

    static string NumberOf(PlayerView seat, int card)
    {
        // The sprite name of the Number child of one open card, card 0 to 2.
        return seat.showCards[card].transform.FindChild("Number").GetComponent<UISprite>().spriteName;
    }

    [Fact]
    public void SittingSendsTheProfileChipsAndTakesTheCentreSeat()
    {
        GameSession game = AtTable();
        try
        {
            Assert.Equal("Sit Here", GameSession.Text("Seat_2/SitHere_Container/Label"));
            game.Click("Seat_2/SitHere_Container");
            game.Until(() => Me != null);
            Assert.Equal(2, Me.playerSeatIdx);
            // 50000 is the chips a new profile holds, the same figure the lobby tests read in the
            // lobby.
            Assert.Equal(50000m, Me.amountOnTable);
            // After sitting on seat 2 the player's view is playerViews[3] and no Seat_3 object
            // exists; the seat-4 bot shows on Seat_0 and the seat-1 bot on Seat_2, which fits
            // every seat moving one place: 2→3, 4→0, 1→2.
            Assert.Same(Table.myPlayer, Table.playerViews[3]);
            Assert.True(Table.myPlayer.gameObject.activeSelf);
            Assert.Null(GameSession.Find("Seat_3"));
            Assert.Equal("Priya", GameSession.Text("Seat_0/PlayerContainer/Player/Name"));
            Assert.Equal("Aarav", GameSession.Text("Seat_2/PlayerContainer/Player/Name"));
            Assert.Equal("Please wait for next round", GameSession.Text("NextRoundNotice/Label"));
        }
        finally
        {
            Leave(game);
        }
    }

    [Fact]
    public void WithChipsUnderThreeBootsSittingOpensTheCoinsDialogInstead()
    {
        GameSession game = AtTable();
        try
        {
            // 29 chips is under three boots of 10 (30), the boot being the 10 the countdown test
            // sees taken from 50000.
            GameSession.Server.Command("push playerCoins {\"accountBal\":29}");
            game.Until(() => ProfileData.playerChips == 29m);
            game.Click("Seat_2/SitHere_Container");
            game.Until(() => GameSession.IsOpen(PopUpType.InsufficientCoinsDialog));
            // A short wait gives a seat request, had one gone out, time to land before Me is
            // checked for null.
            game.Wait(0.3);
            Assert.Null(Me);
            Assert.Equal("Sit Here", GameSession.Text("Seat_2/SitHere_Container/Label"));
            game.Click("InsufficientCoinsDialog/BuyBtn");
            // Buy swaps the coins dialog for the in-game shop: both are checked on the same frame.
            game.Until(() => GameSession.IsOpen(PopUpType.IAPInGamePlay) && !GameSession.IsOpen(PopUpType.InsufficientCoinsDialog));
        }
        finally
        {
            Leave(game);
        }
    }

    [Fact]
    public void TheCountdownCollectsTheBootsAndTheCardsAreDealtToEachPlayingSeat()
    {
        GameSession.Server.StartSeconds = 3;
        GameSession game = Seated(PriyaPacks);
        try
        {
            game.Until(() => GameSession.Text("Notification/Text_Label") == "Game Starts in  3 Seconds");
            game.Until(() => GameSession.Text("Notification/Text_Label") == "Collecting Boot Amount");
            game.Until(() => TeenPattiFactory.game.joinTable.gamedata.gamestate == GameState.GAMEISON);
            // "30" is three boots of 10, one from each playing seat, and 349 checks the player's
            // 50000 less their 10.
            game.Until(() => GameSession.Text("PotContainer/PotAmount_Label") == "30");
            game.Until(() => Me.playerState == PlayerState.BLIND);
            // Views 0, 2 and 3 are the two bots and the player; each must show all three card
            // backs.
            foreach (int seat in new[] { 0, 2, 3 })
            {
                GameObject backs = Table.playerViews[seat].BackCardsUI;
                Assert.True(backs.activeInHierarchy);
                Assert.Equal(3, Enumerable.Range(0, 3).Count(i => backs.transform.GetChild(i).gameObject.activeSelf));
            }
            Assert.Equal(49990m, Me.amountOnTable);
            Assert.True(Shown("MyPlayer/PlayerContainer/SeeButton"));
        }
        finally
        {
            Leave(game);
        }
    }

    [Fact]
    public void OnTheTurnTheMoveButtonsComeUpAndSeeTurnsBlindIntoChaal()
    {
        GameSession game = Seated(PriyaPacks);
        try
        {
            game.Until(() => MyTurn);
            Assert.True(Shown("ChaalUI/BlindButton"));
            Assert.False(Shown("ChaalUI/ChaalButton"));
            Assert.True(Shown("ChaalUI/DeActiveSideShowButton"));
            Assert.False(Shown("ChaalUI/ShowButtonActive"));
            // The stake on the bar starts at lastBlindAmt; Plus doubles it and Minus brings it
            // back.
            string stake = TeenPattiFactory.game.joinTable.gamedata.lastBlindAmt.ToString();
            Assert.Equal(stake, GameSession.Text("ChaalUI/BetAmount"));
            game.Click("PlusButton");
            Assert.Equal((2 * decimal.Parse(stake)).ToString(), GameSession.Text("ChaalUI/BetAmount"));
            game.Click("MinusButton");
            Assert.Equal(stake, GameSession.Text("ChaalUI/BetAmount"));

            game.Click("SeeButton");
            game.Until(() => NumberOf(Table.myPlayer, 0) != "");
            // Both sides are sorted, so the order in which the cards lie is not asserted; with
            // seed 1 the player holds 10, J and 3.
            Assert.Equal(new[] { "10", "J", "3" }.OrderBy(n => n), Enumerable.Range(0, 3).Select(i => NumberOf(Table.myPlayer, i)).OrderBy(n => n));
            Assert.Equal(PlayerState.CHAAL, Me.playerState);
            Assert.True(Shown("ChaalUI/ChaalButton"));
            Assert.False(Shown("ChaalUI/BlindButton"));

            decimal chips = Me.amountOnTable;
            decimal pot = TeenPattiFactory.game.joinTable.gamedata.totalPotAmount;
            Move(game, "ChaalButton");
            // The notice, the player's chips and the pot must all agree on the same 20.
            game.Until(() => GameSession.Text("Notification/Text_Label") == "Guest User played a chaal of 20 chips");
            Assert.Equal(chips - 20, Me.amountOnTable);
            Assert.Equal(pot + 20, TeenPattiFactory.game.joinTable.gamedata.totalPotAmount);
        }
        finally
        {
            Leave(game);
        }
    }

    [Fact]
    public void PackingLeavesTheHandToTheOthersAndTheLastOneLeftIsPaidThePot()
    {
        GameSession game = Seated(PriyaPacks);
        try
        {
            // bot-bronze-1 is the seat-1 bot, named as the winner at 407.
            Player aarav = TeenPattiFactory.game.joinTable.players["bot-bronze-1"];
            decimal paid = 0;
            // Each turn event records that bot's chips plus the pot, so the last record before the
            // win is what it should hold once the whole pot is paid to it.
            TeenPattiEvents.OnTurn += (player, move, bet, sideShow) => paid = aarav.amountOnTable + TeenPattiFactory.game.joinTable.gamedata.totalPotAmount;
            Move(game, "PackButton");
            Assert.Equal("PACKED", GameSession.Text("MyPlayer/PlayerContainer/Waiting/Label"));
            game.Until(() => GameSession.Text("Notification/Text_Label") == "Aarav wins the game");
            // bot-bronze-2 packed on its own move, leaving the seat-1 bot alone once the player
            // had packed.
            Assert.Equal(PlayerState.PACKED, TeenPattiFactory.game.joinTable.players["bot-bronze-2"].playerState);
            Assert.Equal(paid, aarav.amountOnTable);
            // Seat_2 is the view that shows the seat-1 bot.
            Assert.Equal("Winner", GameSession.Text("Seat_2/PlayerContainer/WinLabel/Label"));
            game.Until(() => GameSession.Text("NextRoundNotice/Label") == "Please wait for the next round");
        }
        finally
        {
            Leave(game);
        }
    }

    [Fact]
    public void WithTwoLeftAShowEndsTheHandWithBothHandsOpenAndTheBetterOneWins()
    {
        GameSession game = Seated(PriyaPacks);
        try
        {
            // Plays blind until the show button is active; on each earlier turn the side show
            // button must stay inactive.
            for (int turn = 0; ; turn++)
            {
                game.Until(() => MyTurn);
                if (Shown("ChaalUI/ShowButtonActive"))
                {
                    break;
                }
                Assert.True(turn < 3, "no show offered");
                Assert.True(Shown("ChaalUI/DeActiveSideShowButton"));
                Move(game, "BlindButton");
            }
            // The show is offered with two players left, bot-bronze-2 having packed.
            Assert.Equal(PlayerState.PACKED, TeenPattiFactory.game.joinTable.players["bot-bronze-2"].playerState);
            Assert.False(Shown("ChaalUI/SideShowButton"));
            game.Click("ShowButtonActive");
            game.Until(() => GameSession.Text("Seat_2/PlayerContainer/WinLabel/Label") == "Colour");
            // The winner's open cards in view 2, sorted before comparing.
            Assert.Equal(new[] { "4", "7", "K" }, Enumerable.Range(0, 3).Select(i => NumberOf(Table.playerViews[2], i)).OrderBy(n => n));
            Assert.True(Table.myPlayer.showOpenCardsUI.activeSelf);
            Assert.True(Table.playerViews[2].showOpenCardsUI.activeSelf);
            game.Until(() => GameSession.Text("Notification/Text_Label") == "Aarav wins the game");
            game.Until(() => GameSession.Text("NextRoundNotice/Label") == "Please wait for the next round");
            // After the notices the table goes on to deal the next hand.
            game.Until(() => TeenPattiFactory.game.joinTable.gamedata.gamestate == GameState.CARDTOBEDISTRIB);
        }
        finally
        {
            Leave(game);
        }
    }

    [Fact]
    public void ASideShowAskedByAnotherPlayerIsAcceptedFromItsDialogAndTheLoserPacks()
    {
        GameSession game = Seated(PriyaAsksASideShow);
        try
        {
            ChaalUntilASideShowIsAsked(game);
            Assert.Equal("Priya requested a Side Show", GameSession.Text("SideShowDialog/Info"));
            game.Click("AcceptBtn");
            game.Until(() => !GameSession.IsOpen(PopUpType.SideShowDialog));
            // Accepting opens the asker's cards in view 0; the player's hand opens beside them.
            game.Until(() => Table.playerViews[0].showOpenCardsUI.activeSelf);
            Assert.Equal(new[] { "9", "9", "K" }, Enumerable.Range(0, 3).Select(i => NumberOf(Table.playerViews[0], i)).OrderBy(n => n));
            Assert.True(Table.myPlayer.showOpenCardsUI.activeSelf);
            // The player's king high loses the compare and the server packs them.
            game.Until(() => Me.playerState == PlayerState.PACKED);
            Assert.Equal("PACKED", GameSession.Text("MyPlayer/PlayerContainer/Waiting/Label"));
        }
        finally
        {
            Leave(game);
        }
    }

    [Fact]
    public void ADeclinedSideShowShowsNoCardsAndTheHandGoesOn()
    {
        GameSession game = Seated(PriyaAsksASideShow);
        try
        {
            ChaalUntilASideShowIsAsked(game);
            game.Click("DeclineBtn");
            game.Until(() => !GameSession.IsOpen(PopUpType.SideShowDialog));
            game.Until(() => GameSession.Text("Notification/Text_Label") == "Guest User denied the side show");
            game.Until(() => MyTurn);
            // After a decline the player is still in chaal and the asker's cards stay closed.
            Assert.Equal(PlayerState.CHAAL, Me.playerState);
            Assert.False(Table.playerViews[0].showOpenCardsUI.activeSelf);
        }
        finally
        {
            Leave(game);
        }
    }

    [Fact]
    public void EveryoneInTheSitOutListIsOnBreakThoughThePlayerIsListedFirst()
    {
        GameSession game = Seated(PriyaPacks);
        try
        {
            // The player is listed first among sit-outs and the bot appears in both lists; both
            // must end ONBREAK, so every entry of the list is read.
            GameSession.Server.Command("push gamePlayers {\"channelId\":\"channel-bronze-1\",\"inactivePlayers\":[\"bot-bronze-2\"],"
                + "\"sitoutPlayers\":[\"" + Me.playerId + "\",\"bot-bronze-2\"]}");
            game.Until(() => Me.playerState == PlayerState.ONBREAK);
            Assert.True(Shown("ResumeGame_Btn"));
            Assert.Equal(PlayerState.ONBREAK, TeenPattiFactory.game.joinTable.players["bot-bronze-2"].playerState);
        }
        finally
        {
            Leave(game);
        }
    }

    [Fact]
    public void WhenTheTurnTimerRunsOutThePlayerIsSatOut()
    {
        GameSession.Server.TurnSeconds = 2;
        GameSession game = Seated(PriyaPacks);
        try
        {
            game.Until(() => MyTurn);
            // The turn timer has to show before the turn runs out.
            game.Until(() => Table.myPlayer.timer.activeSelf);
            game.Until(() => Me.playerState == PlayerState.ONBREAK);
            game.Until(() => GameSession.Text("MyPlayer/PlayerContainer/Waiting/Label") == "ON BREAK");
            Assert.True(Shown("ResumeGame_Btn"));
            // On break, Resume takes the place of Sit Out.
            Assert.False(Shown("SitOut_Btn"));
        }
        finally
        {
            Leave(game);
        }
    }

    [Fact]
    public void BroadcastsOfAJoinedTableInTheBackgroundLeaveTheShownTableAlone()
    {
        GameSession game = SeatedAtSilverWithBronzeBehind();
        try
        {
            // Kept before the pushes so Bronze's own state can be read while Silver is shown.
            TeenPattiGamePlay bronze = TeenPattiFactory.GameDataMap["channel-bronze-1"];
            game.Until(() => MyTurn, 30);
            UISprite ring = Table.myPlayer.timer.GetComponent<UISprite>();
            // Waits until the ring has run below 0.8, so a restart to full would show at 565.
            game.Until(() => ring.fillAmount < 0.8f);
            float left = ring.fillAmount;
            decimal pot = TeenPattiFactory.game.joinTable.gamedata.totalPotAmount;
            // Three pushes all on Bronze's channel: a turn passing to bot-bronze-2, a new player
            // seated, and a side show status that sets the pot to 999.
            GameSession.Server.Command("push playerTurn {\"channelId\":\"channel-bronze-1\",\"playerId\":\"bot-bronze-1\",\"playerName\":\"Aarav\","
                + "\"buyInAmount\":4990,\"showCard\":false,\"nextPlayerMove\":\"bot-bronze-2\",\"ofAmount\":10,\"moveType\":\"BLIND\","
                + "\"updatedPotAmount\":[30],\"lastBlindAmt\":10,\"lastChaalAmt\":20,\"sideShowEnable\":false}");
            GameSession.Server.Command("push playerSeated {\"channelId\":\"channel-bronze-1\",\"playerId\":\"guest-vikram\",\"playerName\":\"Vikram\","
                + "\"playerAvatarId\":4,\"playerSeatIndex\":0,\"buyInAmount\":500,\"playerState\":\"NONE\"}");
            GameSession.Server.Command("push sideShowStatus {\"channelId\":\"channel-bronze-1\",\"message\":\"Priya asked Aarav for a side show\","
                + "\"requesterId\":\"bot-bronze-2\",\"responderId\":\"bot-bronze-1\",\"animate\":true,\"updatedPotAmount\":[999],"
                + "\"params\":{\"channelId\":\"channel-bronze-1\"}}");
            // The notices shown while Bronze (and then Silver) handle them.
            List<string> notices = new List<string>();
            game.Until(() =>
            {
                notices.Add(GameSession.Text("Notification/Text_Label"));
                // A Bronze pot of 999 shows the last push was handled; more than 30 samples give
                // frames enough for a wrongly shown notice to be caught.
                return bronze.joinTable.gamedata.totalPotAmount == 999m && notices.Count > 30;
            });
            // Bronze keeps its own state: the turn passed on and the new player is seated there.
            Assert.Equal("bot-bronze-2", bronze.joinTable.gamedata.currentplayerId);
            Assert.True(bronze.joinTable.players.ContainsKey("guest-vikram"));
            // Silver's pot, turn timer, seats and notices are its own.
            Assert.Equal(pot, TeenPattiFactory.game.joinTable.gamedata.totalPotAmount);
            Assert.True(ring.fillAmount <= left, "the turn timer restarted");
            // No Silver view may carry the name of the player seated at Bronze.
            Assert.DoesNotContain(Table.playerViews, v => v.playerName.text == "Vikram");
            Assert.DoesNotContain("Aarav played a blind of 10 chips", notices);
        }
        finally
        {
            game.Dispose();
        }
    }
}
