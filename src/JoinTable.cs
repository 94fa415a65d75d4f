/*
 * Turns a table-join JSON reply into table state. It builds a PlayerGameData from the nested
 * gameData object plus top-level timing and bet fields. It also builds a dictionary of Player
 * objects keyed by player ID, one for each seat in tablePositions. Seat parsing compares against
 * ProfileData.playerId, so that value must already hold the local player's token to pick out the
 * local seat and set its starting buy-in.
 */
using UnityEngine;
using System.Collections.Generic;

public class JoinTable 
{
	public string channelid;
	public PlayerGameData gamedata;
	public Dictionary<string,Player> players;
	public int tableBlindLimit;
	public int remainingExtraTime;
	public bool sideshowEnableAfterReconnect;
	public bool sideshowEnableNormal;

	public List<decimal> deductAmount=new List<decimal>();

	public int tableBlindLimitTemp;

	public JoinTable(string tablejson)
	{
		SimpleJson.JsonObject objj = SimpleJson.SimpleJson.Parse (tablejson);
		players=new Dictionary<string, Player> ();
		gamedata=new PlayerGameData ();
		channelid=objj.GetField ("channelId").ToString ();
		SimpleJson.JsonObject objj1 = SimpleJson.SimpleJson.Parse (objj.GetField ("gameData").ToString ());

		gamedata.myToken=objj1.GetField ("playerId").ToString ();
		gamedata.currentplayerId=objj1.GetField("playerMoveId").ToString ();
		gamedata.dealerToken=objj1.GetField ("dealerID").ToString ();
		gamedata.buyInLimit=decimal.Parse(objj1.GetField ("buyInLimit").ToString ());
		// Pot amounts arrive as an array and are summed, e.g. [100, 50] gives totalPotAmount 150;
		// an empty array leaves it at 0.
		SimpleJson.JsonArray arr=  SimpleJson.SimpleJson.ParseArray(objj1.GetField("potAmount").ToString ());
		gamedata.potAmount =new decimal[arr.Count];
		gamedata.totalPotAmount=new decimal(0);
		for(int i=0;i<arr.Count;i++)
		{
			gamedata.potAmount[i]=decimal.Parse(arr[i].ToString()) ;
			gamedata.totalPotAmount+=gamedata.potAmount[i];

		}
		gamedata.time=int.Parse(objj.GetField ("timeToStart").ToString());
		gamedata.timeForEachPlayer=int.Parse(objj.GetField ("timeForEachPlayer").ToString ());
		gamedata.bootAmount=decimal.Parse(objj.GetField("bootAmount").ToString ());
		// The status text is upper-cased before it is matched against GameState names; text that
		// matches no member makes Enum.Parse throw.
		gamedata.gamestate =(GameState)System.Enum.Parse (typeof(GameState), objj1.GetField("channelStatus").ToString ().ToUpper ());
		gamedata.lastChaalAmt=decimal.Parse(objj.GetField("lastChaalAmt").ToString ());
		gamedata.lastBlindAmt=decimal.Parse(objj.GetField("lastBlindAmt").ToString ());
		tableBlindLimit = int.Parse (objj.GetField("tableBlindLimit").ToString ());
		remainingExtraTime=int.Parse(objj.GetField ("remainingMoveTime").ToString ());

		// Remaining move time applies only while a game is running; in any other state it is reset
		// to 0.
		if (gamedata.gamestate!=GameState.GAMEISON)
			remainingExtraTime=0;
		sideshowEnableAfterReconnect = bool.Parse (objj.GetField ("sideshowEnable").ToString ());

		tableBlindLimitTemp = tableBlindLimit;
		SimpleJson.JsonArray arr1=  SimpleJson.SimpleJson.ParseArray(objj.GetField("tablePositions").ToString ());
		for(int i=0;i<arr1.Count;i++)
		{
			Player player=new Player(arr1[i].ToString());
			// A playerId repeated in tablePositions makes Dictionary.Add throw ArgumentException.
			players.Add(player.playerId,player);
			// objj1 is reused for the seat entry, since the gameData object is no longer read
			// after this point.
			objj1 = SimpleJson.SimpleJson.Parse (arr1[i].ToString ());

			if(objj1.GetField("playerId").ToString()==ProfileData.playerId)
			{

				// The local player's initBuyInAmount is the larger of roundStartBuyIn and the
				// table's minBuyInAmount, e.g. 80 against 100 gives 100.
				if (decimal.Parse (objj1.GetField ("roundStartBuyIn").ToString ()) > decimal.Parse (objj.GetField ("minBuyInAmount").ToString ()))
					players [player.playerId].initBuyInAmount = decimal.Parse (objj1.GetField ("roundStartBuyIn").ToString ());
				else
					players [player.playerId].initBuyInAmount = decimal.Parse (objj.GetField ("minBuyInAmount").ToString ());

			}
		}


	}
}
