/*
 * Reads the status flag and info text from a join-channel reply; status must parse as a boolean.
 */
using UnityEngine;

public class JoinChannel
{
	/*[{"response":{
			"status":true,
			"info":"You joined the channel.."}
	}]*/
	public bool status;
	public string info;
	public JoinChannel(string str)
	{
		SimpleJson.JsonObject objj = SimpleJson.SimpleJson.Parse (str);
		status =bool.Parse(objj.GetField("status").ToString());
		info=objj.GetField("info").ToString();
	}
}
