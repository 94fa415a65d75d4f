/*
 * Popup for a player who tries to sit with less than the table's buy-in limit. OnShow takes the
 * chosen seat and shows the limit. OK retries the sit at that seat with exactly the limit as the
 * buy-in, and the popup closes only on success.
 */
using UnityEngine;

public class AntiBankingBuyUpDialog : PopUpBase {
	private int selectedSeat = 0;
	public override void OnShow (object data=null)
	{
			// data must be a boxed int, because the default null makes this unboxing cast throw.
			this.selectedSeat = (int)data;
		MessageText.text = " You cannot join with amount lower than " + TeenPattiFactory.game.joinTable.gamedata.buyInLimit.ToString () + ".";
	}

	public override void OnHide ()
	{
		
	}

	public override void OnButtonClick (GameObject button)
	{
		base.OnButtonClick (button);
		switch (button.name) {
			case "OKBtn":
				TeenPattiFactory.game.SitRequest ((success) => {
						if (success) {
								TeenPattiFactory.game.mySittedPlayer.initBuyInAmount = 
									TeenPattiFactory.game.joinTable.gamedata.buyInLimit;

								PopUpManager.HideOverlayedPopUp (PopUpType.AntiBankingBuyUpDialog);
						}
				}, this.selectedSeat, TeenPattiFactory.game.joinTable.gamedata.buyInLimit);
				break;
			case "CancelBtn":
				PopUpManager.HideOverlayedPopUp (PopUpType.AntiBankingBuyUpDialog);
				break;
		}
	}

	private void HidePopup(){
		PopUpManager.HideAllPopUps ();
	}
}
