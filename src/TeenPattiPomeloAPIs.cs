/*
 * Wraps an IPomeloAPIs object with one method per server route. Each method builds a JsonObject
 * from its arguments under TeenPattiKeys names and sends it with Request. Its response handler
 * turns the reply to text and parses that into a typed data object for the caller's callback. The
 * wrapped instance picks the online or offline back end, and results reach the caller only through
 * the callbacks.
 */
using UnityEngine;
using SimpleJson;

public class TeenPattiPomeloAPIs {
	public IPomeloAPIs Instance;
	
	public TeenPattiPomeloAPIs(IPomeloAPIs apis){
		// Instance is public and can be swapped after construction.
		Instance = apis;
	}

	public void VerifyLogindetails (string playerId, string playeremail, string playerpassword, System.Action<LoginData> callBack){
		JsonObject req = new JsonObject();

		req.Add(TeenPattiKeys.playerId, playerId);
		req.Add(TeenPattiKeys.playerEmail, playeremail);
		req.Add(TeenPattiKeys.playerPassword, playerpassword);

		// Every request here passes true as Request's last argument; the callback runs once the
		// reply comes.
		Instance.Request("database.dbHandler.verifyLoginDetail",(response) =>{
			// The reply is turned back into text and parsed again by the LoginData constructor.
			LoginData tableinfo = new LoginData(response.ToString());
			callBack(tableinfo);
		},req,true);
	}

	public void GetAllExistingTables(string playerId, string playeremail, System.Action<RoomData> tabledata)
	{
		JsonObject req = new JsonObject();
		req.Add (TeenPattiKeys.playerId,playerId);
		req.Add (TeenPattiKeys.playerEmail,playeremail);
		
		Instance.Request ("connector.entryHandler.getAllExistingTables",(response) => {
			RoomData roomData = new RoomData(response.ToString());
			tabledata (roomData);
		},req,true);
	}

	/// <summary>
	/// tableid is sent as tableReference to the getChannelsOfRoom route, and the reply is parsed as
	/// TableData.
	/// </summary>
	public void GetChannelbyTable(string playerId, string tableid, System.Action<TableData> callback){
		JsonObject req = new JsonObject();
		req.Add (TeenPattiKeys.playerId,playerId);
		req.Add (TeenPattiKeys.tableReference,tableid);

		Instance.Request("connector.entryHandler.getChannelsOfRoom",(response)=>{
			TableData tableData = new TableData(response.ToString());
			callback(tableData);
		},req,true);
	}
	
	/// <summary>
	/// Sends the same three fields as WaitForChannel and WatchForChannel; only the route and result
	/// type differ.
	/// </summary>
	public void JoinChannel (string playerId, string channelid, string playername, System.Action<JoinChannel> callback){
		JsonObject req = new JsonObject ();
		req.Add (TeenPattiKeys.playerId, playerId);
		req.Add (TeenPattiKeys.channelId, channelid);
		req.Add (TeenPattiKeys.playerName, playername);

		Instance.Request ("connector.entryHandler.joinChannel",(response)=>{
			JoinChannel joinChannel = new JoinChannel(response.ToString());
			callback(joinChannel);
		},req,true);
	}

	public void WaitForChannel(string playerId, string channelid, string playername, System.Action<WaitChannel> callback){
		JsonObject req = new JsonObject ();
		req.Add (TeenPattiKeys.playerId, playerId);
		req.Add (TeenPattiKeys.channelId, channelid);
		req.Add (TeenPattiKeys.playerName, playername);

		Instance.Request ("connector.entryHandler.waitForChannel",(response)=>{
			WaitChannel waitChannel = new WaitChannel(response.ToString());
			callback(waitChannel);
		},req,true);
	}

	public void WatchForChannel(string playerId, string channelid, string playername, System.Action<WatchChannel> callback){
		JsonObject req = new JsonObject ();
		req.Add (TeenPattiKeys.playerId, playerId);
		req.Add (TeenPattiKeys.channelId, channelid);
		req.Add (TeenPattiKeys.playerName, playername);
		
		// Watching uses the watchGameOfThisChannel route.
		Instance.Request ("connector.entryHandler.watchGameOfThisChannel",(response)=>{
			WatchChannel watchChannel = new WatchChannel(response.ToString());
			callback(watchChannel);
		},req,true);
	}

	public void SendChat(bool isPrivate, string from_playername, string to_playername, string channelid, string content,System.Action<string> callback){
		JsonObject req = new JsonObject();
		// isPrivate goes as the text "True" or "False" from bool.ToString.
		req.Add (TeenPattiKeys.isPrivate,isPrivate.ToString());
		req.Add (TeenPattiKeys.fromPlayer,from_playername);
		req.Add (TeenPattiKeys.forChannel,channelid);
		// to_playername goes under target and channelid under forChannel.
		req.Add (TeenPattiKeys.target,to_playername);
		req.Add (TeenPattiKeys.content,content);
		
		Instance.Request ("connector.entryHandler.chat",(response)=>{
			// The chat reply reaches the caller as raw text, with no parsing.
			callback(response.ToString());
		},req,true);
	}

}
