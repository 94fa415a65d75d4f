using UnityEngine;
using SimpleJson;

public class ResetPasswordDialog : PopUpBase
{
  #region Public Members
  public UIInput oldPasswordLabel;
  public UIInput newPasswordLabel;
  public UIInput confirmPasswordLabel;
  public UILabel statusLabel;
  public GameObject loadingGo;
  #endregion

  #region BaseClass Overrides
  public override void OnShow(object data = null)
  {
    statusLabel.gameObject.SetActive(false);
    newPasswordLabel.value = string.Empty;
    oldPasswordLabel.value = string.Empty;
    confirmPasswordLabel.value = string.Empty;
  }

  public override void OnHide()
  {

  }

  public override void OnButtonClick(GameObject button)
  {
    base.OnButtonClick(button);
    switch (button.name)
    {
      case "ResetButton":
        ResetPassword();
        break;

      case "CancelButton":
        PopUpManager.HideOverlayedPopUp ( PopUpType.ResetPasswordDialog , true );
        break;
    }
  }
  #endregion

  /// <summary>
  /// Checks the entered passwords and asks the server to set the new one
  /// </summary>
  void ResetPassword()
  {
    // Checks the old password on the client against the stored value before sending anything;
    // it is sent along, so the server checks it too.
    if (!PlayerLocalData.IsPlayerPassword(oldPasswordLabel.value))
    {
      statusLabel.gameObject.SetActive(true);
      statusLabel.text = "Current Password is incorrect";
    }
    else if (string.Compare(newPasswordLabel.value, confirmPasswordLabel.value) != 0)
    {
      statusLabel.gameObject.SetActive(true);
      statusLabel.text = "Passwords do not match";
    }
    else
    {
      string newPassword = newPasswordLabel.value;
      JsonObject resetRequest = JsonFactory.RestPassword(newPassword);
      resetRequest.Add("oldPassword", oldPasswordLabel.value);
      loadingGo.SetActive(true);
      TeenPattiFactory.api.Request("connector.entryHandler.resetPassword", callback =>
      {
        loadingGo.SetActive(false);
        bool isPasswordReset = bool.Parse(callback.GetField("status").ToString());
        if (isPasswordReset)
        {
          // On success the new password is kept for the next check, the session is dropped and
          // the player must log in again.
          PlayerLocalData.PlayerPassword = newPassword;
          API.Disconnect();
          PopUpManager.HideAllPopUps();
          ScreenManager.ShowScreen(ScreenEnum.LoginScreen);
        }
        else
        {
          statusLabel.gameObject.SetActive(true);
          // On failure the server's "info" text is shown as it is.
          statusLabel.text = callback.GetField("info").ToString();
        }
      }
      , resetRequest, true);
    }
  }
}
