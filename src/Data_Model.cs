/*
 * Turns JSON reply text from the server into plain result objects. Each class parses the whole
 * string in its constructor and reads a boolean "status" first. It then fills the remaining fields
 * only on the branch that status selects. Table holds one channel's settings and counts, and
 * TableData collects them into a list. Parsing uses SimpleJson and the standard Parse methods, so
 * a value whose text does not fit the target type makes the constructor throw.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJson;

public class TableData
{
    public bool status;
	public string info;
    public List<Table> tables;

    public TableData(string jsondata)
    {
		var X  =  SimpleJson.SimpleJson.Parse ( jsondata );
		// bool.Parse ignores letter case, so the text "True" and "true" both parse; any other text
		// throws FormatException.
		status = bool.Parse (X.GetField("status").ToString());
		if(status == true)
		{
			// Each array element is turned back into text and parsed again as an object before its
			// fields are read. On this branch info stays null, and on the other branch tables
			// stays null, so callers must check status before using either.
			var data = SimpleJson.SimpleJson.ParseArray (X["channels"].ToString());
			tables = new List<Table>();
			for(int i=0;i<data.Count;i++)
			{
			var table = SimpleJson.SimpleJson.Parse (  data[i].ToString() );
				
				var temp= new Table();
				temp.id = table.GetField("_id").ToString();
				temp.roomTypeRef = table.GetField("roomTypeRef").ToString();
				temp.tableName = table.GetField("tableName").ToString();
				temp.bootAmount = int.Parse(table.GetField("bootAmount").ToString());
				// The server's minAllowed and maxAllowed become minBuyIn and maxBuyIn. int.Parse
				// accepts only whole numbers, so a value such as 200.5 throws.
				temp.minBuyIn = int.Parse(table.GetField("minAllowed").ToString());
				temp.maxBuyIn = int.Parse(table.GetField("maxAllowed").ToString());
				temp.maxPlayer = int.Parse(table.GetField("maxPlayer").ToString());
				temp.chaalLimit =int.Parse(table.GetField("chaalLimit").ToString());
				temp.potLimit= int.Parse(table.GetField("potLimit").ToString());
				temp.blindLimit= int.Parse(table.GetField("blindLimit").ToString());
				temp.watchingPlayers = int.Parse(table.GetField("watchingPlayers").ToString());
				temp.playingPlayers = int.Parse(table.GetField("playingPlayers").ToString());
				temp.isTableFull = bool.Parse(table.GetField("isTableFull").ToString());
				temp.tableStatus = (table.GetField("tableStatus").ToString());
					// The JSON key numberOfRoundsPlayed maps to the lower-case field
					// numberofroundsplayed.
					temp.numberofroundsplayed = int.Parse(table.GetField("numberOfRoundsPlayed").ToString());
				temp.gapBWRounds = int.Parse(table.GetField("gapBWRounds").ToString());
				tables.Add(temp);
			}
		}
		else
		{
			info = X.GetField("info").ToString();
		}
	}
}

/// <summary>
/// Holds one channel's settings and live player counts; TableData fills every field except that
/// isTableFull starts as false.
/// </summary>
public class Table
{
    public string id;
    public string roomTypeRef;
    public string tableName;
    public int bootAmount;
    public int minBuyIn;
    public int maxBuyIn;
    public int maxPlayer;
    public int chaalLimit;
    public int potLimit;
    public int blindLimit;
    public int watchingPlayers;
    public int playingPlayers;
    public bool isTableFull = false;
    public string tableStatus;
	public int numberofroundsplayed;
	public int gapBWRounds;
}

public class UserProfile
{
	public  bool status;
	public string info;
    public string playerpassword;
    public string playeravatarid;
    public string playermobilenumber;
    public string playeremail;
    public string playername;
    public string playerId;
    public string playerid;
    public bool isEnabled;

    public UserProfile(string playerjson)
    {
		var temp = SimpleJson.SimpleJson.Parse(playerjson );
		status = bool.Parse(temp.GetField("status").ToString());
		// info is read whatever the status, unlike TableData, which reads it only when status is
		// false.
		info = temp.GetField("info").ToString();

		if(status == true)
		{
			var data = SimpleJson.SimpleJson.Parse(temp["playerInfo"].ToString());
		playerpassword=((data.GetField("playerPassword") ).ToString());
		// The mobile entry is stored as the text form of its JSON value, which may be a number.
		playermobilenumber=((data.GetField("playerMobile")).ToString());
		playeremail=((data.GetField("playerEmail")).ToString());
		playername=((data.GetField("playerName")).ToString());
		// Two similar ids are kept apart: playerId comes from the "playerId" key and playerid from
		// the "_id" key.
		playerId=((data.GetField("playerId")).ToString());
		playerid=((data.GetField("_id")).ToString());
		isEnabled=bool.Parse((data.GetField("isEnabled")).ToString());
		}
    }
}

/// <summary>
/// WaitChannel and WatchChannel parse the same two-field reply and read both status and info
/// unconditionally.
/// </summary>
public class WaitChannel
{
	public bool status;
	public string info;

	public WaitChannel(string str)
	{
		var temp = SimpleJson.SimpleJson.Parse(str );
	status = bool.Parse(temp.GetField("status").ToString());
	info = temp.GetField("info").ToString();
}
}

public class WatchChannel
{
	public bool status;
	public string info;

	public WatchChannel(string str)
	{
		var temp = SimpleJson.SimpleJson.Parse(str );
		status = bool.Parse(temp.GetField("status").ToString());
		info = temp.GetField("info").ToString();
	}
}
