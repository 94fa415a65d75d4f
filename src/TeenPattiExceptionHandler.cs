/*
 * Handles a server JSON reply whose status is false. Depending on the message and request route,
 * it returns to the room screen, shows the generic error pop-up with the message, or shows the
 * insufficient-coins dialog. A reply whose status is true or missing is ignored, and with visible
 * false nothing is shown. KeyExceptionHandler shows the generic pop-up with a missing key name.
 */
using UnityEngine;
using SimpleJson;

public class TeenPattiExceptionHandler {
		
	public static void ExceptionHandler(string jsondata, bool visible)
	{
		string errmessage = string.Empty;
		
		JsonObject myData = SimpleJson.SimpleJson.Parse(jsondata);
		// status must be present and read as "true" or "false" for bool.Parse.
		if (myData.ContainsKey("status") && !bool.Parse(myData.GetField("status").ToString().ToLower())) {
			errmessage = myData.GetField("info").ToString();

			string route = "default";
			if(myData.HasField("route"))
				route = myData.GetField("route").ToString();
			if(visible) {
				// These three messages force the route to "Agent", which is handed to the pop-up.
				if(errmessage.Contains("Agent does not exists on server !!") || errmessage.Contains("User already registered on server, please contact your agent !!") || errmessage.Contains("You already have withdrawal request !!")) {
					route = "Agent";
				}

				Debug.Log(errmessage);
				PopUpType exceptionpopuptype = PopUpType.SomethingWentWrongDialog;
				// A failed table or channel lookup drops every cached game and the
				// disconnected-player record, then goes back to the room screen.
				if(errmessage == "Error occurred while fetching details of table/channel" || errmessage == "Error occurred while fetching details of channel"){
					Debug.LogError(jsondata);
					PopUpManager.HideAllPopUps();
					TeenPattiFactory.GameDataMap.Clear ();
					TeenPattiFactory.disconnectedPlayer = null;
					ScreenManager.ShowScreen(ScreenEnum.RoomScreen, null, null);
				}
				else if(route != "connector.entryHandler.sideShowResponse" && route != "connector.entryHandler.joinChannel" && route != "connector.entryHandler.sitHere") {
					var popup = PopUpManager.ShowOverlayedPopUp(exceptionpopuptype,true,null,route).gameObject;
					// The pop-up needs a Container/ContentLabel child holding a UILabel.
					UILabel label =  popup.transform.FindChild("Container").FindChild("ContentLabel").GetComponent<UILabel>();
					label.text = errmessage;
				}
				else if(route == "connector.entryHandler.sitHere") {
					PopUpManager.ShowOverlayedPopUp(PopUpType.InsufficientCoinsDialog,true);
				}
			}
			return;
		}
	}


	public static void KeyExceptionHandler(string keyMissing,bool visible) {
		if(visible) {
			PopUpType exceptionpopuptype = PopUpType.SomethingWentWrongDialog;
			var popup = PopUpManager.ShowOverlayedPopUp(exceptionpopuptype,true).gameObject;
			// The message label is taken to be the pop-up's sixth child.
			popup.transform.GetChild(5).GetComponent<UILabel>().text = keyMissing;
		}
	}
}
