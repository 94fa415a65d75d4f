/*
 * Builds canned server replies as SimpleJson JsonObjects so the game can run without a server.
 * Most methods write a JSON literal, pick a variant through an int argument in a switch, and
 * deserialize it, so each call returns a new object. Several replies splice in the channel id of
 * the currently joined table, read from TeenPattiFactory.game.joinTable, so those methods need a
 * joined table before they are called. OfflinePomeloAPIs calls these methods for each request
 * route and broadcast it fakes.
 */
using SimpleJson;
using HTTP;

public static class FakeDataFactory
{
    /// <summary>
    /// Type 0 yields a success reply with host and port fields. Types 1 to 4 all yield the same
    /// failure, with status false and an info message. Any other type returns an empty object with
    /// no status key. The object is built with Add calls rather than parsed.
    /// </summary>
    public static JsonObject GetFailedLoginData(int type)
    {
        JsonObject jObj = new JsonObject();
        string jsonString = "{status : false}";
        switch (type)
        {
            // Only this case reports status true; OfflinePomeloAPIs asks for type 0 on the
            // verifyLoginDetail route.
            case 0:
                jsonString = "{\"status\":\"true\",\"host\":\"offline server\",\"port\":3050}";
                jObj.Add("status", true);
                jObj.Add("host", "Offline server");
                jObj.Add("port", 3050);
                break;
            case 1:
                jObj.Add("status", false);
                jObj.Add("info", "No connector available, please inform admin !!");
                break;
            case 2:
                jObj.Add("status", false);
                jObj.Add("info", "No connector available, please inform admin !!");
                break;
            case 3:
                jObj.Add("status", false);
                jObj.Add("info", "No connector available, please inform admin !!");
                break;
            case 4:
                jObj.Add("status", false);
                jObj.Add("info", "No connector available, please inform admin !!");
                break;
            default:
                break;
        }
        return jObj;
    }
    /// <summary>
    /// Only type 1 has data: a success reply with a rooms array of six entries, each with a boot
    /// amount, buy-in range, and player and bet limits. Types 2, 3 and any other value return an
    /// empty JsonObject.
    /// </summary>
    public static JsonObject GetAllRoomData(int type)
    {
        JsonObject jObj = new JsonObject();
        string jsonString = "{status : false}";
        switch (type)
        {
            case 1:
				jsonString = "{\"status\":true,\"rooms\":[{\"_id\":\"564c57cb0e4fb90d16ed9edf\",\"roomName\":\"room100\",\"bootAmount\":100,\"minAllowed\":2000,\"maxAllowed\":20000,\"maxPlayer\":6,\"chaalLimit\":6,\"potLimit\":5000,\"blindLimit\":3,\"__v\":0,\"tableInstance\":3},{\"_id\":\"564c57cb0e4fb90d16ed9edd\",\"roomName\":\"room25naan\",\"bootAmount\":25,\"minAllowed\":500,\"maxAllowed\":5000,\"maxPlayer\":7,\"chaalLimit\":8,\"potLimit\":5000,\"blindLimit\":3,\"__v\":0,\"tableInstance\":3},{\"_id\":\"564c57cb0e4fb90d16ed9ee0\",\"roomName\":\"room200\",\"bootAmount\":200,\"minAllowed\":4000,\"maxAllowed\":40000,\"maxPlayer\":6,\"chaalLimit\":6,\"potLimit\":5000,\"blindLimit\":3,\"__v\":0,\"tableInstance\":3},{\"_id\":\"564c57cb0e4fb90d16ed9ee2\",\"roomName\":\"room1000\",\"bootAmount\":1000,\"minAllowed\":20000,\"maxAllowed\":200000,\"maxPlayer\":6,\"chaalLimit\":6,\"potLimit\":5000,\"blindLimit\":3,\"__v\":0,\"tableInstance\":3},{\"_id\":\"564c57cb0e4fb90d16ed9ee1\",\"roomName\":\"room500\",\"bootAmount\":500,\"minAllowed\":10000,\"maxAllowed\":100000,\"maxPlayer\":6,\"chaalLimit\":6,\"potLimit\":5000,\"blindLimit\":3,\"__v\":0,\"tableInstance\":3},{\"_id\":\"564c57cb0e4fb90d16ed9ede\",\"roomName\":\"room50\",\"bootAmount\":50,\"minAllowed\":1000,\"maxAllowed\":10000,\"maxPlayer\":6,\"chaalLimit\":6,\"potLimit\":10000,\"blindLimit\":3,\"__v\":0,\"tableInstance\":3}]}";
                jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
                break;
            case 2:
                break;
            case 3:
                break;
        }

        return jObj;
    }
    /// <summary>
    /// Type 1 gives a channel list in the shape TableData reads. Each of its three tables carries
    /// every key TableData parses, from _id and roomTypeRef through tableStatus,
    /// numberOfRoundsPlayed and gapBWRounds. Types 2 to 5 give success replies that carry only an
    /// info message, and other types return an empty object.
    /// </summary>
    public static JsonObject GetAllTableData(int type)
    {
        JsonObject jObj = new JsonObject();
        string jsonString = "{status : false}";
        switch (type)
        {
            case 1:
                jsonString = "{\"status\":true,\"channels\":[{\"_id\":\"5654b6badab41fda11000d8e\",\"roomTypeRef\":\"5650aaddff6d137426505530\",\"tableName\":\"room200*Cartwheel\",\"bootAmount\":200,\"minAllowed\":4000,\"maxAllowed\":40000,\"maxPlayer\":6,\"chaalLimit\":6,\"potLimit\":40000,\"blindLimit\":3,\"__v\":0,\"watchingPlayers\":0,\"playingPlayers\":0,\"isTableFull\":false,\"numberOfRoundsPlayed\":0,\"gapBWRounds\":10,\"tableStatus\":\"WAITING\"},{\"_id\":\"5654b6badab41fda11000d8d\",\"roomTypeRef\":\"5650aaddff6d137426505530\",\"tableName\":\"room200*BlackEye\",\"bootAmount\":200,\"minAllowed\":4000,\"maxAllowed\":40000,\"maxPlayer\":6,\"chaalLimit\":6,\"potLimit\":40000,\"blindLimit\":3,\"__v\":0,\"numberOfRoundsPlayed\":0,\"gapBWRounds\":10,\"tableStatus\":\"WAITING\",\"watchingPlayers\":0,\"playingPlayers\":0,\"isTableFull\":false},{\"_id\":\"5654b6badab41fda11000d8c\",\"roomTypeRef\":\"5650aaddff6d137426505530\",\"tableName\":\"room200*Andromeda\",\"bootAmount\":200,\"minAllowed\":4000,\"maxAllowed\":40000,\"maxPlayer\":6,\"chaalLimit\":6,\"potLimit\":40000,\"blindLimit\":3,\"__v\":0,\"numberOfRoundsPlayed\":0,\"gapBWRounds\":10,\"tableStatus\":\"WAITING\",\"watchingPlayers\":0,\"playingPlayers\":0,\"isTableFull\":false}]}";
                jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
                break;
            case 2:
                jsonString = "{\"status\":true,\"info\":\"Player joined into room !!\"}";
                jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
                break;
            case 3:
                jsonString = "{\"status\":true,\"info\":\"Channel subscribed !!\"}";
                jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
                break;
            case 4:
                jsonString = "{\"status\":true,\"info\":\"Player watching the channel !!\"}";
                jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
                break;
            case 5:
                jsonString = "{\"status\":true,\"info\":\"Player left channel !!\"}";
                jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
                break;
            default:
                break;
        }
        return jObj;
    }
    /// <summary>
    /// Unlike the other builders, this returns text rather than a JsonObject. The parsed fixture is
    /// serialized again in the shape UserProfile reads: status true, an info message and a nested
    /// playerInfo object. OfflinePomeloAPIs.RailsRequest passes this string to its callback.
    /// </summary>
    public static string GetRegistation()
    {
        JsonObject jObj = new JsonObject();
        string jsonString = "{status : false}";

        jsonString = "{\"status\":true,\"info\":\"New user information saved on server\",\"playerInfo\":{\"__v\":0,\"playerPassword\":\"1234\",\"playerAvatarId\":\"3\",\"playerMobile\":5550100100,\"playerEmail\":\"player@mail.example\",\"playerName\":\"Ravi\",\"playerId\":\"EJSWINYNe\",\"_id\":\"564de1e28369333a23677a4a\",\"isEnabled\":false}}";
        jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
        return jObj.ToString();
    }

