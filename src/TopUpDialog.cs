/*
 * A buy-in and redeem popup built around one slider. OnShow picks a mode from its argument:
 * bankrupt buy-in, redeem, plain buy-in, or a seat number. It sets boot and the slider range
 * through SetDisplay, and renames the action button so OnButtonClick can dispatch by name. Every
 * frame, Update turns the slider position into final_value through getCoinValue, and the buy or
 * redeem request sends that value. A boot of zero marks redeem mode throughout.
 */
using UnityEngine;

/// <summary>
/// TopUpDialog
/// </summary>
public class TopUpDialog : PopUpBase
{

    /// <summary>
    /// The chip step for buy-ins; zero switches getCoinValue and Update to redeem percentages.
    /// </summary>
    private int boot = 10;
    bool banckrupt;
    string str;
    public UILabel headingLabel;
    public GameObject BuyIntoBtn;
    public UILabel updatedcointext;
    public decimal min_value;
    public decimal max_value;
    public decimal final_value;
    public UISlider slider;
    public UILabel minlabel;
    public UILabel maxlabel;
    public UILabel accountbal;
    public GameObject loadingGo;
    /// <summary>
    /// Seat passed in when the dialog opens; it is sent with the sit request.
    /// </summary>
    private int selectedSeat;

    #region PopUpBase implementation

    public override void OnShow(object data = null)
    {
        // str is cleared on each show and set to "BANKRUPT" only in the BANKRUPT branch, which
        // Cancel acts on.
        banckrupt = false;
        str = string.Empty;
        if (data != null && data.ToString() == "BANKRUPT")
        {
            boot = TeenPattiFactory.game.roomObj.bootAmount;
            banckrupt = true;
            str = "BANKRUPT";
            SetDisplay("BuyIntoGame_Button", "BUY INTO GAME", "Buy Into Game", TeenPattiFactory.game.roomObj.minBuyIn, TeenPattiFactory.game.roomObj.maxBuyIn, false);
        }
        else if(data != null && data == (object)"REDEEM")
        {
            // Redeem lets the slider pick 0 to 100 percent of the player's chips in steps of about
            // one percent.
            boot = 0;
            slider.numberOfSteps = 100;
            slider.value = 0;
            SetDisplay("Redeem_Button", "REDEEM POINTS", "REDEEM", 0, ProfileData.playerChips, true);
        }
        else if (data != null && data == (object)"Buy Into Game")
        {
            boot = TeenPattiFactory.game.roomObj.bootAmount;
            SetDisplay("BuyIntoGame_Button", "BUY INTO GAME", "Buy Into Game", TeenPattiFactory.game.roomObj.minBuyIn, TeenPattiFactory.game.roomObj.maxBuyIn, false);
        }
        else
        {
            // Any other argument is taken as the seat number; a null or non-int argument makes the
            // cast throw.
            boot = TeenPattiFactory.game.roomObj.bootAmount;
            str = string.Empty;
            selectedSeat = (int)data;
            SetDisplay("BuyIntoGame_Button", "BUY INTO GAME", "Buy Into Game", TeenPattiFactory.game.roomObj.minBuyIn, TeenPattiFactory.game.roomObj.maxBuyIn, false);
        }
        accountbal.text = ProfileData.playerChips.ToString();
    }

