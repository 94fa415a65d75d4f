/*
 * Message popup for top-up and redeem notices: OnShow picks the heading from its argument, and OK
 * closes the popup.
 */
using UnityEngine;

/// <summary>
/// TopupMsgDialogue
/// </summary>
public class TopupMsgDialogue : PopUpBase
{
  
    public GameObject oneBtn;
    public UILabel msg;
    public UILabel headingLbl;
    #region PopUpBase implementation

    public override void OnShow(object data = null)
    {
        // RedeemRejected changes only the heading, so msg keeps whatever text it had; any other
        // argument is shown as the message.
        if (data != null && data.ToString() == "RedeemRejected")
        {
            headingLbl.text = "REDEEM REJECTED";
        }
        else
        {
            headingLbl.text = "TOP UP RECHARGE";
            msg.text = data.ToString();
        }
    }

    public override void OnHide()
    {

    }

    #endregion

    #region PopUpBase overrides

    public override void OnButtonClick(GameObject button)
    {
        base.OnButtonClick(button);

        switch (button.name)
        {
            case "OkBtn":
                PopUpManager.HideOverlayedPopUp(PopUpType.TopUpMsgDialogue);
                break;
               
        }
    }

    #endregion
}
