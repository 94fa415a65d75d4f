/*
 * Lets a seated player raise their table buy-in by picking an amount on a slider. OnShow reads the
 * room's boot, min and max buy-in, and sets one slider step per boot up to max. The slider starts
 * at the current buy-in's fraction of max. Update recomputes final_value from the slider every
 * frame. TopUp_Button sends final_value only when it exceeds the current buy-in and the player has
 * that many chips.
 */
using UnityEngine;

public class InGameTopUpDialog : PopUpBase
{
    public UILabel updatedcointext;
    public decimal min_value;
    public decimal max_value;
    public decimal final_value;
    public UISlider slider;
    public UILabel minlabel;
    public UILabel maxlabel;
    public UILabel accountbal;
    public GameObject loadingGo;
    float sliderFraction;
    /// <summary>
    /// Step size in coins. A value of 0 switches getCoinValue to a percentage of the player's
    /// chips.
    /// </summary>
    int boot = 10;
    public override void OnShow(object data = null)
    {
        boot = TeenPattiFactory.game.roomObj.bootAmount;
        min_value = (decimal)TeenPattiFactory.game.roomObj.minBuyIn;
        max_value = (decimal)TeenPattiFactory.game.roomObj.maxBuyIn;
        minlabel.text = "Min: " + min_value.ToString();
        maxlabel.text = "Max: " + max_value.ToString();
        accountbal.text = ProfileData.playerChips.ToString();

        // For example, max 1000 with boot 50 gives 20 steps. A boot of 0 gives 0 steps and avoids
        // dividing by zero.
        slider.numberOfSteps = boot != 0 ? (int)(max_value / boot) : 0;

        // The fraction is the current buy-in divided by max, and "*100/100" cancels out. For
        // example, buy-in 400 with max 1000 gives 0.4.
        sliderFraction = (float)((TeenPattiFactory.game.mySittedPlayer.initBuyInAmount / max_value) * 100 / 100);
        slider.value = sliderFraction;
    }
    public override void OnHide()
    {

    }
    public override void OnButtonClick(GameObject button)
    {
        base.OnButtonClick(button);
        switch (button.name)
        {
            case "TopUp_Button":
                // The amount must exceed the current buy-in and then must not exceed the player's
                // chips. Either failure shows a "NotAllowed" message and leaves this popup open.
                // On success the popup hides only in the request callback.
                if (final_value > TeenPattiFactory.game.mySittedPlayer.initBuyInAmount)
                {
                    if (final_value <= ProfileData.playerChips)
                    {
                        TeenPattiFactory.game.InGameTopUpRequest(final_value, (callback) =>
                        {
                            PopUpManager.HideOverlayedPopUp(PopUpType.InGameTopUpDialog);
                        });

                    }
                    else
                    {
                        PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog, true, null, "NotAllowed").SetLabel("You Have Insufficient amount, please contact Admin!!");
                    }
                }
                else
                {
                    PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog, true, null, "NotAllowed").SetLabel("You cannot recharge for amount less than your previous recharge!!");
                }
                break;

            case "Cancel_Button":
                PopUpManager.HideOverlayedPopUp(PopUpType.InGameTopUpDialog);
                break;
        }
    }

    void Update()
    {
        // Below the starting fraction with a boot, the value stays at the starting position.
        // Slider 0.2 with start 0.4, boot 50 and 20 steps still gives 50 × round(8) = 400.
        if (slider.value < sliderFraction)
        {
            if (boot != 0)
            {
                final_value = getCoinValue(sliderFraction);
                updatedcointext.text = final_value.ToString();
            }
            else
            {
                final_value =getCoinValue(slider.value);
                updatedcointext.text = ((int)final_value).ToString();
            }
        }
        else
        {
            // At or above the start, the value follows the slider, is capped at the player's
            // chips, and is shown truncated to an integer.
            final_value = getCoinValue(slider.value);
            if (final_value > ProfileData.playerChips)
                final_value = ProfileData.playerChips;
            updatedcointext.text = ((int)final_value).ToString();
        }
    }

    public decimal getCoinValue(float sliderposition)
    {
        // Boot mode gives boot times the nearest step: 0.43 × 20 = 8.6, rounded to 9, times 50
        // gives 450. Without a boot, the fraction is rounded to hundredths of the chips: 0.437
        // becomes 0.44, and 0.44 × 2000 = 880.
        if (boot != 0)
            return (decimal)(boot * Mathf.Round(sliderposition * slider.numberOfSteps));
        else
            return (decimal)(Mathf.Round(sliderposition * 100) / 100 * (float)ProfileData.playerChips);
    }
}
