using UnityEngine;

//{"status":true,"info":"leave Successful","playerId":"f658bbbd-d232-45d0-9927-5096b19a622f"}
public class PlayerTableLeaveData
{
	public string playerId;
	public string channelID;
	/// <summary>
	/// Only channelId and playerId are read; the sample reply carries no channelId, and a reply
	/// without one throws.
	/// </summary>
	public PlayerTableLeaveData(string playerLeaveData)
	{
		SimpleJson.JsonObject objj = SimpleJson.SimpleJson.Parse (playerLeaveData);

		playerId = objj.GetField ("playerId").ToString ();
		channelID = objj.GetField ("channelId").ToString ();
	}

}
