/*
 * Forwards networking to the live API. Pomelo routes, broadcasts and connection setup go straight
 * to the static API class, while RailsRequest sends a plain HTTP request through the HTTP
 * library's Request. Both request paths can run TeenPattiExceptionHandler over the reply before
 * the callback, and both show an overlay popup when the network fails. Disconnect removes the
 * broadcasts the game registered before it closes the connection.
 */
using System;
using HTTP;
using SimpleJson;
using UnityEngine;

public class OnlinePomeloAPIs : IPomeloAPIs
{
	public OnlinePomeloAPIs ()
	{
	}

	public void DeRegisterBroadcast (string route, Action<JsonObject> callBack)
	{
		API.DeRegisterBroadCast (route, callBack);
	}

	/// <summary>
	/// The callback gets null instead of text on every failure path: no response, an exception from
	/// the reply check, or an exception while building or sending the request. callBack must
	/// therefore accept null.
	/// </summary>
	public void RailsRequest (WWWForm formData, string ReqType, string Link, Action<string> callBack = null, bool showErrorPopUp = true)
	{
		{
            try
            {
                Debug.Log("Link = " + Link);
                Request req = new Request(ReqType, Link, formData);
                req.Send((request) =>
                {
					if (request.response != null)
					{
                        Debug.Log("Response received from " + Link);
                        if (showErrorPopUp)
                        {
                            try
                            {
                                // If the handler throws on the reply text, the reply is treated as
                                // unusable: the no-internet popup is shown and the callback gets
                                // null instead of the text.
                                TeenPattiExceptionHandler.ExceptionHandler((request.response.Text), true);
                            }
                            catch (Exception)
                            {
                                PopUpManager.ShowOverlayedPopUp(PopUpType.NOInternetSplashScreenDialog, true);
                                    if (callBack != null)
                                        callBack(null);
                                return;
                            }
                        }
                        if (callBack != null)
                            callBack(request.response.Text);
					}
					else
					{
                        PopUpManager.ShowOverlayedPopUp(PopUpType.NOInternetSplashScreenDialog, true);
						if (callBack != null)
							callBack(null);
					}
                });
            }
            catch (Exception e)
            {
                Debug.Log("Some Error = " + e.Message);
                PopUpManager.ShowOverlayedPopUp(PopUpType.NOInternetSplashScreenDialog, true);
                if (callBack != null)
                    callBack(null);
            }
		}
	}
   
	public void InitializePomelo (string host, string port, Action call = null)
	{
				API.Instance.InitializePomelo (host, port, call);
	}

	public void BroadcastRegistration (string route, Action<JsonObject> callBack)
	{
		API.BroadcastRegistration (route, callBack);
	}

	public void Disconnect ()
	{
		// Each game's own broadcasts are removed before GameDataMap is cleared, because after
		// Clear those game objects are no longer reachable here.
		foreach(TeenPattiGamePlay gameData in TeenPattiFactory.GameDataMap.Values)
		{
			//Deregister Broadcast
			gameData.DeRegisterBroadCasts();
		}

		TeenPattiFactory.GameDataMap.Clear();

        // A new delegate built from the same static method compares equal to the one registered,
        // so Remove finds and drops the earlier registration.
        TeenPattiFactory.api.DeRegisterBroadcast("playerCoins", new Action<JsonObject>(TeenPattiGamePlay.OnMoneyHandler));
        TeenPattiFactory.api.DeRegisterBroadcast("casinoClosed", new Action<JsonObject>(TeenPattiGamePlay.OnCasinoClosed));
        TeenPattiFactory.api.DeRegisterBroadcast("multipleLogin", new Action<JsonObject>(TeenPattiGamePlay.OnMultipleLogin));
        TeenPattiFactory.api.DeRegisterBroadcast("topUp", new Action<JsonObject>(TeenPattiGamePlay.OnTopUp));
        TeenPattiFactory.api.DeRegisterBroadcast("maintenance", new Action<JsonObject>(TeenPattiGamePlay.OnMaintenanceToStart));
        TeenPattiFactory.api.DeRegisterBroadcast("kickPlayer", new Action<JsonObject>(TeenPattiGamePlay.OnKickOutPlayers));
        TeenPattiFactory.api.DeRegisterBroadcast("redeemRejected", new Action<JsonObject>(TeenPattiGamePlay.OnRedeemRejected));

        API.Disconnect ();
	}

	public void Request (string route, Action<JsonObject> callBack, JsonObject jObj, bool showErrorPopup = true)
	{
		// With no connection the callback is never invoked. The player's data is stored while
		// GameDataMap is still filled; Disconnect then empties the map, and the popup follows.
		if (API.IsInternetAvailable (true))
		{
			API.Request (route, (response) =>
				{
					if (showErrorPopup)
					{
						TeenPattiExceptionHandler.ExceptionHandler ((response.ToString ()), true);

					}

                    // callBack runs whether or not showErrorPopup is set and receives the raw
                    // response object.
                    callBack(response);
                    return;
				}, jObj);
		}
		else
		{
            DisconnectionProcess.Instance.StoreDisconnectedPlayerData();
            
            Disconnect();
            PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog, true, null, "NoInternet").SetLabel("Check Your Internet Connection");
		}
	}
}
