/*
 * Handles a login popup that sends the typed name to the server as a profile update. A click on
 * LoginButton checks that the input is not empty and sends the update request. On a true status
 * the sent name is stored, the name-updated event is raised and the popup is hidden. The avatar
 * popup is opened when the stored name reads "Guest User" right after the request is sent.
 */
using System;
using UnityEngine;
using SimpleJson;

public class LoginDialogue : PopUpBase
{
  #region Public members
  public UIInput userNameInput;
  public GameObject loadingGo;
  #endregion

  #region Private members
  private string userName;
  #endregion

  public override void OnShow(object data)
  {
  }

  public override void OnHide()
  {

  }

  public override void OnButtonClick(GameObject param)
  {
    base.OnButtonClick(param);

    switch (param.name)
    {

      //Logic to Login a Guest Player
      case "LoginButton":
        // Only null or empty input is refused; a name made of spaces passes and is sent as typed.
        if (CheckValidation(userNameInput.value))
        {
          Debug.Log(userNameInput.value);
          
          UpdateProfileRequest();
          if(ProfileData.playerName == "Guest User") {
               PopUpManager.ShowOverlayedPopUp ( PopUpType.AvatarDialog, true, null, null );
          }
        }

        break;
    }
  }

  /// <summary>
  /// Request to Update Name
  /// </summary>

  /*-------
   UpadateProfile
   [Receive] Server -> Client : connector.entryHandler.updateProfile
   status
   [Response] Client -> Server : connector.entryHandler.updateProfile
  -------*/

  void UpdateProfileRequest()
  {
    string name = userNameInput.value;
    JsonObject data = new JsonObject();
    data.Add("playerName", name);
    TeenPattiFactory.api.Request("connector.entryHandler.updateProfile", CallBackData =>
    {
      Debug.Log("Update Profile = " + CallBackData.ToString());
      // The status is compared in lower case, so "True" and "true" both count as success; any
      // other value leaves the popup open and the stored name unchanged.
      if (CallBackData["status"].ToString().ToLower() == "true")
      {
        Debug.Log("hide [popup here");
        // Keeps the name that was sent, not edits made while the request was pending.
        ProfileData.playerName = name;
        TeenPattiEvents.TriggerOnUpdatePlayerName();
        PopUpManager.HideOverlayedPopUp(PopUpType.LoginDialog, true);


      }

    }
    , JsonFactory.UpdateProfileName(PlayerLocalData.PlayerToken, data), true);
  }

  bool CheckValidation(string userInputValue)
  {
    if (string.IsNullOrEmpty(userInputValue))
    {
      return false;
    }
    return true;
  }
}
