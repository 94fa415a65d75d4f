/*
 * Popup offering to quit or retry when there is no internet at the splash screen; clicks are
 * dispatched by the button GameObject's name.
 */
using UnityEngine;

public class NoInternetSplashScreenDialog : PopUpBase
{
	public GameObject loadingGo;
    public UILabel contentText;

    public override void OnShow(object data = null)
	{
	}

	public override void OnHide()
	{
	}

	public override void OnButtonClick(GameObject button)
	{
		switch(button.name)
		{
		case "LeaveBtn":
			Application.Quit ();
			break;
		case "RetryBtn":
			// The connection is checked only after this popup finishes hiding, so a failed retry
			// shows the same popup again.
			PopUpManager.HideOverlayedPopUp(PopUpType.NOInternetSplashScreenDialog,true,()=>{
				if (API.IsInternetAvailable(true)) {
					SplashScreen.instance.ShowLoginScreen();
				} else {
					PopUpManager.ShowOverlayedPopUp(PopUpType.NOInternetSplashScreenDialog,true,null,null);
				}
				});
			break;
		}

	}
}
