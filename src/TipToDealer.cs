/*
 * Confirmation popup for tipping the dealer. OnShow displays and parses the amount passed in, and
 * the Tip button hands that amount to the game play screen before closing.
 */
using UnityEngine;
/// <summary>
/// TipToDealer
/// </summary>
public class TipToDealer : PopUpBase
{
    public UILabel textLbl;
    decimal tipAmount;

    public override void OnShow(object data = null)
    {

        if (data != null)
        {
            textLbl.text = data.ToString();
            // decimal.Parse throws on text that is not a number; the earlier amount is kept when
            // data is null.
            tipAmount = decimal.Parse(data.ToString());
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
            case "TipBtn":
                GamePlayScreen.Instance.GiveTipToDealer(tipAmount);
                PopUpManager.HideOverlayedPopUp(PopUpType.TipToDealer);               
                break;
            case "CancelBtn":
                PopUpManager.HideOverlayedPopUp(PopUpType.TipToDealer);                
                break;
        }
    }
}
