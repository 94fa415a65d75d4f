/*
 * Test hook that fires the offline API's game-over broadcast with the given value.
 */
using UnityEngine;

public class GameOverTest : MonoBehaviour
{
	public Transform intialCardPos;

	public void FireGameOverBroadcast(int value)
	{
		OfflinePomeloAPIs api = (OfflinePomeloAPIs)TeenPattiFactory.api;
		api.FireBroadCasts("gameOver", value);
	}

	public void FireCardDistribution()
	{
	}
}
