/*
 * A popup with no setup. Its Cancel button closes it and then disconnects through API.Disconnect.
 */
using UnityEngine;

/// <summary>
/// WrongFormatDialogBox
/// </summary>
public class WrongFormatDialogBox : PopUpBase
{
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
            // Buttons other than CancelBtn get only the base handling.
            case "CancelBtn":             
                PopUpManager.HideOverlayedPopUp(PopUpType.WrongFormatDialog);
                API.Disconnect();
                break;
        }
    }
}
