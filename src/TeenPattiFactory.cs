/*
 * Static registry of live games keyed by channel id, with a current channel id that game resolves,
 * plus the chosen online or offline API object.
 */
using UnityEngine;

using System.Collections.Generic;

public class TeenPattiFactory {

	public static Dictionary<string,TeenPattiGamePlay> GameDataMap = new Dictionary<string, TeenPattiGamePlay>();
	public static TeenPattiGamePlay game{
		get{
			// Throws KeyNotFoundException if currentChannelID has no entry, e.g. after GameDataMap
			// is cleared.
			return GameDataMap[currentChannelID];
		}
	}
	public static string currentChannelID;
	public static DisconnectedPlayerData disconnectedPlayer;

	public static string AddNewGame(JoinTable joinTableData, Room selectedRoom, Table selectedTable){
		// Add throws for a channel id already present; the new game becomes current.
		GameDataMap.Add(joinTableData.channelid,new TeenPattiGamePlay(joinTableData,selectedRoom,selectedTable));
		currentChannelID = joinTableData.channelid;
		return currentChannelID;
	}

	public static void SetCurrentGame(string channelId){
		// The id is not checked here; game throws later if it is absent.
		currentChannelID = channelId;
	}

	public static IPomeloAPIs api;
	
	public static IPomeloAPIs GetOfflineAPIs(){
		api = new OfflinePomeloAPIs();
		return api;
	}
	
	public static IPomeloAPIs GetOnlineAPIs(){
		api = new OnlinePomeloAPIs ();
		return api;
	}
}
