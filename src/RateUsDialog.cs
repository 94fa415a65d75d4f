/*
 * Offers to rate the app: Rate opens the app's store page through a market link and leaves the
 * popup open, while Later closes it.
 */
using UnityEngine;

public class RateUsDialog : PopUpBase
{
  #region BaseClass Overrides
  public override void OnShow(object data = null)
  {

  }

  public override void OnHide()
  {

  }

  public override void OnButtonClick(GameObject button)
  {
    base.OnButtonClick(button);
    switch (button.name) 
    {
      case "Rate_Button":
        Application.OpenURL("market://details?id=com.teenpatti.diamond");
        break;
      case "Later_Button" :
        PopUpManager.HideOverlayedPopUp ( PopUpType.RateUsDialog , true );
        break;
    }
  }
  #endregion
}
