/*
 * Plain holder for a player, channel, room, screen and two flags, with each argument of the full
 * constructor copied into the field of the same name.
 */
using UnityEngine;

public class DisconnectedPlayerData
{
	public Player player;
	public string channelId;
	public string roomId;

	public bool isPlaying;
	public bool isMyPlayerSeated;

	public ScreenEnum currentScreen;

	public DisconnectedPlayerData()
	{

	}
	/// <summary>
	/// Argument order differs from field order: the seated flag comes first.
	/// </summary>
	public DisconnectedPlayerData(bool isMyPlayerSeated,Player player,string channelId,bool isPlaying,string roomId,ScreenEnum currentScreen)
	{
		this.player=player;
		this.channelId=channelId;
		this.isPlaying=isPlaying;
		this.roomId=roomId;
		this.isMyPlayerSeated = isMyPlayerSeated;
		this.currentScreen = currentScreen;
	}
}
