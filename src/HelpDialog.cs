/*
 * Help popup with no show or hide logic; CloseButton hides it.
 */
using UnityEngine;

public class HelpDialog : PopUpBase {


    public override void OnShow(object data = null)
    {
        
    }
    public override void OnHide()
    {
        
    }

    public override void OnButtonClick(GameObject button)
    {
        base.OnButtonClick(button);
        switch (button.name)
        {
            case "CloseButton":
                PopUpManager.HideOverlayedPopUp(PopUpType.HelpDialog);
                break;

        }
    }
}
