/*
 * Pop-up for too few coins; its buy button closes it and opens the in-game purchase pop-up.
 */
using UnityEngine;

public class InsufficientCoinsDialogue : PopUpBase {

	public override void OnShow(object data=null) { }
	
	
	public override void OnHide() {
	}
	
	public override void OnButtonClick(GameObject button) {
		
		base.OnButtonClick (button);
		
		switch(button.name) {
		case "BuyBtn":
			// Hidden before the purchase pop-up is shown.
			PopUpManager.HideOverlayedPopUp(PopUpType.InsufficientCoinsDialog, true);
			PopUpManager.ShowOverlayedPopUp(PopUpType.IAPInGamePlay, true);
			break;
		}
	}
	
}
