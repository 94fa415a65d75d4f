/*
 * Asks the player to confirm either sitting out or leaving the table; the text passed to OnShow
 * picks the case, and Yes carries it out before hiding the popup.
 */
using UnityEngine;

public class QuitTableDialog : PopUpBase
{
  public UILabel contentLbl;
  public UILabel headingLbl;

  /// <summary>
  /// Set on each show: true for a sit-out, false for a plain quit.
  /// </summary>
  bool isSitOut;

  public override void OnShow(object data = null)
  {
    // Only the exact text "SITOUT" selects sit-out; null or any other value selects quit.
    if (data != null && data.ToString() == "SITOUT")
    {
      contentLbl.text = "Are you sure you want to sit out?";
      headingLbl.text = "SIT OUT";
      isSitOut = true;
    }
    else
    {
      contentLbl.text = "Are you sure you want to quit the room?";
      headingLbl.text = "QUIT TABLE";
      isSitOut = false;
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
        PopUpManager.HideOverlayedPopUp ( PopUpType.QuitTableDialog , true );
        break;
      case "YesBtn":
        OnYes();
         PopUpManager.HideOverlayedPopUp ( PopUpType.QuitTableDialog , true );
        break;
    }
  }

  void OnYes()
  {
    if (isSitOut)
      GamePlayScreen.Instance.SitOut(true,false);
    else
    {
      // Quitting sends a leave request for the current game and switches to the room screen; the
      // popup is hidden afterwards by OnButtonClick.
      TeenPattiFactory.game.LeaveRequest(false,null);
      ScreenManager.ShowScreen(ScreenEnum.RoomScreen);
    } 
  }
}
