/*
 * Shows one popup for several server notices and acts on the player's choice: a login from another
 * device, a request to allow such a login, casino closed, update available, or maintenance. OnShow
 * picks the case by comparing the passed text with exact strings. It chooses between the
 * one-button and two-button layouts and sets the flag that the single OK button later reads. The
 * two-button layout sends an allow or deny answer to the server. The single button quits, opens
 * the store page, or just quits without disconnecting, depending on those flags.
 */
using UnityEngine;
using SimpleJson;

public class MultipleLoginDialog : PopUpBase
{
  #region public members

  public GameObject oneBtn;
  public GameObject twoBtn;
  
  public UILabel contentLbl;
  
  public UILabel headingLbl;
  
  #endregion

  #region public flags
  public bool isMaintenanceToStart;
  public bool isCasinoClosed;
  public bool isUpdateAvailable;
  #endregion

  public override void OnShow(object data = null)
  {
    if (data != null)
    {
      Debug.Log(data.ToString());
      if (data.ToString() == "You are already logged in into other device!")
      {
        twoBtn.SetActive ( false );
        oneBtn.SetActive ( true );
        
        contentLbl.text = data.ToString();
        
        MessageText.text = "MULTIPLE LOGIN";
      }
      else if (data.ToString() == "Someone tried to login into your account. Do you allow?")
      {
        twoBtn.SetActive(true);
        oneBtn.SetActive(false);
        contentLbl.text = data.ToString();
      }
      else if (data.ToString() == "Casino Closed")
      {
        twoBtn.SetActive(false);
        oneBtn.SetActive(true);
        isCasinoClosed = true;
        contentLbl.text = "Casino has been closed!";
        MessageText.text = "CASINO CLOSED";
      }
      else if (data.ToString() == "UPDATE_AVAILABLE")
      {
        twoBtn.SetActive ( false );
        oneBtn.SetActive ( true );
        isUpdateAvailable = true;
        MessageText.text = "UPDATE AVAILABLE";
      }

      else  // IF other data
      {
        twoBtn.SetActive ( false );
        oneBtn.SetActive ( true );
        headingLbl.gameObject.SetActive ( false );
        
        contentLbl.text = data.ToString();
        isMaintenanceToStart = true;
        MessageText.text = "MAINTENANCE";
      }
    }
  }
  
  public override void OnHide()
  {

  }
  
  public override void OnButtonClick(GameObject button)
  {
    base.OnButtonClick(button);
    // Button names are matched case-sensitively, so "OKBtn", which allows the other login, and
    // "OkBtn", which acts on the flags, are separate cases.
    switch (button.name)
    {
      case "CancelBtn":
        IsLoginAllowed(false);
        break;
      case "OKBtn":
        Debug.Log("OKBtn");
        // When the player is seated at a table in the game screen, the seat is left before the
        // login is allowed and this client returns to the login screen.
        if (ScreenManager.currentScreen == ScreenEnum.GamePlayScreen && TeenPattiFactory.game.mySittedPlayer != null)
        {
      
          TeenPattiFactory.game.LeaveRequest( false , null);
        }
        IsLoginAllowed(true);
        break;

      case "OkBtn":
      
        Debug.Log("OkBtn");
        if (isCasinoClosed || isMaintenanceToStart)
        {
          Debug.Log("Quit Application");
          API.Disconnect();
          PopUpManager.HideAllPopUps();
          AnalyticsManager.Instance.EndSession();
          Application.Quit();
        }
        else if (isUpdateAvailable) {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.teenpatti.diamond");
        }
        else
        {
          Application.Quit();
        }
        break;
    }
  }

  /// <summary>
  /// Returns to login without waiting for the reply; on allow, this client disconnects once the
  /// answer has been acknowledged, since a request is only sent on the next frame.
  /// </summary>
  void IsLoginAllowed(bool status)
  {
    TeenPattiFactory.api.Request("connector.entryHandler.allowLogin", Callback =>
    {
      if (status)
      {
        API.Disconnect();
      }
    }
    , JsonFactory.AllowLogin(ProfileData.playerId, status), true);

    PopUpManager.HideOverlayedPopUp(PopUpType.MultipleLogin, true);
    if (status)
    {
      PopUpManager.HideAllPopUps();
      ScreenManager.ShowScreen(ScreenEnum.LoginScreen);
    }
  }
}
