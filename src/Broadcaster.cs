/*
 * Offline test hooks. Each method casts the shared API to its offline type and fires one named
 * broadcast with the given value. FakeBroadcastData holds two opponent seat records as JSON
 * strings.
 */
using UnityEngine;

public class Broadcaster : MonoBehaviour
{
	public void FireBroadcast(int value)
	{
		// The cast throws InvalidCastException unless TeenPattiFactory currently holds the offline
		// APIs.
		OfflinePomeloAPIs api = (OfflinePomeloAPIs)TeenPattiFactory.api;
		api.FireBroadCasts("playerSeated", value);
	}

	public void FireBroadcastOnGameStart(int value)
	{
		OfflinePomeloAPIs api = (OfflinePomeloAPIs)TeenPattiFactory.api;
		api.FireBroadCasts("gameStarted", value);
	}
}

public class FakeBroadcastData
{
	public const string opponent1 = @"{""sitId"":4,""chips"": 15000,""tableChips"": 3000,""avatarId"":2,""playerName"":""Rowan"", ""playerState"":""WAITING"",""playerId"":""41sXF0OEx"",""channelId"":1}";
	public const string opponent2 = @"{""sitId"":3,""chips"": 20000,""tableChips"": 5000,""avatarId"":2,""playerName"":""Milo"", ""playerState"":""WAITING"",""playerId"":""4y5ctdRN1"",""channelId"":1}";
}
