using UnityEngine;
using SimpleJson;
using System.Collections;

public class SideShowDialog : PopUpBase
{
  /// <summary>
  /// Countdown length in seconds; 10 shows 10 down to 0, about 11 seconds, before auto-declining.
  /// </summary>
  public int timer = 10;
  string playerName;

  public UILabel Info;
  public UILabel timerUI;

   #region Base class overriders

  public override void OnShow(object data = null)
  {
    if (data != null)
    {
      playerName = data.ToString();

    }
    Info.text = playerName + " requested a Side Show";
    // The coroutine is not stopped on a button click, so it still sends a decline when time runs
    // out.
    StartCoroutine(StartGameTimer(timer));
  }

  public override void OnHide()
  {
  }

  /// <summary>
  /// SideShow timer method which closes the side show dialog That is already open.
  /// </summary>
  /// <param name="time"></param>
  /// <returns></returns>
  IEnumerator StartGameTimer(float time)
  {
    while (time >= 0)
    {
      timerUI.text = time + " s";
      time--;
      yield return new WaitForSeconds(1f);
    }
    if (time < 0)
    {
      PopUpManager.HideOverlayedPopUp(PopUpType.SideShowDialog, true, null);
      SideShow(false);
    }
  }

  public override void OnButtonClick(GameObject button)
  {
    base.OnButtonClick(button);
    switch (button.name)
    {
      case "AcceptBtn":
        SideShow(true);
        break;

      case "DeclineBtn":
        PopUpManager.HideOverlayedPopUp ( PopUpType.SideShowDialog , true );
        SideShow ( false );
        break;

    }
  }

  /// <summary>
  /// Sends the user's accept or deny answer to a SideShow request
  /// </summary>
  /// <param name="isAccepted"></param>
  void SideShow(bool isAccepted)
  {
    // Needs a seated player; the dialog is closed only when the server replies.
    TeenPattiFactory.game.RequestAcceptDenial ( isAccepted , TeenPattiFactory.game.mySittedPlayer.playerId , ( response ) => {
      PopUpManager.HideOverlayedPopUp ( PopUpType.SideShowDialog , true );
    } );
  }

  #endregion
}
