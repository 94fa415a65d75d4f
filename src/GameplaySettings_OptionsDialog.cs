/*
 * In-game options menu that toggles sound and opens other popups: top-up store, avatar, game info,
 * help and dealer choice. It hides itself whenever it opens another popup. The sound label mirrors
 * PlayerLocalData.Soundtoggle when shown and after each toggle. ExitBtn only closes this menu.
 */
using UnityEngine;

public class GameplaySettings_OptionsDialog : PopUpBase
{
    public UILabel SoundLabel;

    public GameObject topUpBtn;

    public GameObject changeDealerBtn;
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
                PopUpManager.HideOverlayedPopUp(PopUpType.GameplaySettings_OptionsDialog);
                break;

            case "SoundBtn":
                SoundToggle();
                break;
            case "TopUpBtn":
                PopUpManager.HideOverlayedPopUp(PopUpType.GameplaySettings_OptionsDialog);
                PopUpManager.ShowOverlayedPopUp(PopUpType.IAPDialog);

                break;
            case "ChangeAvatarBtn":
                PopUpManager.ShowOverlayedPopUp(PopUpType.AvatarDialog);
                PopUpManager.HideOverlayedPopUp(PopUpType.GameplaySettings_OptionsDialog);
                break;
            case "GameInfoBtn":
                PopUpManager.ShowOverlayedPopUp(PopUpType.GameInfoDialog);
                PopUpManager.HideOverlayedPopUp(PopUpType.GameplaySettings_OptionsDialog);
                break;
            case "HelpBtn":
                PopUpManager.HideOverlayedPopUp(PopUpType.GameplaySettings_OptionsDialog);
                PopUpManager.ShowOverlayedPopUp(PopUpType.HelpDialog);
                break;
            case "ChangeDealerBtn":
                PopUpManager.HideOverlayedPopUp(PopUpType.GameplaySettings_OptionsDialog);
                PopUpManager.ShowOverlayedPopUp(PopUpType.DealerAvatarDialog);
                break;
        }
    }

    void SoundToggle()
    {
        // The saved flag is flipped first, so the label and the Audiomanager.OnMusicMute call both
        // follow the new state.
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
