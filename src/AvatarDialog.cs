/*
 * Popup for picking one of fourteen avatars. On show, it marks the current choice by enabling the
 * Frame child of the object named Avatar_<id>. Each avatar click parses the id from the button
 * name, asks the server to change it, stores it locally and moves the frame. OK raises the
 * profile-picture event with the stored id and closes the popup.
 */
using UnityEngine;
using SimpleJson;
public class AvatarDialog : PopUpBase {

	private int currentAvatarId;
	private GameObject[] avatars;
	
	public override void OnShow (object data=null)
	{
		// The tagged avatars are cached here and reused by SelectAvatar, so OnShow must run before
		// any click.
		avatars = GameObject.FindGameObjectsWithTag ("Avatar");
			for (int i = 0; i < avatars.Length; i++) {

				if(avatars[i].transform.FindChild("Frame"))
					avatars[i].transform.FindChild ("Frame").gameObject.SetActive (avatars[i].name == "Avatar_" + ProfileData.avatarID);
			}
	}

	public override void OnHide ()
	{
		
	}

	public override void OnButtonClick (GameObject button)
	{
		base.OnButtonClick (button);
		switch (button.name) {
			case "Avatar_1":
			case "Avatar_2":
			case "Avatar_3":
			case "Avatar_4":
			case "Avatar_5":
			case "Avatar_6":
			case "Avatar_7":
			case "Avatar_8":
			case "Avatar_9":
			case "Avatar_10":
			case "Avatar_11":
			case "Avatar_12":
			case "Avatar_13":
			case "Avatar_14":
			// The number after the underscore is the id, so "Avatar_12" gives 12.
			currentAvatarId = int.Parse(button.name.Split(new char[] { '_' })[1]);

			string channelName = string.Empty;
			// With no game joined, the channel name stays empty; otherwise the current table's
			// channel goes with the request.
			if(TeenPattiFactory.GameDataMap.Count > 0)
			{
				channelName = TeenPattiFactory.game.joinTable.channelid;
			}
			// The callback only logs, so the local id and the frame change at once without waiting
			// for the reply.
			TeenPattiFactory.api.Request("connector.entryHandler.changeAvtarId", (callback) => {
				Debug.Log("ChangeAvatar Request= " + callback.ToString());
			},JsonFactory.GetChangeAvatarId(ProfileData.playerId,channelName,currentAvatarId),true);
			PlayerLocalData.AvtarId = currentAvatarId;
			SelectAvatar(button);
			break;
		
		case "OkButton":
			TeenPattiEvents.TriggerOnProfilePiChanged(ProfileData.playerId,ProfileData.avatarID);
			PopUpManager.HideOverlayedPopUp (PopUpType.AvatarDialog);
			break;
		}
	}

	private void SelectAvatar(GameObject avatar){
		for (int i = 0; i < avatars.Length; i++) {
			if(avatars[i].transform.FindChild ("Frame"))
				avatars[i].transform.FindChild ("Frame").gameObject.SetActive (false);
		}
		
		ProfileData.avatarID = currentAvatarId;
		PlayerLocalData.AvtarId = ProfileData.avatarID;
		avatar.transform.FindChild ("Frame").gameObject.SetActive (true);
	}
}
