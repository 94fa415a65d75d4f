/*
 * Supplies the request parts for the server. RailsFactory builds Unity WWWForm bodies, API_ROUTES
 * holds the dotted route strings, and GetMoveRoute picks the route for a betting move. None of
 * these types keeps state: each call returns a new form, or it returns a constant.
 */
using UnityEngine;


public class RailsFactory
{
	/// <summary>
	/// Returns a new form holding the name and avatar id. The id goes through WWWForm's int
	/// overload of AddField, which sends it as text.
	/// </summary>
	public static WWWForm Registration(string playerName, int avtarId)
	{
		WWWForm waveForm = new WWWForm ();
		waveForm.AddField ("playerName", playerName);
        waveForm.AddField ("playerAvatarId", avtarId);
		return waveForm;
	}

	/// <summary>
	/// Returns a form with no fields, so this request carries no parameters.
	/// </summary>
	public static WWWForm Maintenance()
	{
		WWWForm waveForm = new WWWForm ();
        return waveForm;
	}

	/// <summary>
	/// The field names come from GameConfig.versionNo and GameConfig.platform, not from literals.
	/// The keys sent therefore follow whatever those values hold.
	/// </summary>
	public static WWWForm Update(string version, string plateform)
	{
		WWWForm waveForm = new WWWForm ();
		waveForm.AddField (GameConfig.versionNo, version);
		waveForm.AddField (GameConfig.platform, plateform);
		return waveForm;
	}
}

public class API_ROUTES
{
	public const string MAINTENANCE = "database.dbHandler.gameState";
    public const string REDEEM = "connector.entryHandler.redeemAmount";
    public const string SIT_OUT = "connector.entryHandler.takeAbreak";
    public const string RESUME_PLAY = "connector.entryHandler.resumePlay";
    public const string MULTIPLE_LOGIN = "connector.entryHandler.enter";
    public const string RECONNECT = "connector.entryHandler.reconnect";
    public const string ALLOW_LOGIN = "connector.entryHandler.allowLogin";
    public const string STANDUP_TABLE = "database.dbHandler.standup";
    public const string VERIFY_REQUEST = "database.dbHandler.verifyLoginDetail";
    public const string GET_ALL_ROOMS = "connector.entryHandler.getAllExistingTables";
    public const string GET_ALL_TABLES = "connector.entryHandler.getChannelsOfRoom";
    public const string JOIN_CHANNEL_ROUTE = "connector.entryHandler.joinChannel";
    public const string WAIT_FOR_CHANNEL_ROUTE = "connector.entryHandler.waitForChannel";
    public const string WATCH_CHANNEL_ROUTE = "connector.entryHandler.watchGameOfThisChannel";
    public const string CHAT_ROUTE = "connector.entryHandler.chat";

    public const string JOIN_TABLE = "connector.entryHandler.joinRoom";
    public const string PLAYER_SEATED = "connector.entryHandler.sitHere";
    public const string CARD_SEEN = "connector.entryHandler.seeCards";
    public const string LEAVE_TABLE = "connector.entryHandler.leaveChannel";
    public const string MAKE_MOVE = "connector.entryHandler.makeMove";
    public const string GAME_START = "connector.entryHandler.startGameOnChannel";
    public const string SIDE_SHOW = "connector.entryHandler.sideShowRequest";
    public const string SIDE_SHOW_RESPONSE = "connector.entryHandler.sideShowResponse";
    public const string TIME_OUT = "connector.entryHandler.playerTimeout";
    public const string TIP_TO_DEALER_REQ = "connector.entryHandler.tipToDealer";
    public const string CHANGE_AVATAR_ID = "connector.entryHandler.changeAvtarId";
    public const string START_TIME_OUT = "connector.entryHandler.startTimeout";
    public const string BUY_IN_REQ = "connector.entryHandler.buyInPurchased";
    public const string PLAY_SIDE_SHOW = "connector.entryHandler.playSideShowChaal";
    /// <summary>
    /// Holds the same route string as CHANGE_AVATAR_ID, so both names yield the same route.
    /// </summary>
    public const string CHANGE_AVATAR = "connector.entryHandler.changeAvtarId";
    public const string IN_GAME_TOP_UP = "connector.entryHandler.nextGameBuyInPurchased";
    public const string RESET_PASSWORD = "connector.entryHandler.resetPassword";
    public const string CHANGE_NAME = "connector.entryHandler.changeName";
    public const string UPADATE_PROFILE = "connector.entryHandler.updateProfile";
    public const string UPADATE_COIN = "connector.entryHandler.updateCoins";
    public const string GET_BONUS_DETAILS = "connector.entryHandler.getBonusDetails";
    public const string IN_GAME_IAP = "connector.entryHandler.addBuyIn";

    public API_ROUTES()
    {
    }

    /// <summary>
    /// Maps a move to its route. SIDE_SHOW and SIDESHOWCHAAL reuse the SIDE_SHOW and PLAY_SIDE_SHOW
    /// constants, while BLIND, CHAAL, PACK, SHOW and ALLIN have inline strings. Any other MoveType
    /// value falls to default and returns string.Empty instead of throwing, so a caller sees an
    /// empty route for an unmapped move.
    /// </summary>
    public static string GetMoveRoute(MoveType move)
    {
        switch (move)
        {
            case MoveType.BLIND:
                return "connector.entryHandler.playBlind";
            case MoveType.CHAAL:
                return "connector.entryHandler.playChaal";
            case MoveType.PACK:
                return "connector.entryHandler.playerPack";
            case MoveType.SHOW:
                return "connector.entryHandler.playerShow"; 
            case MoveType.SIDE_SHOW:
                return SIDE_SHOW;
            case MoveType.SIDESHOWCHAAL:
                return PLAY_SIDE_SHOW;
            case MoveType.ALLIN:
                return "connector.entryHandler.playAllIn";
            default:
                return string.Empty;
        }
    }
}

public class ServerRailsAPI
{
    public const string url1 = "some";
}
