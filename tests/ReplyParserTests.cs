/*
 * Feeds the reply parsers JSON strings shaped like the server's replies and checks the fields they
 * fill, both on the parsed object and in the static ProfileData and PlayerLocalData they also
 * write. Each test builds a parser straight from a string, so no session or scene is involved, and
 * the constructor resets the shared static state before each one. Login and JoinReply hold full
 * replies that several tests reuse. Some tests cut one field out with Replace to show that the
 * parser then throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The reply parsers that the jobs rest on, fed replies shaped as the server sends them.</summary>
public class ReplyParserTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test: it resets the
    /// loop state and sets the local player id to the token that the replies below use.
    /// </summary>
    public ReplyParserTests()
    {
        PlayerLoop.Reset();
        ProfileData.playerId = "tok-1";
    }

    /// <summary>
    /// These are JSON numbers, yet port is expected back as the string "3010" and coins as the
    /// decimal 1500.
    /// </summary>
    const string Login = "{\"status\":true,\"host\":\"127.0.0.1\",\"port\":3010,\"coins\":1500,\"hourlyBonusRemainingTime\":12.5,"
        + "\"player\":{\"playerName\":\"Guest User\",\"playerAvatarId\":4,\"playerToken\":\"tok-1\",\"isHourlyBonusCollected\":false,"
        + "\"isDailyBonusCollected\":true,\"playerRefForAdmin\":\"R77\"},"
        + "\"dailyBonusValue\":{\"status\":true,\"coins\":2000},\"hourlyBonusValue\":{\"status\":true,\"coins\":100}}";

    [Fact]
    public void LoginDataFillsTheProfileAndConnector()
    {
        string named = null;
        // The handler copies ProfileData.playerName at the moment UpdatePlayerName fires, so the
        // later check proves the name was stored before the event was raised.
        Action handler = () => named = ProfileData.playerName;
        TeenPattiEvents.UpdatePlayerName += handler;
        try
        {
            LoginData data = new LoginData(Login);
            Assert.True(data.status);
            Assert.Equal("127.0.0.1", data.host);
            Assert.Equal("3010", data.port);
        }
        finally
        {
            // The event is static, so removing the handler in finally stops it from firing in
            // later tests even when an assertion in the try fails.
            TeenPattiEvents.UpdatePlayerName -= handler;
        }
        Assert.Equal("Guest User", named);
        Assert.Equal(1500m, ProfileData.playerChips);
        Assert.Equal(12.5f, ProfileData.hourlyBonusRemainingTime);
        Assert.Equal(4, ProfileData.avatarID);
        Assert.Equal(4, PlayerLocalData.AvtarId);
        Assert.False(ProfileData.hourlyBonusCollected);
        Assert.True(ProfileData.dailyBonusCollected);
        // The bonus amounts come from the nested dailyBonusValue and hourlyBonusValue objects,
        // 2000 and 100 here, not from the top-level coins of 1500.
        Assert.Equal(2000m, ProfileData.dailyBonusAmount);
        Assert.Equal(100m, ProfileData.HourlyBonusAmount);
        Assert.Equal("R77", ProfileData.playerRefId);
    }

    [Fact]
    public void RefusedLoginKeepsOnlyTheInfo()
    {
        LoginData data = new LoginData("{\"status\":false,\"info\":\"Invalid token\"}");
        Assert.False(data.status);
        Assert.Equal("Invalid token", data.info);
        // When status is false the parser keeps info and leaves host unset.
        Assert.Null(data.host);
    }

    [Fact]
    public void ParsersThrowOnAMissingRequiredField()
    {
        // Each reply lacks one field that its parser needs: port, code, rooms and tableBlindLimit.
        // ThrowsAny accepts any exception type.
        Assert.ThrowsAny<Exception>(() => new LoginData(Login.Replace("\"port\":3010,", "")));
        Assert.ThrowsAny<Exception>(() => new MultipleLoginData("{\"status\":true,\"info\":\"ok\"}"));
        Assert.ThrowsAny<Exception>(() => new RoomData("{\"status\":true}"));
        Assert.ThrowsAny<Exception>(() => new JoinTable(JoinReply.Replace("\"tableBlindLimit\":4,", "")));
    }

    [Fact]
    public void PlayerTableLeaveDataReadsTheUsualLeaveReplyWithoutAChannel()
    {
        PlayerTableLeaveData data = new PlayerTableLeaveData("{\"status\":true,\"info\":\"leave Successful\",\"playerId\":\"tok-1\"}");
        Assert.Equal("tok-1", data.playerId);
        // A leave reply without channelId still parses, and channelID is left null instead of the
        // parse throwing.
        Assert.Null(data.channelID);
    }

    [Fact]
    public void MultipleLoginDataReadsCodeAndInfo()
    {
        MultipleLoginData data = new MultipleLoginData("{\"status\":true,\"code\":5002,\"info\":\"You are already logged in\"}");
        Assert.True(data.status);
        // The numeric code 5002 is read into a string.
        Assert.Equal("5002", data.code);
        Assert.Equal("You are already logged in", data.info);
    }

    [Fact]
    public void RoomDataReadsEachRoom()
    {
        RoomData data = new RoomData("{\"status\":true,\"rooms\":[{\"_id\":\"r1\",\"roomName\":\"Room1\",\"bootAmount\":5,\"minAllowed\":10,"
            + "\"maxAllowed\":150,\"maxPlayer\":5,\"chaalLimit\":100,\"potLimit\":200,\"blindLimit\":4,\"tableInstance\":1,\"playingPlayers\":3}]}");
        Room room = Assert.Single(data.rooms);
        Assert.Equal("r1", room.id);
        // The room's minAllowed and maxAllowed fill minBuyIn and maxBuyIn, _id fills id, and
        // playingPlayers fills onlinePlayerCount.
        Assert.Equal(10, room.minBuyIn);
        Assert.Equal(150, room.maxBuyIn);
        Assert.Equal(200, room.potLimit);
        Assert.Equal(3, room.onlinePlayerCount);
        Assert.Equal("No rooms", new RoomData("{\"status\":false,\"info\":\"No rooms\"}").info);
    }

    [Fact]
    public void TableDataReadsChannelsAsTables()
    {
        TableData data = new TableData("{\"status\":true,\"channels\":[{\"_id\":\"c1\",\"roomTypeRef\":\"r1\",\"tableName\":\"T1\",\"bootAmount\":5,"
            + "\"minAllowed\":10,\"maxAllowed\":150,\"maxPlayer\":5,\"chaalLimit\":100,\"potLimit\":200,\"blindLimit\":4,\"watchingPlayers\":0,"
            + "\"playingPlayers\":2,\"isTableFull\":false,\"tableStatus\":\"waiting\",\"numberOfRoundsPlayed\":7,\"gapBWRounds\":5}]}");
        Table table = Assert.Single(data.tables);
        Assert.Equal("T1", table.tableName);
        Assert.Equal(2, table.playingPlayers);
        Assert.Equal(7, table.numberofroundsplayed);
        // status is read as a boolean, so the string "yes" raises FormatException.
        Assert.Throws<FormatException>(() => new TableData("{\"status\":\"yes\"}"));
    }

    /// <summary>
    /// The reply has two seats: tok-1 matches the id set in the constructor and carries cards,
    /// while bot-1 has no cards field.
    /// </summary>
    const string JoinReply = "{\"channelId\":\"c1\",\"gameData\":{\"playerId\":\"tok-1\",\"playerMoveId\":\"bot-1\",\"dealerID\":\"bot-2\","
        + "\"buyInLimit\":500,\"potAmount\":[100,50],\"channelStatus\":\"gameIsOn\"},\"timeToStart\":5,\"timeForEachPlayer\":20,"
        + "\"bootAmount\":10,\"lastChaalAmt\":20,\"lastBlindAmt\":10,\"tableBlindLimit\":4,\"remainingMoveTime\":9,\"sideshowEnable\":true,"
        + "\"minBuyInAmount\":100,\"tablePositions\":["
        + "{\"playerId\":\"tok-1\",\"playerName\":\"Me\",\"buyInAmount\":300,\"channelId\":\"c1\",\"cards\":[{\"hands\":7,\"type\":\"H\"},{\"hands\":\"K\",\"type\":\"C\"}],"
        + "\"playerSeatIndex\":1,\"playerState\":\"blind\",\"playerAvatarId\":2,\"roundStartBuyIn\":40},"
        + "{\"playerId\":\"bot-1\",\"playerName\":\"Bot\",\"buyInAmount\":250,\"playerSeatIndex\":4,\"playerState\":\"chaal\",\"playerAvatarId\":3,\"roundStartBuyIn\":250}]}";

    [Fact]
    public void JoinTableReadsGameDataAndPlayers()
    {
        JoinTable table = new JoinTable(JoinReply);
        Assert.Equal("c1", table.channelid);
        // totalPotAmount sums the potAmount array: 100 + 50 = 150.
        Assert.Equal(150m, table.gamedata.totalPotAmount);
        Assert.Equal(GameState.GAMEISON, table.gamedata.gamestate);
        // remainingExtraTime takes remainingMoveTime, 9, while channelStatus is gameIsOn. The last
        // assertion shows it is 0 once the status is waiting.
        Assert.Equal(9, table.remainingExtraTime);
        Assert.True(table.sideshowEnableAfterReconnect);
        Player me = table.players["tok-1"];
        // Each card is written as hands followed by type, joined in order: 7 + H + K + C gives
        // "7HKC", whether hands arrives as a number or a string.
        Assert.Equal("7HKC", me.cards);
        Assert.Equal(PlayerState.BLIND, me.playerState);
        // The result is 100, not this player's buyInAmount of 300 or roundStartBuyIn of 40.
        Assert.Equal(100m, me.initBuyInAmount);
        Assert.Equal(PlayerState.CHAAL, table.players["bot-1"].playerState);
        // bot-1 sends no cards, so its cards stay null.
        Assert.Null(table.players["bot-1"].cards);
        Assert.Equal(0, new JoinTable(JoinReply.Replace("gameIsOn", "waiting")).remainingExtraTime);
    }
}
