/*
 * Times out a loading popup: ten seconds after it is enabled, it hides itself, saves the
 * disconnected player's data, disconnects and shows a something-went-wrong dialog.
 */
using UnityEngine;

public class LoadingTimerPopup : MonoBehaviour {

	public bool stoptimer;

	float loadingTimer;
	bool startTimer;
	public UILabel OkText;
	void OnEnable()
	{
		startTimer = true;
		loadingTimer = 10f;
	}
	void OnDisable()
	{
		startTimer = false;
	}
	void Update()
	{
		if(startTimer)
		{
			// Setting stoptimer pauses the countdown without resetting it; disabling and
			// re-enabling the object restarts it from ten seconds.
			if(!stoptimer)
			{
					if (loadingTimer > 0)
					{
						loadingTimer -= Time.deltaTime;
					}
					else
					{
						this.gameObject.SetActive(false);
						startTimer = false;
						loadingTimer = 0;
						DisconnectionProcess.Instance.StoreDisconnectedPlayerData ();
						TeenPattiFactory.api.Disconnect ();
						PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog, true, null, "NoInternet");
					}
			}

		}
	}

}
