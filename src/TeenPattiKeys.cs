/// <summary>
/// Lists the JSON field names used in requests and server data, so code reads and writes fields
/// through constants instead of repeated literals. Several constant names differ from the keys they
/// hold.
/// </summary>
public class TeenPattiKeys{

	/// <summary>
	/// playerId and playerid hold the same key, so either reads the same field.
	/// </summary>
	public const string playerId = "playerId";
	public const string playerid = "playerId";
	public const string accountbalkey = "accountBal";
	public const string playersittingposition = "playerSeatIndex";
	public const string channelState = "channelStatus";

	public const string playerEmail = "playerEmail";
	public const string playerPassword = "playerPassword";

	/// <summary>
	/// The key keeps its leading underscore.
	/// </summary>
	public const string id = "_id";
	public const string roomName = "roomName";
	public const string bootAmount = "bootAmount";
	public const string minAllowed = "minAllowed";
	public const string maxAllowed = "maxAllowed";
	public const string maxPlayer = "maxPlayer";
	public const string chaalLimit = "chaalLimit";
	public const string potLimit = "potLimit";
	public const string blindLimit = "blindLimit";
	public const string tableInstance = "tableInstance";
	public const string tableReference ="tableReference";
	public const string channelId = "channelId";
	public const string tableName = "tableName";


	public const string playerName = "playerName";
	/// <summary>
	/// cardsinhand and cards both hold "cards".
	/// </summary>
	public const string cardsinhand = "cards";
	public const string isPrivate = "isPrivate";
	/// <summary>
	/// fromPlayer is sent as "from"; forChannel and target keep their own names.
	/// </summary>
	public const string fromPlayer = "from";
	public const string forChannel = "forChannel";
	public const string target = "target";
	public const string content = "content";

	public const string gameDataKey= "gameData";
	/// <summary>
	/// currentPlayerId is the key "playerMoveId" and dealerId is "dealerID", with its capital D.
	/// </summary>
	public const string currentPlayerId = "playerMoveId";
	public const string dealerId = "dealerID";
	public const string potAmount = "potAmount";
	public const string gameState = "gameState";
	public const string currentBetAmount = "currentBetAmount";

	public const string avatarId = "playerAvatarId";

	public const string tableDataKey = "tableData";
	/// <summary>
	/// players is the key "tablePositions"; playerChips is "coins" and currentTableChips is
	/// "tableChips".
	/// </summary>
	public const string players = "tablePositions";
	public const string playerChips = "coins";
	public const string playerSitId = "sitId";
	public const string playerState = "playerState";
	public const string currentTableChips = "tableChips";
	public const string cards = "cards";

	/// <summary>
	/// The key is all lower-case, unlike the camel-case keys around it.
	/// </summary>
	public const string allowedTurn = "allowedturn";
	public const string betAmount = "betAmount";
	public const string chaalAmount = "chaalAmount";
	public const string lastChaalAmt = "lastChaalAmt";
	public const string lastBlindAmt = "lastBlindAmt";
	public const string playingPlayers ="playingPlayers";
	public const string buyInLimit = "buyInLimit";


}
