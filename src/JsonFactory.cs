/*
 * Builds the SimpleJson.JsonObject payloads for server requests: each static method returns a new
 * object filled with fixed keys. Most methods take ids and amounts as parameters. Several read
 * shared static state instead: ProfileData for the player's id, name and email, PlayerLocalData
 * for the avatar id, and TeenPattiFactory.game for sidPlayer and the local seat. Those game-bound
 * builders need TeenPattiFactory.game, and in some cases its mySittedPlayer, to be set when they
 * are called. Every amount is passed as a decimal.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class JsonFactory
{
    public static SimpleJson.JsonObject Login(string playerToken)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerToken", playerToken);
        return jsonObj;
    }

    /// <summary>
    /// Adds the channelId key every time, so a call that leaves channelId at its default stores the
    /// key with a null value rather than leaving it out.
    /// </summary>
    public static SimpleJson.JsonObject ChangeName(string playerId, string playerName,string channelId = null)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("newName", playerName);
        jsonObj.Add("channelId", channelId);
        return jsonObj;
    }
    
    /// <summary>
    /// Takes the player's identity from ProfileData rather than from parameters, so ProfileData
    /// must hold the current player before a redeem payload is built.
    /// </summary>
    public static SimpleJson.JsonObject RedeemAmount(decimal amount)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", ProfileData.playerId);
        jsonObj.Add("playerName", ProfileData.playerName);
        jsonObj.Add("redeemAmount", amount);
        return jsonObj;
    }

    /// <summary>
    /// Builds the same one-key object as Reconnect below; the two differ only in which method is
    /// called.
    /// </summary>
    public static SimpleJson.JsonObject MultipleLogin(string playerId)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerId);
        return jsonObj;
    }

    public static SimpleJson.JsonObject Reconnect(string playerId)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerId);
        return jsonObj;

    }

    /// <summary>
    /// Reads the player id from ProfileData; only the new password is passed in.
    /// </summary>
    public static SimpleJson.JsonObject RestPassword(string newPass)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", ProfileData.playerId);
        jsonObj.Add("newPassword", newPass);
        return jsonObj;
    }

    /// <summary>
    /// Puts the seat under playerSeatIndex, the same key that every seat-carrying payload in this
    /// file uses.
    /// </summary>
    public static SimpleJson.JsonObject SitOut(string playerId, string channelId, int seatId)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("channelId", channelId);
        jsonObj.Add("playerSeatIndex", seatId);
        return jsonObj;
    }

    public static SimpleJson.JsonObject AllowLogin(string playerId,bool isAllowed)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("isAllowed", isAllowed);
        return jsonObj;
    }

    /// <summary>
    /// Reads both the id and the email from ProfileData.
    /// </summary>
    public static SimpleJson.JsonObject GetAllRooms()
    {
        SimpleJson.JsonObject obj = new SimpleJson.JsonObject();
        obj.Add("playerId", ProfileData.playerId);
        obj.Add("playerEmail", ProfileData.playerEmail);
        return obj;
    }

    /// <summary>
    /// Sends the id argument under the key tableReference.
    /// </summary>
    public static SimpleJson.JsonObject GetTableDetail(string id)
    {
        SimpleJson.JsonObject obj = new SimpleJson.JsonObject();
        obj.Add("playerId", ProfileData.playerId);
        obj.Add("tableReference", id);
        return obj;
    }

    public static SimpleJson.JsonObject GetJoinTableData(string channelId, string playerId, int playerAvatarID, string playerName, bool connected)
    {
        SimpleJson.JsonObject obj = new SimpleJson.JsonObject();
        obj.Add("channelId", channelId);
        obj.Add("playerId", playerId);
        obj.Add("playerAvatarId", playerAvatarID);
        obj.Add("playerName", playerName);
        obj.Add("connected", connected);
        return obj;
    }

    /// <summary>
    /// Sends chips as buyInAmount. The avatar id is read from PlayerLocalData.AvtarId rather than
    /// passed in, so it is whatever avatar is stored locally at call time.
    /// </summary>
    public static SimpleJson.JsonObject PlayerSeated(string channelId, int seatId, string playerId, decimal chips, string playerName)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerSeatIndex", seatId);
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("buyInAmount", chips);
        jsonObj.Add("channelId", channelId);
        jsonObj.Add("playerName", playerName);
        jsonObj.Add("playerAvatarId", PlayerLocalData.AvtarId);
        return jsonObj;
    }

    /// <summary>
    /// Reads sidPlayer and the seat index from TeenPattiFactory.game and its mySittedPlayer, so
    /// this payload can only be built while the local player has a seat. The channel and player ids
    /// passed in are sent as given.
    /// </summary>
    public static SimpleJson.JsonObject CardSeen(string channelID, string playerId)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("channelId", channelID);
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("sidPlayer", TeenPattiFactory.game.sidPlayer);
        jsonObj.Add("playerSeatIndex", TeenPattiFactory.game.mySittedPlayer.playerSeatIdx);
        return jsonObj;
    }

    /// <summary>
    /// Makes the same game-state reads as CardSeen and adds the buy-in amount.
    /// </summary>
    public static SimpleJson.JsonObject BuyInJson(string channelID, string playerId,decimal amt)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("channelId", channelID);
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("buyInAmount", amt);
        jsonObj.Add("sidPlayer", TeenPattiFactory.game.sidPlayer);
        jsonObj.Add("playerSeatIndex", TeenPattiFactory.game.mySittedPlayer.playerSeatIdx);
        return jsonObj;
    }

    /// <summary>
    /// Takes the seat from the playerSit argument, while sidPlayer still comes from
    /// TeenPattiFactory.game.
    /// </summary>
    public static SimpleJson.JsonObject MakeMove(decimal chaalAmount, string channelId, string playerId, int playerSit)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("channelId", channelId);
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("amount", chaalAmount);
        jsonObj.Add("sidPlayer", TeenPattiFactory.game.sidPlayer);
        jsonObj.Add("playerSeatIndex", playerSit);
        return jsonObj;
    }

    /// <summary>
    /// Sets isRequested to true every time and passes isStandUp through, so one payload shape
    /// carries either choice.
    /// </summary>
    public static SimpleJson.JsonObject PlayerLeaveTable(string channelID, string playerId, int position, string sidPlayer, bool isStandUp)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("channelId", channelID);
        jsonObj.Add("playerSeatIndex", position);
        jsonObj.Add("sidPlayer", sidPlayer);
        jsonObj.Add("isStandUp", isStandUp);
        jsonObj.Add("isRequested", true);
        return jsonObj;
    }

    public static SimpleJson.JsonObject GetGameStartData(string channelId, string playerId,string playerName,int avatarId)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("channelId", channelId);
        jsonObj.Add("playerName", playerName);
        jsonObj.Add("playerAvatarId", avatarId);
        return jsonObj;
    }

    public static SimpleJson.JsonObject GetChatDetail(string playerName, string forChannel, string msg)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("from", playerName);
        jsonObj.Add("forChannel", forChannel);
        jsonObj.Add("content", msg);
        return jsonObj;
    }

    public static SimpleJson.JsonObject TipToDealer(string playerId, string playerName, string channelId, decimal tipAmount)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("playerName", playerName);
        jsonObj.Add("channelId", channelId);
        jsonObj.Add("tipAmount", tipAmount);
        return jsonObj;
    }

    public static SimpleJson.JsonObject GetChangeAvatarId(string playerId, string channelId, int avatarId)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("playerAvatarId", avatarId);
        jsonObj.Add("channelId", channelId);
        return jsonObj;
    }

    /// <summary>
    /// Takes every value from the arguments; unlike MakeMove, it reads nothing from game state.
    /// </summary>
    public static SimpleJson.JsonObject GetStartTimeOut(string channelId, string playerId,int playerSeatId,string sidPlayer)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("channelId",channelId);
        jsonObj.Add("playerSeatIndex",playerSeatId);
        jsonObj.Add("sidPlayer", sidPlayer);       
        return jsonObj;
    }

    /// <summary>
    /// Uses the same keys as GetStartTimeOut, plus amount for the bet.
    /// </summary>
    public static SimpleJson.JsonObject MakeSideMove(decimal bet,string channelId,string playerId,int playerSeatId,string sidPlayer)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("channelId", channelId);
        jsonObj.Add("playerSeatIndex", playerSeatId);
        jsonObj.Add("sidPlayer", sidPlayer);
        jsonObj.Add("amount", bet);
        return jsonObj;
    }

    /// <summary>
    /// Nests the side show object passed in, whole, under params, next to the responder's own seat,
    /// session, name and accept flag.
    /// </summary>
    public static SimpleJson.JsonObject MakeSideShowResponse(SimpleJson.JsonObject sideShowJsonObj, string channelId, string playerId, int playerSeatIndex, string sidPlayer, string playerName, bool isAccepted)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("channelId", channelId);
        jsonObj.Add("playerId", playerId);
        jsonObj.Add("playerSeatIndex", playerSeatIndex);
        jsonObj.Add("sidPlayer", sidPlayer);
        jsonObj.Add("playerName", playerName);
        jsonObj.Add("isAccepted", isAccepted);
        jsonObj.Add("params", sideShowJsonObj);
        return jsonObj;
    }

    /// <summary>
    /// Sends the playerToken argument under playerId. The playerName argument is itself a
    /// JsonObject and is nested under updateProfile.
    /// </summary>
    public static SimpleJson.JsonObject UpdateProfileName(string playerToken, SimpleJson.JsonObject playerName)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerToken);
        jsonObj.Add("updateProfile", playerName);
        return jsonObj;
    }

    /// <summary>
    /// Sends the chips value under the key totalCoins.
    /// </summary>
    public static SimpleJson.JsonObject UpdateCoin(string playerToken, decimal playerExtarChips, string channelid)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerToken);
        jsonObj.Add("totalCoins", playerExtarChips);
        jsonObj.Add("channelId", channelid);
        return jsonObj;
    }

    public static SimpleJson.JsonObject GetBonusDetail(string playerToken)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("playerId", playerToken);
        return jsonObj;
    }

    /// <summary>
    /// Sends the amount under buyInAmount, the same key that PlayerSeated and BuyInJson use.
    /// </summary>
    public static SimpleJson.JsonObject GetInGameIAPDetails(string channelId, decimal buyInAmount, string playerToken)
    {
        SimpleJson.JsonObject jsonObj = new SimpleJson.JsonObject();
        jsonObj.Add("channelId", channelId);
        jsonObj.Add("buyInAmount", buyInAmount);
        jsonObj.Add("playerId", playerToken);
        return jsonObj;
    }

}
