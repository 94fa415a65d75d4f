/*
 * Presents either the daily or the hourly bonus, chosen by the string passed to OnShow. On Collect
 * it sends a coin update for that bonus. bonusType and bonusValue carry the choice from OnShow to
 * the click.
 */
using UnityEngine;

public class DailyBonusDialog : PopUpBase {
	public UILabel heading;
    public UILabel content;
    public UILabel amount;

    private decimal bonusValue;
    private string bonusType;

    public override void OnShow(object data = null) {

        // Any data other than "Daily" or "Hourly" changes nothing, so the labels and fields keep
        // the values from the previous showing.
        if ((data as string) == "Daily")
        {
            heading.text = "DAILY BONUS";
            content.text = "Collect Your DailyBonus Chips !";
            Debug.Log(ProfileData.dailyBonusAmount);
            amount.text = ProfileData.dailyBonusAmount.ToString();
            bonusValue = ProfileData.dailyBonusAmount;
            bonusType = "isDailyBonusCollected";
        }

        if ((data as string) == "Hourly")
        {
            heading.text = "HOURLY BONUS";
            content.text = "Collect Your HourlyBonus Chips !";
            amount.text = ProfileData.HourlyBonusAmount.ToString();
            bonusValue = ProfileData.HourlyBonusAmount;
            bonusType = "isHourlyBonusCollected";
        }
   	}

	public override void OnHide() {

	}

	public override void OnButtonClick(GameObject button) {
		base.OnButtonClick(button);
		switch(button.name) {
			case "Collect":
                // bonusType is the flag name sent with the update, and no completion callback is
                // given.
                TeenPattiGamePlay.UpdateCoinRequest(bonusType, bonusValue, null);
                PopUpManager.HideOverlayedPopUp(PopUpType.DailyBonusDialog);
                break;

		}
	}

}
