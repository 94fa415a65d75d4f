/// <summary>
/// Holds the event names as string constants, so every comparison or subscription uses one
/// spelling. The names cover table events such as seating, turns, card deals, side shows and game
/// over. They also cover account events such as multiple login, kicks and maintenance, and balance
/// events such as top-ups, buy-ins and bonus resets. Code compares against the string values, not
/// the constant names, so ON_SIT_OUT matches "resumePlayer".
/// </summary>
public class API_BROADCAST
{
    public const string PLAYER_LEFT_ROOM = "playerLeftRoom";
    public const string CASINO_CLOSED = "casinoClosed";
    public const string ON_CHAT = "onChat";
    public const string NEW_PLAYER = "newPlayerInForGame";
    public const string PLAYER_WATCHING = "playerWatching";
    public const string CARD_SEEN = "cardSeen";
    public const string TIP_TO_DEALER = "tipToDealer";
    
    public const string MULTIPLE_LOGIN = "multipleLogin";
    public const string KICK_OUT_PLAYERS = "kickPlayer";
    public const string MAINTENANCE_TO_START = "maintenance";

    public const string ON_SIT = "playerSeated";
    /// <summary>
    /// Holds the same value as PLAYER_LEFT_ROOM, so the two constants cannot both label cases in
    /// one switch statement.
    /// </summary>
    public const string ON_LEAVE = "playerLeftRoom";
    public const string ON_STAND_UP = "onStandUp";
    public const string ON_GAME_START = "gameStarted";
    public const string ON_GAME_OVER = "gameOver";
    public const string ON_TURN = "playerTurn";
    public const string ON_WIN = "onWin";
    public const string ON_SIDE_SHOW = "sideShowRequest";
    public const string ON_SIDE_SHOW_ACCEPT = "sideShowResponse";
    public const string ON_MONEY_UPDATE = "playerCoins";
    public const string ON_DISTRIBUTE_CARD = "distributeCard";
    public const string GAME_PLAYERS = "gamePlayers";
     
    public const string SIDE_SHOW_STATUS = "sideShowStatus";
    public const string SIDE_SHOW_AMOUNT = "sideShowAmount";
    public const string ON_SIT_OUT = "resumePlayer";
    public const string Top_Up = "topUp";
    public const string BuyInPurchased = "buyInPurchased";
    public const string Disconnected = "disconnected";
    public const string ChangedAvtar = "changedAvtar";
    public const string REDEEM_REJECTED = "redeemRejected";
    public const string PLAYER_STATE_ON_JOIN = "playerState";
    public const string ON_PLAYER_NAME_CHANGED = "changeName";
    public const string ON_Player_BUY_IN = "playerBuyIn";
    public const string ON_HOURLY_BONUS = "hourlyBonusReset";
    public const string ON_DAILY_BONUS = "dailyBonusReset";
    public const string ON_ADD_BUYIN = "addBuyIn";
}
