/*
 * Confirms quitting the app and counts each confirmed quit in stored player data.
 */
using UnityEngine;

public class QuitMenuDialog : PopUpBase
{
  #region BaseClass Overrides
  public override void OnShow( object data = null )
  {
    // For example, after three Yes clicks the count is 3, so the next showing opens the rate-us
    // popup and the count returns to 0.
    if(PlayerLocalData.PlayerQuitCount >= 3) {
      PopUpManager.ShowOverlayedPopUp ( PopUpType.RateUsDialog , true , null , null );
      PlayerLocalData.PlayerQuitCount = 0;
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
      case "NoBtn":
        PopUpManager.HideOverlayedPopUp ( PopUpType.QuitMenuDialog , true );
        break;
      case "YesBtn" :
        PlayerLocalData.PlayerQuitCount++;
        Application.Quit();
      break;
    }
  }
  #endregion
}
