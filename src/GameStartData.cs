/*
 * Parses a game-start JSON reply in its constructor, reading three ID fields and the pot amount.
 */
using UnityEngine;

public class GameStartData
{
	/*
	 * {"status":true,
	 * "info":"New game starts..",
	 * "channelStatus":"GAMEISON",
	 * "playerId":"dfe50d31-57-6ds0",
	 * "playerMoveId":"dfe50d31-57-6d-6029-86-2a8vs0",
	 * "potAmount":1150,
	 * "allowedturn":"3",
	 * "minBetAllowed":5}
	 */
	public string currentPlayerID; // playerMoveId
	public string dealerID; 	// playerId
	public string playerTurnID; // allowedturn
	public long potAmount; // potAmount	
	public int minBetAllowed; //"minBetAllowed"
	public long lastChaalAmt;
	public long lastBlindAmt;


	public GameStartData(string gameStartData)
	{
		SimpleJson.JsonObject objj = SimpleJson.SimpleJson.Parse (gameStartData);

		// Field names differ from the JSON keys: playerMoveId goes to currentPlayerID and playerId
		// goes to dealerID.
		currentPlayerID=objj.GetField("playerMoveId").ToString();
		dealerID=objj.GetField("playerId").ToString();
		playerTurnID=objj.GetField("allowedturn").ToString ();
		// potAmount is parsed as a whole number, so a fractional pot such as 1150.5 makes
		// long.Parse throw FormatException.
		potAmount = long.Parse (objj.GetField ("potAmount").ToString ());


	}
}