    /// <summary>
    /// The given channelId is copied between quotes into the JSON text without escaping, so it must
    /// not contain a quote or backslash. The reply pairs table settings with a gameData block and a
    /// tableData block that holds three players in the WAITING state.
    /// </summary>
    public static JsonObject GetJoinTable(string channelId)
    {
        JsonObject jObj = new JsonObject();
        string jsonString = "{status : false}";
        jsonString = "{\"channelId\":\"" + channelId + "\",\"tableName\":\"Dummy\",\"bootAmount\":200,\"minAllowed\":4000,\"maxAllowed\":40000,\"maxPlayer\":6,\"chaalLimit\":6,\"potLimit\":40000,\"blindLimit\":3,\"gameData\":{\"playerId\":\"AbcXyz1\",\"currentPlayerId\":\"2\",\"dealerID\":0,\"potAmount\":1500,\"gameState\":\"IDLE\",\"currentBetAmount\":1000,\"time\":15},\"tableData\":{\"players\":[{\"playerId\":\"AbcXyz1\",\"playerAvatarId\":3,\"playerName\":\"Kiran\",\"chips\":100000,\"tableChips\":5000,\"sitId\":1,\"playerState\":\"WAITING\",\"cards\":\"\"},{\"playerId\":\"AbcXyz2\",\"playerAvatarId\":2,\"playerName\":\"Vikram\",\"chips\":50000,\"tableChips\":6000,\"sitId\":4,\"playerState\":\"WAITING\",\"cards\":\"\"},{\"playerId\":\"AbcXyz3\",\"playerAvatarId\":4,\"playerName\":\"Ravi\",\"chips\":70000,\"tableChips\":7000,\"sitId\":0,\"playerState\":\"WAITING\",\"cards\":\"\"}]}}";
        jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
        return jObj;
    }

