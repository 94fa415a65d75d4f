/*
 * Lobby settings menu that toggles sound, logs out, and opens other popups: quit confirmation,
 * avatar, help, redeem and password reset. It hides itself each time it opens another popup. The
 * sound label reflects PlayerLocalData.Soundtoggle on show and after each toggle.
 */
using SimpleJson;
using UnityEngine;

public class LobbySettingDialog : PopUpBase
{
    public UILabel SoundLabel;

    public override void OnShow(object data = null)
    {
        if (PlayerLocalData.Soundtoggle)
        {
            SoundLabel.text = "Sound On";
        }
        else
        {
            SoundLabel.text = "Sound Off";
        }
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
                PopUpManager.ShowOverlayedPopUp(PopUpType.QuitMenuDialog);
                PopUpManager.HideOverlayedPopUp(PopUpType.LobbySettingDialog);
                break;

            case "SoundBtn":
                SoundToggle();
                break;

            case "ChangeAvatarBtn":
                PopUpManager.ShowOverlayedPopUp(PopUpType.AvatarDialog);
                PopUpManager.HideOverlayedPopUp(PopUpType.LobbySettingDialog);
                break;
            case "LogOutBtn":
                // Logout clears the saved login flag and disconnects the API. It then hides every
                // popup, not only this one, so nothing stays over the login screen.
                PlayerLocalData.IsAlreadyLogIn = false;
                API.Disconnect();
                PopUpManager.HideAllPopUps();
                ScreenManager.ShowScreen(ScreenEnum.LoginScreen);
              break;

            case "HelpBtn":
                PopUpManager.ShowOverlayedPopUp(PopUpType.HelpDialog);
                PopUpManager.HideOverlayedPopUp(PopUpType.LobbySettingDialog);
                break;

            case "Close":
                PopUpManager.HideOverlayedPopUp(PopUpType.LobbySettingDialog);
                break;

            case "RedeemBtn":
                // Passes "REDEEM" as the show data for the redeem popup.
                PopUpManager.ShowOverlayedPopUp(PopUpType.RedeemDialog, true,null,"REDEEM");
                PopUpManager.HideOverlayedPopUp(PopUpType.LobbySettingDialog);
                break;
            case "ChangePasswordBtn":

                PopUpManager.ShowOverlayedPopUp(PopUpType.ResetPasswordDialog);
                PopUpManager.HideOverlayedPopUp(PopUpType.LobbySettingDialog);
                break;
        }
    }

    void SoundToggle()
    {
        // Flips the saved flag first, so the label and the OnMusicMute call both act on the new
        // value.
        PlayerLocalData.Soundtoggle = !PlayerLocalData.Soundtoggle;
        if (PlayerLocalData.Soundtoggle)
        {
            SoundLabel.text = "Sound On";
        }
        else
        {
            SoundLabel.text = "Sound Off";
        }
        Audiomanager.Audio.OnMusicMute();
    }

}
