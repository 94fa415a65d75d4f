/*
 * Lets the player choose one of two dealer avatars. The choice is saved in
 * PlayerLocalData.DealerId, and the matching dealer and highlight frame are shown. OkButton only
 * closes the popup, because each pick is stored the moment it is made.
 */
using UnityEngine;

public class DealerAvatarDialog : PopUpBase {

    public GameObject dealer1;
    public GameObject dealer2;
    public GameObject frame1;
    public GameObject frame2;

    public override void OnShow(object data = null) 
    {
        // A stored id of 0 is treated as unset and defaults to dealer 1.
        if (PlayerLocalData.DealerId == 0)
        {
            PlayerLocalData.DealerId = 1;
        }
        ShowSelectedDealer(PlayerLocalData.DealerId);        
    }

    public override void OnHide() {

    }

    public override void OnButtonClick(GameObject button) {
        base.OnButtonClick(button);
        switch (button.name)
        {
            case "Dealer_1":
            case "Dealer_2":
                SelectAvatar(button);
                break;

            case "OkButton":
                PopUpManager.HideOverlayedPopUp(PopUpType.DealerAvatarDialog);
                break;
        }
    }

    //Select or change Avatar
    void SelectAvatar(GameObject dealer)
    {
        // The id comes from the button name after the underscore: "Dealer_2" gives 2.
        int id = int.Parse(dealer.name.Split('_')[1]);
        PlayerLocalData.DealerId = id;
        ShowSelectedDealer(id); ;    
    }


    void ShowSelectedDealer(int dealerId)
    {
        // Any id other than 1 shows dealer 2.
        if (dealerId == 1)
        {
            dealer1.SetActive(true);
            dealer2.SetActive(false);
            frame1.gameObject.SetActive(true);
            frame2.gameObject.SetActive(false);
        }
        else
        {
            dealer1.SetActive(false);
            dealer2.SetActive(true);
            frame1.gameObject.SetActive(false);
            frame2.gameObject.SetActive(true);
        }
    }
}