    /// <summary>
    /// id picks which player the seat broadcast describes. Only id 1 uses the seat argument, which
    /// defaults to 3; ids 2 to 4 carry fixed seats and the states CHAAL, PACKED and BLIND. Ids 1, 3
    /// and 4 take the channel id from the joined table. Id 2 carries a fixed channel id instead, so
    /// it matches the joined table only if that table has the same id.
    /// </summary>
    public static JsonObject GetDataOnSit_Brdcst(int id, int seat = 3)
    {
        JsonObject jObj = new JsonObject();
        string jsonString = "{status : true}";
        switch (id)
        {
            case 1:
                // For example, GetDataOnSit_Brdcst(1, 5) gives sitId 5 and playerState WAITING.
                // The seat is written as a bare number, so any int keeps the text valid JSON.
                jsonString = "{\"sitId\":" + seat + ",\"chips\": 12000,\"tableChips\": 12000,\"playerAvatarId\":1,\"playerName\":\"Ravi\", \"playerState\":\"WAITING\",\"playerId\":\"EJSWINYNe\",\"channelId\":\"" + TeenPattiFactory.game.joinTable.channelid + "\",\"cards\":\"\"}";
                break;
            case 2:
                jsonString = "{\"sitId\":0,\"chips\": 20000,\"tableChips\": 5000,\"playerAvatarId\":2,\"playerName\":\"Rohan\", \"playerState\":\"CHAAL\",\"playerId\":\"4y5ctdRN1\",\"channelId\":\"5654b6badab41fda11000d8d\",\"cards\":\"\"}";
                break;
            case 3:
                jsonString = "{\"sitId\":4,\"chips\": 20000,\"tableChips\": 5000,\"playerAvatarId\":2,\"playerName\":\"Ravi\", \"playerState\":\"PACKED\",\"playerId\":\"4y5ctdRN2\",\"channelId\":\"" + TeenPattiFactory.game.joinTable.channelid + "\",\"cards\":\"\"}";
                break;
            case 4:
                jsonString = "{\"sitId\":0,\"chips\": 35000,\"tableChips\": 5200,\"playerAvatarId\":2,\"playerName\":\"Tarun\", \"playerState\":\"BLIND\",\"playerId\":\"4y5ctdRN3\",\"channelId\":\"" + TeenPattiFactory.game.joinTable.channelid + "\",\"cards\":\"\"}";
                break;
            default:
                break;
        }

        jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
        return jObj;

    }

    /// <summary>
    /// Has the same shape as the id-1 seat broadcast but with playerState BLIND. Request uses it
    /// for sitHere and FireBroadCasts for playerWatching, both with seat 3.
    /// </summary>
    public static JsonObject GetPlayerSeated(int seat = 3)
    {
        JsonObject jObj = new JsonObject();
        string jsonString = "{status : true}";
        jsonString = "{\"sitId\":" + seat + ",\"chips\": 12000,\"tableChips\": 12000,\"playerAvatarId\":1,\"playerName\":\"Ravi\", \"playerState\":\"BLIND\",\"playerId\":\"EJSWINYNe\",\"channelId\":\"" + TeenPattiFactory.game.joinTable.channelid + "\",\"cards\":\"\"}";
        jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
        return jObj;

    }
    /// <summary>
    /// Returns a fixed cards string for the joined channel, the same string that the game-over
    /// replies carry.
    /// </summary>
    public static JsonObject GetCardData()
    {
        JsonObject jObj = new JsonObject();
        string jsonString = "{status : true}";
        jsonString = "{\"cards\":\"Kd5hJs\",\"channelId\":\"" + TeenPattiFactory.game.joinTable.channelid + "\"}";
        jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
        return jObj;
    }
    /// <summary>
    /// Builds a game-start reply with turn timing, boot amount, pot, current player and dealer ids,
    /// and CHAAL as the allowed turn. Apart from the joined channel id, the reply is the same on
    /// every call.
    /// </summary>
    public static JsonObject GetGameStartData()
    {
        JsonObject jObj = new JsonObject();
        string jsonString = "{status : true}";
        jsonString = "{\"timeForEachPlayer\":10,\"timeToStart\":5,\"bootAmount\":50,\"channelId\":\"" + TeenPattiFactory.game.joinTable.channelid + "\",\"currentPlayerId\":\"AbcXyz1\",\"dealerID\":\"AbcXyz3\",\"allowedturn\":\"CHAAL\",\"potAmount\":15000,\"minAllowed\":200}";
        jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
        return jObj;

    }

