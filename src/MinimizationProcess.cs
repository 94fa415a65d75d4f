/*
 * When the app resumes from pause outside the splash screen with internet available, it saves
 * player data, disconnects, then reconnects to the server.
 */
using UnityEngine;

public class MinimizationProcess : MonoBehaviour {
	public GameObject iap1;
	public GameObject iap2;
	void OnApplicationPause(bool pauseStatus)
	{

		if ((pauseStatus == false)&&(ScreenManager.currentScreen != ScreenEnum.SplashScreen)&& API.IsInternetAvailable(true))
		{

			DisconnectionProcess.Instance.StoreDisconnectedPlayerData ();
			TeenPattiFactory.api.Disconnect ();
			DisconnectionProcess.Instance.ReconnectToServer(true);
		}
	}
}
