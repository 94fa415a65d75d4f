/*
 * Parses a room-list JSON reply into a status plus either a list of Room objects or, when status
 * is false, the server's info message. Each room entry is read field by field into a new Room.
 * Several keys are renamed on the way: _id to id, minAllowed and maxAllowed to minBuyIn and
 * maxBuyIn, and playingPlayers to onlinePlayerCount.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJson;
/*{
  "status": true,
  "info": "Successful get RoomDetails",
  "rooms": [
    {
      "_id": "54e7a2e5cdaaes356",
      "roomName": "Room1",
      "bootAmount": 5,
      "minAllowed": 10,
      "maxAllowed": 150,
      "maxPlayer": 5,
      "chaalLimit": 100,
      "potLimit": 100,
      "blindLimit": 100,
      "tableInstance": 0,
      "playingPlayers": 3
    }
  ]
}*/
public class RoomData
{
	public bool status;
	public string info;
	public List<Room> rooms;
	public RoomData(string tableRoomData)
	{
		JsonObject objj = SimpleJson.SimpleJson.Parse (tableRoomData);

		status = bool.Parse (objj.GetField ("status").ToString());
		// On failure rooms is never created and stays null; only info is set.
		if (status) 
		{
			JsonArray arrRoom = SimpleJson.SimpleJson.ParseArray (objj.GetField ("rooms").ToString ());
			rooms = new List<Room> ();
			for(int i = 0; i < arrRoom.Count; i++)
			{
				Room room = new Room ();
				JsonObject roomData = SimpleJson.SimpleJson.Parse (arrRoom[i].ToString ());

				room.id = roomData.GetField ("_id").ToString ();
				room.roomName = roomData.GetField ("roomName").ToString ();
				// Numbers are read with int.Parse, so a fractional value such as 5.5, or one
				// beyond int range, throws and stops the whole list.
				room.bootAmount = int.Parse (roomData.GetField ("bootAmount").ToString());
				room.minBuyIn = int.Parse (roomData.GetField ("minAllowed").ToString());
				room.maxBuyIn = int.Parse (roomData.GetField ("maxAllowed").ToString() );
				room.maxPlayer = int.Parse (roomData.GetField ("maxPlayer").ToString() );
				room.chaalLimit = int.Parse (roomData.GetField ("chaalLimit").ToString() );
				room.potLimit = int.Parse (roomData.GetField ("potLimit").ToString() );
				room.blindLimit = int.Parse (roomData.GetField ("blindLimit").ToString() );
				room.tableInstance = int.Parse (roomData.GetField ("tableInstance").ToString() );
				room.onlinePlayerCount = int.Parse (roomData.GetField ("playingPlayers").ToString());
				rooms.Add (room);
			}
		}
		else 
		{
			info = objj.GetField ("info").ToString();
		}
	}
}

/// <summary>
/// Plain holder for one room's settings; the empty constructor leaves every field at its default
/// until RoomData fills them.
/// </summary>
public class Room
{
	public string id;
	public string roomName;
	public int bootAmount;
	public int minBuyIn;
	public int maxBuyIn;
	public int maxPlayer;
	public int chaalLimit;
	public int potLimit;
	public int blindLimit;
	public int tableInstance;
	public int onlinePlayerCount;

	public Room() 
	{
	}
}