    /// <summary>
    /// id selects only moveType: 0 gives CHAAL, 1 gives PACK and 2 gives LEFT, and all other fields
    /// match across the three. Request's makeMove route always asks for 0, whatever move was sent.
    /// </summary>
    public static JsonObject GetPlayerTurnData(int id)
    {
        JsonObject jObj = new JsonObject();
        string jsonString = "{status : true}";
        switch (id)
        {
            case 0:
                jsonString = "{\"channelId\":\"" + TeenPattiFactory.game.joinTable.channelid + "\",\"playerId\":\"EJSWINYNe\",\"chips\": 12000,\"betAmount\":300,\"currentPlayerId\":\"AbcXyz1\",\"allowedturn\":\"CHAAL\",\"potAmount\":1500,\"minAllowed\":4000,\"moveType\":\"CHAAL\"}";
                break;
            case 1:
                jsonString = "{\"channelId\":\"" + TeenPattiFactory.game.joinTable.channelid + "\",\"playerId\":\"EJSWINYNe\",\"chips\": 12000,\"betAmount\":300,\"currentPlayerId\":\"AbcXyz1\",\"allowedturn\":\"CHAAL\",\"potAmount\":1500,\"minAllowed\":4000,\"moveType\":\"PACK\"}";
                break;
            case 2:
                jsonString = "{\"channelId\":\"" + TeenPattiFactory.game.joinTable.channelid + "\",\"playerId\":\"EJSWINYNe\",\"chips\": 12000,\"betAmount\":300,\"currentPlayerId\":\"AbcXyz1\",\"allowedturn\":\"CHAAL\",\"potAmount\":1500,\"minAllowed\":4000,\"moveType\":\"LEFT\"}";
                break;
            default:
                break;
        }
        jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
        return jObj;
    }

    /// <summary>
    /// This reply is shared by the stand-up, leave-channel and player-left routes, so all three
    /// report the same channel id and player id.
    /// </summary>
    public static JsonObject GetDataPlayerLeaveFromTable()
    {
        JsonObject jObj = new JsonObject();
        string jsonString = "{status : true}";
        jsonString = "{\"channelId\":\"" + TeenPattiFactory.game.joinTable.channelid + "\",\"playerId\":\"EJSWINYNe\"}";
        jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
        return jObj;
    }
    /// <summary>
    /// id 1 ends the game with GAME_COMPLETED and one remaining player; id 2 ends it with
    /// EVERYBODY_PACKED and two players.
    /// </summary>
    public static JsonObject GetGameOverData(int id)
    {
        JsonObject jObj = new JsonObject();
        string jsonString = "{status : true}";
        switch (id)
        {
            case 1:
                jsonString = "{\"cards\":\"Kd5hJs\",\"channelId\":\"" + TeenPattiFactory.game.joinTable.channelid + "\",\"players\":[{\"playerId\":\"AbcXyz2\",\"playerAvatarId\":2,\"playerName\":\"Vikram\",\"chips\":50000,\"tableChips\":6000,\"sitId\":0,\"playerState\":\"BLIND\",\"cards\":\"\"}], \"gameEndingType\":\"GAME_COMPLETED\"}";
                break;
            case 2:
                jsonString = "{\"cards\":\"Kd5hJs\",\"channelId\":\"" + TeenPattiFactory.game.joinTable.channelid + "\",\"players\":[{\"playerId\":\"AbcXyz1\",\"playerAvatarId\":3,\"playerName\":\"Kiran\",\"chips\":100000,\"tableChips\":5000,\"sitId\":0,\"playerState\":\"BLIND\",\"cards\":\"\"},{\"playerId\":\"AbcXyz2\",\"playerAvatarId\":2,\"playerName\":\"Vikram\",\"chips\":50000,\"tableChips\":6000,\"sitId\":2,\"playerState\":\"BLIND\",\"cards\":\"\"}],\"gameEndingType\":\"EVERYBODY_PACKED\"}";
                break;
        }

        jObj = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonString);
        return jObj;
    }
}
