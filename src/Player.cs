/*
 * Builds one seat's player from a JSON seat entry. Only the entry whose playerId equals
 * ProfileData.playerId gets its channel ID and cards; the others leave them null. Seat indices are
 * stored raw and read back rotated, so the local seated player always appears at position 3.
 */
using UnityEngine;
using SimpleJson;

public class Player 
{
	public string playerId;
	public string channelId;
	public string playername;
	public decimal amountOnTable;
	public PlayerState playerState;
	private string Cards;
	public int playerSeatIdx;
	public int avatarId;
	public decimal accountbal;
	public SitOutState sitOutState;
	public decimal initBuyInAmount;


	public Player(string data)
	{
		JsonObject objj = SimpleJson.SimpleJson.Parse (data);

		playerId = objj.GetField ("playerId").ToString ();
		playername = objj.GetField ("playerName").ToString ();
		amountOnTable = decimal.Parse (objj.GetField ("buyInAmount").ToString ());

		if (playerId == ProfileData.playerId) {
			channelId = objj.GetField ("channelId").ToString ();
			cards = objj.GetField ("cards").ToString ();
		}
		// This goes through the property setter, which stores the raw index in playerSeatIdx.
		playerRotatedPos = int.Parse (objj.GetField ("playerSeatIndex").ToString ());
		playerState = (PlayerState)System.Enum.Parse (typeof(PlayerState), objj.GetField ("playerState").ToString ().ToUpper ());
		avatarId = int.Parse (objj.GetField ("playerAvatarId").ToString ());
	}

	public int playerRotatedPos
	{
		get{
			if (TeenPattiFactory.game.mySittedPlayer != null) {

				// The shift moves the local seat to 3 and wraps over five positions, e.g. with
				// local seat 1, diff is 2, so seat 4 maps to 6 and then 1, and seat 0 maps to 2;
				// -1 arises only with local seat 4 and this seat 0, and becomes 4.
				int diff = 3 - TeenPattiFactory.game.mySittedPlayer.playerSeatIdx;
				int idx = playerSeatIdx + diff;

				if (idx < 0)
					idx = 4;
				else if (idx > 4)
					idx -= 5;

				return idx;
			} else {
				return playerSeatIdx;
			}
		}
		set{
			playerSeatIdx = value;
		}
	}

	public string cards
	{

		get{return Cards;}

		set{

				// The stored value is the compact string from CardParsing, not the JSON text
				// passed in.
				Cards = CardParsing (value);

		}
	}
	string CardParsing(string data)
	{
		//[{"hands":7,"type":"H"},{"hands":8,"type":"C"},{"hands":2,"type":"S"}]
		JsonArray arr = SimpleJson.SimpleJson.ParseArray (data);
		string teenPattiCards = string.Empty;

		for (int i = 0; i < arr.Count; i++) {

			JsonObject objj = SimpleJson.SimpleJson.Parse (arr [i].ToString ());

			// Each card becomes its hands value followed by the first character of its type, so
			// the sample above yields 7H8C2S; an empty array gives an empty string.
			teenPattiCards += objj.GetField ("hands").ToString ();
			teenPattiCards += objj.GetField ("type").ToString ()[0];

		}
		return teenPattiCards;
	}
}
