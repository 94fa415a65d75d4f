using UnityEngine;

//{"status":true,"info":"leave Successful","playerId":"f658bbbd-d232-45d0-9927-5096b19a622f"}
public class PlayerTableLeaveData
{
	public string playerId;
	public string channelID;
	/// <summary>
	/// Only channelId and playerId are read; the usual reply, as in the sample, carries no
	/// channelId, and channelID is then null.
	/// </summary>
	public PlayerTableLeaveData(string playerLeaveData)
	{
		SimpleJson.JsonObject objj = SimpleJson.SimpleJson.Parse (playerLeaveData);

		playerId = objj.GetField ("playerId").ToString ();
		channelID = objj.HasField ("channelId") ? objj.GetField ("channelId").ToString () : null;
	}

}
