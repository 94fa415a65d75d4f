/*
 * Exercises the client's networking end to end: each test starts a lobby session through
 * GameSession.InLobby, then issues calls through TeenPattiFactory.api or pushes from
 * GameSession.Server.Command, and polls with game.Until until the expected reply, broadcast effect
 * or UI state appears. Replies come back in callbacks that assign captured locals, so each wait is
 * on that local changing before the test reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;
using UnityEngine;
using Xunit;

/// <summary>The client's network layer (OnlinePomeloAPIs, API, the HTTP and Pomelo clients) against the server stand-in.</summary>
public class NetworkTests
{
    [Fact]
    public void RailsRegistrationGateConnectorAndABroadcastReachItsHandler()
    {
        using (GameSession game = GameSession.InLobby())
        {
            // The start registered over HTTP, verified the token at the gate and entered the connector.
            Assert.Equal("Guest User", GameSession.Server.Accounts[PlayerLocalData.PlayerToken].Name);
            // The start registered playerCoins; a pushed broadcast reaches it through EventProcessor.
            GameSession.Server.Command("push playerCoins {\"accountBal\":1234}");
            game.Until(() => ProfileData.playerChips == 1234m);

            // A refused connection gives the callback null and shows the no-internet dialog.
            string reply = "unset";
            // Port 1 on the server address is used as a port with nothing listening, so the
            // request fails to connect.
            TeenPattiFactory.api.RailsRequest(RailsFactory.Maintenance(), "GET", "http://" + GameSession.Address + ":1/getGameState", text => reply = text);
            game.Until(() => reply == null);
            Assert.True(GameSession.IsOpen(PopUpType.NOInternetSplashScreenDialog));
        }
    }

    [Fact]
    public void ConnectorStillAnswersAfterMoreThan127Requests()
    {
        using (GameSession game = GameSession.InLobby())
        {
            // 140 goes past the 127 in the test's name, and each reply must arrive within the
            // limit of 3 given to Until before the next request is sent.
            for (int i = 0; i < 140; i++)
            {
                // Reset on each pass so the wait only succeeds on this request's own reply.
                JsonObject reply = null;
                TeenPattiFactory.api.Request(API_ROUTES.GET_ALL_ROOMS, r => reply = r, JsonFactory.GetAllRooms());
                game.Until(() => reply != null, 3);
            }
        }
    }

    [Fact]
    public void BroadcastsRegisteredRightAfterConnectingAgainReachTheirHandlers()
    {
        using (GameSession game = GameSession.InLobby())
        {
            // As the lobby's login does: connect to the connector, then register at once.
            bool connected = false;
            TeenPattiFactory.api.InitializePomelo(GameSession.Address, GameSession.Server.ConnectorPort.ToString(), () => connected = true);
            // The handler is registered before the connect callback has fired, and the test checks
            // that it still receives the push once the connection completes.
            TeenPattiFactory.api.BroadcastRegistration("playerCoins", TeenPattiGamePlay.OnMoneyHandler);
            game.Until(() => connected);
            GameSession.Server.Command("push playerCoins {\"accountBal\":4321}");
            game.Until(() => ProfileData.playerChips == 4321m);
        }
    }

    [Fact]
    public void ServerListsRoomsJoinsSeatsAndDealsAHand()
    {
        using (GameSession game = GameSession.InLobby())
        {
            RoomData rooms = null;
            TeenPattiFactory.api.Request(API_ROUTES.GET_ALL_ROOMS, reply => rooms = new RoomData(reply.ToString()), JsonFactory.GetAllRooms());
            game.Until(() => rooms != null);
            // Picks the room with the lowest minBuyIn; PlayerSeated below buys in at three times
            // that amount.
            Room room = rooms.rooms.OrderBy(r => r.minBuyIn).First();

            TableData tables = null;
            TeenPattiFactory.api.Request(API_ROUTES.GET_ALL_TABLES, reply => tables = new TableData(reply.ToString()), JsonFactory.GetTableDetail(room.id));
            game.Until(() => tables != null);

            List<string> broadcasts = new List<string>();
            TeenPattiFactory.api.BroadcastRegistration("gameStarted", body => broadcasts.Add("gameStarted"));
            TeenPattiFactory.api.BroadcastRegistration("playerTurn", body => broadcasts.Add("playerTurn " + body["playerId"]));
            JoinTable joined = null;
            TeenPattiFactory.api.Request(API_ROUTES.JOIN_CHANNEL_ROUTE, reply => joined = new JoinTable(reply.ToString()),
                JsonFactory.GetJoinTableData(tables.tables[0].id, ProfileData.playerId, ProfileData.avatarID, ProfileData.playerName, true));
            game.Until(() => joined != null);
            // The join reply already lists two players, so a free seat has to be searched for.
            Assert.Equal(2, joined.players.Count);

            // First seat index from 0 to 4 that no joined player holds; with players at seats 0
            // and 2 this gives 1.
            int freeSeat = Enumerable.Range(0, 5).First(seat => joined.players.Values.All(p => p.playerSeatIdx != seat));
            JsonObject seated = null;
            TeenPattiFactory.api.Request(API_ROUTES.PLAYER_SEATED, reply => seated = reply,
                JsonFactory.PlayerSeated(joined.channelid, freeSeat, ProfileData.playerId, room.minBuyIn * 3, ProfileData.playerName));
            game.Until(() => seated != null);
            // The status value is lower-cased before the compare, so both True and true pass.
            Assert.Equal("true", seated["status"].ToString().ToLower());
            // Seating should start a hand: waits up to 20 for gameStarted and at least one
            // playerTurn, as collected by the handlers registered before joining.
            game.Until(() => broadcasts.Contains("gameStarted") && broadcasts.Any(b => b.StartsWith("playerTurn")), 20);
        }
    }
}
