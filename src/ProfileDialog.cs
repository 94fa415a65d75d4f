/*
 * Shows the player's profile and lets them change the avatar or name. OnShow fills the labels from
 * the stored profile and subscribes to the avatar-change event, and OnHide unsubscribes. As a
 * result the picture follows avatar-change events only while this popup is open. A name edit is
 * read from the name label and sent to the server, together with the current table's channel when
 * a game exists.
 */
using UnityEngine;
using SimpleJson;

public class ProfileDialog : PopUpBase
{
  #region Public menbers
  public UISprite PlayerPic;
  public UILabel PlayerNameLabel;
  public UILabel TotalChipsLabel;
  public UILabel PlayerRefIdLabel;
  public UILabel versionNoLabel;
  #endregion

  #region Event Handlers
  /// <summary>
  /// Only the player's own avatar change updates the picture; the name label is refreshed from the
  /// stored profile on every event.
  /// </summary>
  public void ProfilePicChanged(string playerId, int avatarId)
  {
    if ( ProfileData.playerId == playerId )
      PlayerPic.spriteName = avatarId.ToString();

    PlayerNameLabel.text = ProfileData.playerName;
  }
  #endregion

  #region BaseClass Overrides
  public override void OnShow( object data = null )
  {
    PlayerPic.spriteName = ProfileData.avatarID.ToString();
    TeenPattiEvents.profilePiChangeEvent += ProfilePicChanged;

    TotalChipsLabel.text = ProfileData.playerChips.ToString();
    PlayerRefIdLabel.text = ProfileData.playerRefId.ToString();
    PlayerNameLabel.text = ProfileData.playerName;
    versionNoLabel.text = "V. "+GameConfig.currentVersion.ToString();

  }

  public override void OnHide()
  {
    TeenPattiEvents.profilePiChangeEvent -= ProfilePicChanged;
  }

  public override void OnButtonClick(GameObject button)
  {
    base.OnButtonClick(button);
    switch (button.name)
    {
      case "CloseButton":
        PopUpManager.HideOverlayedPopUp ( PopUpType.ProfileDialog , true );
        break;
      
      case "EditAvatar":
        PopUpManager.ShowOverlayedPopUp ( PopUpType.AvatarDialog , true , null , null );
        break;

      case "EditName":
        ChangePlayerName ( );
        break;
    }
    
  }
  #endregion

  #region Util Funcs
  private void ChangePlayerName()
  {
    string updatedName = PlayerNameLabel.text;

    if (!string.IsNullOrEmpty(updatedName))
    {
      string joinedChannelId = string.Empty;

      // With no game in the map, the channel id stays an empty string in the request.
      if ( TeenPattiFactory.GameDataMap.Count > 0 )
        joinedChannelId = TeenPattiFactory.game.joinTable.channelid;
      
      TeenPattiFactory.api.Request ( "connector.entryHandler.changeName", callback =>
                                     {
                                       // bool.Parse accepts only true or false, in any letter
                                       // case, and throws on any other status text.
                                       bool nameChangedResponse = bool.Parse( callback.GetField ( "status" ).ToString ( ) );
                                       if ( nameChangedResponse )
                                       {
                                         
                                         // The stored name is taken from the server's reply, not
                                         // from the typed text.
                                         ProfileData.playerName = callback.GetField ( "playerName" ).ToString ( );
                                         PopUpManager.HideOverlayedPopUp ( PopUpType.ProfileDialog , true );
                                         ScreenManager.ShowScreen ( ScreenEnum.RoomScreen );

                                       }
                                     } , JsonFactory.ChangeName ( ProfileData.playerId , updatedName , joinedChannelId ) , true );
    }
    else
    {
      // An empty name is not sent; the label is reset to the stored name.
      PlayerNameLabel.text = ProfileData.playerName;
    }
  }
  #endregion
}