    private void SetDisplay(string btnName, string headingText, string btnText, decimal minVal, decimal maxVal, bool isRefund = false)
    {
        if (!isRefund)
        {
            // The step count is how many boots fit into the maximum buy-in, for example 5000 / 100
            // = 50; the slider starts at 0.1.
            slider.numberOfSteps = (int)(maxVal / boot);
            slider.value = 0.1f;
        }
        BuyIntoBtn.GetComponentInChildren<UILabel>().text = btnText;
        // Renaming the button is what routes its click to BuyIntoGame or RedeemAmount.
        BuyIntoBtn.name = btnName;
        headingLabel.text = headingText;
        min_value = minVal;
        max_value = maxVal;
        minlabel.text = "Min: " + minVal.ToString();
        maxlabel.text = "Max: " + maxVal.ToString();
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
            case "BuyIntoGame_Button":
                BuyIntoGame();
                break;
            case "Redeem_Button":
                RedeemAmount();
                // The redeem popup closes at once without waiting for the request's result.
                PopUpManager.HideOverlayedPopUp(PopUpType.BuyInGameDialogue);
                break;
            case "Cancel_Button":
                // Cancel on a bankrupt prompt leaves the table; otherwise it only closes the
                // dialog.
                if (str == "BANKRUPT")
                {
                    PopUpManager.HideAllPopUps();
                    TeenPattiFactory.game.LeaveRequest();
                }
                else
                {
                    PopUpManager.HideOverlayedPopUp(PopUpType.BuyInGameDialogue);
                }
                break;
        }
    }

    #endregion

    void RedeemAmount()
    {
        // Leaves any current table before the redeem request is sent.
        if (TeenPattiFactory.GameDataMap.Count > 0)
        {
            TeenPattiFactory.game.LeaveRequest();
        }
        TeenPattiGamePlay.RedeemRequest(final_value);
    }

    void Update()
    {

        // Buy-ins cannot go below the 0.1 position. For example, a boot of 100 with 50 steps has a
        // floor of 100 * round(5) = 500. Redeem uses the raw position.
        if (slider.value < .1f)
        {
            if (boot != 0)
            {
                final_value = getCoinValue(.1f);
                updatedcointext.text = final_value.ToString();
            }
            else
            {
                final_value = getCoinValue(slider.value);
                updatedcointext.text = ((int)final_value).ToString();
            }
        }
        else
        {
            final_value = getCoinValue(slider.value);
            // Above the floor, the value is capped at the player's chips. For example, 6000 with
            // 4000 chips shows 4000.
            if (final_value > ProfileData.playerChips)
            {
                final_value = ProfileData.playerChips;
            }
            updatedcointext.text = ((int)final_value).ToString();
        }

    }

    /// <summary>
    /// Buy-in: boot * pos * steps, rounded to whole boots, e.g. 100 * 0.3 * 50 = 1500.
    /// Redeem: pos, rounded to 2 decimals, * chips, e.g. 0.3 * 2000 = 600.
    /// </summary>
    public decimal getCoinValue(float sliderposition)
    {
        if (boot != 0)
        {
            return (decimal)(boot * Mathf.Round(sliderposition * slider.numberOfSteps));
        }
        else
        {
            return (decimal)((Mathf.Round(sliderposition * 100) / 100) * (float)ProfileData.playerChips);

        }
    }
    /// <summary>
    /// Checks the chips first, then sends final_value as a purchase when bankrupt, or as a sit
    /// request for selectedSeat otherwise.
    /// </summary>
    public void BuyIntoGame()
    {
        if (ProfileData.playerChips >= final_value)
        {
            if (banckrupt)
            {
                loadingGo.SetActive(true);
                // On success the player state is reset to NONE and the seat view, bottom profile
                // and sit-out state are refreshed; on failure only this dialog closes.
                TeenPattiFactory.game.PurchaseRequest(final_value, delegate (bool status)
                {
                    loadingGo.SetActive(false);

                    if (status)
                    {
                        PopUpManager.HideAllPopUps();
                        TeenPattiFactory.game.mySittedPlayer.playerState = PlayerState.NONE;
                        GamePlayScreen.Instance.playerViews[TeenPattiFactory.game.mySittedPlayer.playerRotatedPos].CheckPlayerState();
                        GamePlayScreen.Instance.PlayerProfileBottomUI(false);
                        GamePlayScreen.Instance.SitOut(false, false);
                    }
                    else
                    {
                        PopUpManager.HideOverlayedPopUp(PopUpType.BuyInGameDialogue);
                    }
                });
            }
            else
            {             
                loadingGo.SetActive(true);
                TeenPattiFactory.game.SitRequest(delegate (bool success)
                {
                    loadingGo.SetActive(false);
                    if (success)
                    {
                        // The buy-in is stored on the seated player only after the sit request
                        // succeeds.
                        TeenPattiFactory.game.mySittedPlayer.initBuyInAmount = final_value;
                    }
                }, selectedSeat, final_value);
            }
        }
        else
        {
            // With the NotAllowed key, the error dialog's OK only closes it.
            PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog, true, null, "NotAllowed").SetLabel("You Have Insufficient amount, please contact Admin!!");
        }
    }

}
