/*
 * Shows the current table's boot amount, with a rupee sign, and its blind limit from
 * TeenPattiFactory.game.tableObj, and closes on CloseButton.
 */
using UnityEngine;

public class GameInfoDialog : PopUpBase 
{

    public UILabel bootAmountLabel;
    public UILabel Blind;
    public UILabel buyIn;
    public UILabel turnTime;
    public override void OnShow(object data = null)
    {
        bootAmountLabel.text = " ₹" + TeenPattiFactory.game.tableObj.bootAmount.ToString();
        Blind.text = TeenPattiFactory.game.tableObj.blindLimit.ToString();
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
                PopUpManager.HideOverlayedPopUp(PopUpType.GameInfoDialog);
                break;
        }
    }

    
}
