/*
 * Shows the in-room settings menu: sound toggle, avatar, help, redeem and password popups, logout
 * and exit. Most buttons open their target popup and then hide this one. The sound label is set
 * from PlayerLocalData.Soundtoggle on each show and on each toggle.
 */
using UnityEngine;

public class RoomSettings_OptionsDialog : PopUpBase
{
  #region Public Members
  public UILabel SoundLabel;
  #endregion

  #region Base Class overrides
  public override void OnShow(object data = null)
  {
    if(PlayerLocalData.Soundtoggle)
      SoundLabel.text = "Sound On";
    else
      SoundLabel.text = "Sound Off";
  }

  public override void OnHide()
  {

  }

  public override void OnButtonClick(GameObject button)
  {
    base.OnButtonClick(button);
    switch (button.name)
    {
      case "ExitBtn":
        // Exit only switches to the login screen; unlike LogOutBtn, it neither disconnects nor
        // clears the logged-in flag or the other popups.
        ScreenManager.ShowScreen ( ScreenEnum.LoginScreen );
        PopUpManager.HideOverlayedPopUp(PopUpType.RoomSettings_OptionsDialog, true, null);
        break;

      case "SoundBtn":
        SoundToggle();
        break;

      case "ChangeAvatarBtn":
        PopUpManager.ShowOverlayedPopUp(PopUpType.AvatarDialog, true,null, null);
        PopUpManager.HideOverlayedPopUp(PopUpType.RoomSettings_OptionsDialog, true, null);
        break;

      case "LogOutBtn":
        // The logged-in flag is cleared before disconnecting, and all popups are closed before the
        // login screen is shown.
        PlayerLocalData.IsAlreadyLogIn = false;
        API.Disconnect ( );
        PopUpManager.HideAllPopUps();
        ScreenManager.ShowScreen ( ScreenEnum.LoginScreen );
        break;

      case "HelpBtn":
       PopUpManager.ShowOverlayedPopUp( PopUpType.HelpDialog, true, null, null);
       PopUpManager.HideOverlayedPopUp(PopUpType.RoomSettings_OptionsDialog, true, null);
        break;

      case "Close":
        PopUpManager.HideOverlayedPopUp ( PopUpType.RoomSettings_OptionsDialog , true );
        break;

      case "RedeemBtn":
        PopUpManager.ShowOverlayedPopUp( PopUpType.RedeemDialog, true, null, "REDEEM");
        PopUpManager.HideOverlayedPopUp(PopUpType.RoomSettings_OptionsDialog, true, null);
        break;
      
      case "ChangePasswordBtn" :
        PopUpManager.ShowOverlayedPopUp(PopUpType.ResetPasswordDialog, true,null, null);
        PopUpManager.HideOverlayedPopUp(PopUpType.RoomSettings_OptionsDialog, true, null);
        break;
    }
  }

  //PRIVATE METHODS

  void SoundToggle()
  {
    // The flag is flipped before the label is set, so the label shows the new state; for example,
    // a flag that was on now reads "Sound Off".
    PlayerLocalData.Soundtoggle = !PlayerLocalData.Soundtoggle;
    if(PlayerLocalData.Soundtoggle)
      SoundLabel.text = "Sound On";
    else
      SoundLabel.text = "Sound Off";

    Audiomanager.Audio.OnMusicMute();
  }
  #endregion
}
