/*
 * Holds server settings and, in PNS, registers the device for Google Cloud Messaging push through
 * the Prime31 plugin. Start hooks the plugin's notification and registration events, checks for
 * waiting notifications and registers with the sender id. The registration id that comes back is
 * posted with device details to the node server. An incoming notification opens its link and
 * reports the click, but only the first one after a start or resume. The pushdisplay preference is
 * reset to 0 at those points and set to 1 once a link opens.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Prime31;
using SimpleJson;

public class GCMConstant
{
	//LIVE CONFIG
	
	
	public const string port="443";
	
	public const string senderId="YOUR_GCM_SENDER_ID";

	public const string LocalRailLinks_Final = "https://game-api.example:443/api/v1/";
	public static string _NodeLink="http://203.0.113.10:8080/";
	public static string railstoken="YOUR_RAILS_TOKEN";
	public const string _GlobalsLink_Final = "https://game-api.example:443/api/v1/";

}

public class PNS : MonoBehaviour {

	string osversion;
	#region MONOBEHAVIOUR METHODS
	void Start()
	{
		NGUIDebug.Log(new object[]{"pns start"});
		// Keeps the first 16 characters of the OS description for the registration form, so that
		// string must be at least 16 characters long.
		osversion = SystemInfo.operatingSystem.Substring(0,16);
		// 0 lets the next notification open its link.
		PlayerPrefs.SetInt("pushdisplay", 0);
			
			Prime31.GoogleCloudMessagingManager.notificationReceivedEvent +=onNotificationReceived;
			Prime31.GoogleCloudMessagingManager.registrationSucceededEvent +=onRegistrationReceived;

			Prime31.GoogleCloudMessaging.checkForNotifications();
			Prime31.GoogleCloudMessaging.register(GCMConstant.senderId);

		
	}
	void Awake()
	{
		NGUIDebug.Log(new object[]{"start...."});
	}
//	Function to respond when application is resumed
	void OnApplicationFocus(bool focus)
	{
		if(focus)
		{
			PlayerPrefs.SetInt("pushdisplay", 0);
				// Removed first, as Start and each earlier focus already added them.
				Prime31.GoogleCloudMessagingManager.notificationReceivedEvent -=onNotificationReceived;
				Prime31.GoogleCloudMessagingManager.registrationSucceededEvent -=onRegistrationReceived;
				Prime31.GoogleCloudMessagingManager.notificationReceivedEvent +=onNotificationReceived;
				Prime31.GoogleCloudMessagingManager.registrationSucceededEvent +=onRegistrationReceived;
				Prime31.GoogleCloudMessaging.checkForNotifications();
			

		}
	}
	#endregion


	#region Registration


	/////////////////REGISTRATION METHODS //////////////////////////////
	/// <summary>
	/// Function to respond when the device is registered for push notifications;
	/// sends the registration to the notification server.
	/// </summary>
	/// <param name="regID">Device registration id.</param>
	void onRegistrationReceived( string regID )
	{
		// The form carries the sender id, the registration id, fixed version and environment
		// values, the trimmed OS string and the device's unique identifier.
		WWWForm form = new WWWForm();
		
		
		form.AddField("appId", GCMConstant.senderId);
		form.AddField("userDeviceId", regID);
		form.AddField("appVersion", "1.0");
		form.AddField("appEnvironment", "Android");
		form.AddField("osVersion",osversion);
		
		
		
		
		form.AddField("uuid", SystemInfo.deviceUniqueIdentifier);

	
	
		HTTP.Request request;
		// Posted to the appUser path under _NodeLink, and OnDeviceregistered only logs the reply.
		request = new HTTP.Request("post", GCMConstant._NodeLink+"appUser" , form);
		
		request.Send(OnDeviceregistered); 
		
		
	}
		
		
	
		private void OnDeviceregistered(HTTP.Request _response){
			
			try {
				Debug.Log("response"+_response.response.ToString());
				
				
			}
		catch (Exception ex)
			{
			Debug.Log(ex.ToString());
			}
		}		
		
		
		
	#endregion
	
	#region HANDLING INCOMING NOTIFICATIONS
	
	////------------------------------------Notifications Received----------------------------//

	void onNotificationReceived(Dictionary<string,object> jsonDict)
	{
		Debug.Log("JSONDict: " + jsonDict);
		
		// The plugin's dictionary is serialized back to JSON text so that the link and pushName
		// fields can be read as JSONObject fields.
		JSONObject jsonObject = new JSONObject(SimpleJson.SimpleJson.SerializeObject(jsonDict),-2,false,false);
		
		Debug.Log("Orig json "+jsonObject.ToString());
		

		JSONObject jsLink = jsonObject.GetField("link");
		JSONObject jsnotifName = jsonObject.GetField("pushName");
		Debug.Log("link "+jsLink);
		
		if (PlayerPrefs.GetInt ("pushdisplay") == 0) {
			Application.OpenURL(jsLink.str);
			// Set to 1 right after opening, so any later notifications before the next focus are
			// cancelled without opening a link.
			PlayerPrefs.SetInt ("pushdisplay", 1);
			WWWForm form = new WWWForm ();
			
			form.AddField ("pushName", jsnotifName.str);

			HTTP.Request request;
			request = new HTTP.Request ("post", GCMConstant._NodeLink + "linkClick", form);		
			request.Send (linkeUpdateResponse); 
		}
		// Every notification, whether opened or not, clears all shown notifications.
		Prime31.GoogleCloudMessaging.cancelAll();
		
	}
	
	void linkeUpdateResponse(HTTP.Request _response){
		
		try {
			Debug.Log("response"+_response.response.ToString());
			
			
		}
		catch (Exception ex) {
			Debug.Log(ex.ToString());
		}
		
	}
	
	

	#endregion
	
	
		
}
