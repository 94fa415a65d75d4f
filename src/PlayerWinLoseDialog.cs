/*
 * The dialog shows chips won or lost as the leave amount minus the sit amount, and clears both
 * values on hide. Sitting with 500 and leaving with 350 gives a difference of -150, shown as "You
 * have Lost 150 Chips".
 */
using UnityEngine;

public class PlayerWinLoseDialog : PopUpBase 
{
	public UILabel content;
	public override void OnShow (object data = null)
	{
		decimal difference = ProfileData.whenPlayerLeaveAmount - ProfileData.whenPlayerSitAmount;
		if (difference >= 0) {
			content.text = "You have won "+difference.ToString()+" Chips";
		}
		if (difference < 0) 
		{
			content.text = "You have Lost "+ (-difference).ToString() +" Chips";
		}
	}

	public override void OnHide ()
	{
		ProfileData.whenPlayerLeaveAmount = ProfileData.whenPlayerSitAmount = 0;
	}
	public override void OnButtonClick (GameObject button)
	{
		base.OnButtonClick (button);
		switch (button.name) {
		case "OK_Button":
			PopUpManager.HideOverlayedPopUp(PopUpType.PlayerWinLoseDialog, true, null);
			break;
		}
	}
}
