/*
 * Drives the lobby screen shown after start-up and the chain of server calls that leads to a
 * logged-in session. Showing the screen refreshes chips, name, avatar and bonus state from
 * ProfileData and subscribes handlers to TeenPattiEvents, and OnHide removes the same handlers.
 * Login runs as nested callbacks: an optional registration that stores a player token, a
 * maintenance check, a version check, a gateway request that returns the game server address, a
 * reconnect with broadcast registrations, and an enter request whose code decides whether the
 * overlay clears or a popup appears. ProfileData holds static player fields that both screens
 * read.
 */
using UnityEngine;
using SimpleJson;
using System;
using Facebook;
using UnityEngine.SocialPlatforms;
using AppodealAds.Unity.Api;

public class LoginScreen : AbstractScreen
{
    #region global variables
    /// <summary>
    /// Loading overlay. Steps that end in success or in a popup turn it off, and branches that
    /// ignore a reply leave it as it was.
    /// </summary>
    public GameObject loadingGo;
    public bool isAlreadyLoginEnabled = false;
    private string playerToken;
    public string DirectRequestTitle = string.Empty;
    public string DirectRequestMessage = "Herp";
    /// <summary>
    /// Comma-separated recipient list for the app request. With its empty default, Split yields a
    /// one-element array holding an empty string.
    /// </summary>
    private string DirectRequestTo = string.Empty;
    public UILabel remainingTime;
    public UILabel playerTotalChips;
    public UILabel playerName;
    public GameObject CollectHourlyBonusButton;
    public GameObject ShowHourlyBonusTimer;
    public UIProgressBar progressBar;
    public UISprite AvatarImg;
    #endregion
    #region Overridden
    public override void OnShow(object data)
    {

        // Starts caching a rewarded video before the Earn button is used, and the Earn case caches
        // again after each show.
        Appodeal.cache(Appodeal.REWARDED_VIDEO);
        if (API.IsInternetAvailable())
        {
            // Compares against the literal guest display name, and only that name opens the login
            // dialog.
            if (ProfileData.playerName == "Guest User")
            {
                PopUpManager.ShowOverlayedPopUp(PopUpType.LoginDialog);
            }
            TeenPattiGamePlay.GetBonusDetailRequest();
        }
        else
        {
            // Without a connection, records a disconnected-player entry tied to the current screen
            // before showing the no-internet popup. The labels below are still refreshed and the
            // handlers still subscribed.
            TeenPattiFactory.disconnectedPlayer = new DisconnectedPlayerData(false, null, null, false, null, ScreenManager.currentScreen);
            PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog, true, null, "NoInternet");
        }
        // Labels are filled from ProfileData before the handlers are added, so the screen shows
        // current values even when no event fires.
        OnCoinsUpdate();
        CheckForBonuses();
        UpdatePlayerName();
        // Each OnShow adds these nine handlers again, so OnHide must run between shows or every
        // event reaches this screen twice.
        TeenPattiEvents.OnCoinsUpdate += OnCoinsUpdate;
        TeenPattiEvents.BonusTimerActivated += CheckForBonuses;
        TeenPattiEvents.UpdatePlayerName += UpdatePlayerName;
        TeenPattiEvents.profilePiChangeEvent += ProfilePicChanged;
        TeenPattiEvents.OnCalledDailyHourlyBonus += OnCalledDailyHourlyBonus;
        TeenPattiEvents.OnMultipleLogin += OnMultipleLogin;
        TeenPattiEvents.OnCasinoClosed += OnCasinoClosed;
        TeenPattiEvents.OnMaintenanceToStart += OnMaintenanceToStart;
        TeenPattiEvents.OnKickPlayer += HandleOnKickPlayer;
        // Fires the avatar event for the local player right after ProfilePicChanged is subscribed,
        // so that handler sets AvatarImg from PlayerLocalData.AvtarId.
        TeenPattiEvents.TriggerOnProfilePiChanged(ProfileData.playerId, PlayerLocalData.AvtarId);

    }
    /// <summary>
    /// Ignores changes for any other player id. The avatar id doubles as the sprite name, e.g. 7
    /// selects sprite "7".
    /// </summary>
    private void ProfilePicChanged(string playerId, int avatarId)
    {
        if (ProfileData.playerId == playerId)
        {
            AvatarImg.spriteName = avatarId.ToString();
        }
    }

    #region Registration
    /// <summary>
    /// Posts a registration with an empty string and device type 1. Only a non-null reply whose
    /// "status" reads "true" in any case continues: its "playerInfo" value is itself a JSON string,
    /// parsed a second time to read playerToken, which LoginToServer later sends. Any other reply
    /// ends the chain with no message.
    /// </summary>
    private void Registration()
    {
        int deviceTYpe = 1;

        TeenPattiFactory.api.RailsRequest(RailsFactory.Registration(string.Empty, deviceTYpe), "POST", GameConfig.Link, (string callback) =>
                                {
                                    if (callback != null)
                                    {
                                        JsonObject response = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(callback);
                                        if (response["status"].ToString().ToLower() == "true")
                                        {
                                            response = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(response["playerInfo"].ToString());

                                            PlayerLocalData.PlayerToken = response ["playerToken"].ToString ();
                                            Debug.LogError("PlayerToken received");
                                            IsReadyToLogin();
                                        }
                                    }
                                });
    }
    #endregion

    /// <summary>
    /// Maintenance check. A reply carrying "state" with a true status goes on to the version check
    /// when the state is "Running", and otherwise shows the maintenance popup and hides the
    /// overlay. A reply without "state" skips the version check and logs in directly. A null reply,
    /// or a false status, leads nowhere further.
    /// </summary>
    void IsReadyToLogin()
    {

        bool isReadyLogin = false;
        ShowLoadingScreen();
        TeenPattiFactory.api.RailsRequest(RailsFactory.Maintenance(), "GET", GameConfig.MaintenanceLink,
                                     (string callback) =>
                                         {
                                            if (callback != null)
                                             {
                                            JsonObject response = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(callback);
                                            if (response.ContainsKey("state"))
                                            {
                                                    if (response["status"].ToString().ToLower() == "true")
                                                    {
                                                        if (response.GetField("state").ToString() == "Running")
                                                        {
                                                            CallForUpdate();
                                                        }
                                                        else
                                                        {
                                                            isReadyLogin = true;
        									PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog,true,null,"UnderMaintainence")
                                                .SetLabel("Game is currently under Maintenance");
                                    loadingGo.SetActive(false);
                                                        }
                                                    }
                                                }
                                            else                            ///new maintenace rest response
                                            {
                                                isReadyLogin = false;
                                                LoginToServer();
                                            }
                                        }
                                         });
    }
    /// <summary>
    /// Uses two connections in sequence. The first, to GameConfig.Host and Port, only sends the
    /// player token to the login handler, and the reply's host and port name the server the session
    /// then uses. The first connection is disconnected before the second is opened.
    /// </summary>
    private void LoginToServer()
    {
        ShowLoadingScreen();
        API.Instance.InitializePomelo(GameConfig.Host, GameConfig.Port, () =>
                                                                       {
            //Procced to login
            TeenPattiFactory.api.Request("database.dbHandler.verifyLoginDetail", (JsonObject callback) =>
                                                                                                                {
                // Set as soon as any reply arrives, before its status is checked.
                PlayerLocalData.IsAlreadyLogIn = true;
                LoginData loginData = new LoginData(callback.ToString());

                string host = loginData.host;
                // Appending string.Empty turns the port into the string that InitializePomelo
                // takes.
                string port = loginData.port + string.Empty;
                TeenPattiFactory.api.Disconnect();
                Debug.Log(callback.ToString());
                if (loginData.status)
                {
                    Debug.Log(loginData.status);
                    TeenPattiFactory.api.InitializePomelo(host, port);

                    // Binds each server broadcast route to a TeenPattiGamePlay handler. These
                    // registrations follow the second InitializePomelo call, so they belong to the
                    // game server connection rather than the gateway.
                    TeenPattiFactory.api.BroadcastRegistration("multipleLogin", TeenPattiGamePlay.OnMultipleLogin);
                    TeenPattiFactory.api.BroadcastRegistration("casinoClosed", TeenPattiGamePlay.OnCasinoClosed);
                    TeenPattiFactory.api.BroadcastRegistration("playerCoins", TeenPattiGamePlay.OnMoneyHandler);
                    TeenPattiFactory.api.BroadcastRegistration("topUp", TeenPattiGamePlay.OnTopUp);
                    TeenPattiFactory.api.BroadcastRegistration("maintenance", TeenPattiGamePlay.OnMaintenanceToStart);
                    TeenPattiFactory.api.BroadcastRegistration("kickPlayer", TeenPattiGamePlay.OnKickOutPlayers);
                    TeenPattiFactory.api.BroadcastRegistration("redeemRejected", TeenPattiGamePlay.OnRedeemRejected);
                    // The enter request runs last, after the broadcasts are bound, and its reply
                    // is what clears the overlay.
                    CheckMultipleLogin();
                }
                else
                {
                    // A false status leaves the player on this screen with no popup and the
                    // gateway already disconnected.
                    loadingGo.SetActive(false);
                }
            }, JsonFactory.Login(PlayerLocalData.PlayerToken), true);
        });
    }

    /// <summary>
    /// Posts the current version and platform. When the reply's "result" field is present and
    /// non-empty, it is a JSON string that is parsed again. Only an "updateRequired" value matching
    /// "true" in any case, e.g. "True", blocks login with an update popup. A missing or empty
    /// result, a missing key or any other value goes on to LoginToServer, and a null reply does
    /// nothing.
    /// </summary>
    private void CallForUpdate()
    {
        TeenPattiFactory.api.RailsRequest(RailsFactory.Update(GameConfig.currentVersion, GameConfig.currentPlateform), "POST", GameConfig.UpdateLink,
                                     (string callbackUpdate) =>
                                     {
                                         if (callbackUpdate != null)
                                         {
                                             JsonObject responseUpdate = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(callbackUpdate);

                                             string result = string.Empty;
                                             if (responseUpdate.ContainsKey("result") && !string.IsNullOrEmpty(responseUpdate.GetField("result").ToString()))
                                             {
                                                 result = responseUpdate.GetField("result").ToString();
                                             }
                                             // Parsing is skipped for an empty result. The &&
                                             // below stops at the empty test, so ContainsKey never
                                             // runs on the null this leaves.
                                             JsonObject reUpdate = string.IsNullOrEmpty(result) ? null : (JsonObject)SimpleJson.SimpleJson.DeserializeObject(result);
                                             if (!string.IsNullOrEmpty(result) && reUpdate.ContainsKey("updateRequired"))
                                             {
                                                 //Update available
                                                 if (reUpdate.GetField("updateRequired").ToString().ToLower() == true.ToString().ToLower())
                                                 {
                                                     //For update
                                                     string infoMessage = "A new version of Teen Patti is available. Click OK to download !";
                                                     // Reuses the MultipleLogin popup type and overwrites
                                                     // its content label, so that prefab must keep a
                                                     // Container/ContentLabel child path.
                                                     PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, true, null, "UPDATE_AVAILABLE")
                                                         .gameObject.transform.FindChild("Container").FindChild("ContentLabel").GetComponent<UILabel>().text = infoMessage;
                                                     loadingGo.SetActive(false);
                                                 }
                                                 else
                                                 {
                                                     LoginToServer();
                                                 }
                                             }
                                             else
                                             {
                                                 LoginToServer();
                                             }
                                         }
                                     });
    }

    /// <summary>
    /// Server kick: drops the connection, closes every popup, re-shows the login screen and hides
    /// the overlay.
    /// </summary>
    private void HandleOnKickPlayer()
    {
        API.Disconnect();
        PopUpManager.HideAllPopUps();
        ScreenManager.ShowScreen(ScreenEnum.LoginScreen, null, null, true);
        loadingGo.SetActive(false);
    }
    void OnMaintenanceToStart(string info)
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, true, null, info);
        loadingGo.SetActive(false);
    }
    #endregion
    public override void OnHide()
    {
        TeenPattiEvents.OnCoinsUpdate -= OnCoinsUpdate;
        TeenPattiEvents.BonusTimerActivated -= CheckForBonuses;
        TeenPattiEvents.UpdatePlayerName -= UpdatePlayerName;
        TeenPattiEvents.profilePiChangeEvent -= ProfilePicChanged;
        TeenPattiEvents.OnCalledDailyHourlyBonus -= OnCalledDailyHourlyBonus;
        TeenPattiEvents.OnMultipleLogin -= OnMultipleLogin;
        TeenPattiEvents.OnCasinoClosed -= OnCasinoClosed;
        TeenPattiEvents.OnMaintenanceToStart -= OnMaintenanceToStart;
        TeenPattiEvents.OnKickPlayer -= HandleOnKickPlayer;
    }
    #region Overridden methods
    /// <summary>
    /// Dispatches on the clicked GameObject's name, so a button's scene name must match its case
    /// label. The base handler runs for every click, and names with no case do nothing more.
    /// </summary>
    public override void OnButtonClickEvent(GameObject param)
    {
        base.OnButtonClickEvent(param);

        switch (param.name)
        {
            case "FB_Button":

                LikefacebookPage();
                break;
            case "Invite_FriendBtn":
                OnFbLogin();
                break;
            case "Profile_Button":
                PopUpManager.ShowOverlayedPopUp(PopUpType.ProfileDialog);
                break;
            case "BuyButton":
                PopUpManager.ShowOverlayedPopUp(PopUpType.IAPDialog);
                break;

            case "Rate_Button":
                Application.OpenURL("market://details?id=com.teenpatti.diamond");
                break;
            case "Earn_Button":
                // These three DisconnectionProcess fields are set before the video is shown, and
                // another video is cached right after for the next press.
                DisconnectionProcess.Instance.setLodingLabelText = "Processing";
                DisconnectionProcess.Instance.IsCoinUpdateRequest = true;
                DisconnectionProcess.Instance.amountTobeadded = 1000;
                Appodeal.show(Appodeal.REWARDED_VIDEO);

                Appodeal.cache(Appodeal.REWARDED_VIDEO);
                break;
            case "CollectBonus_Button":

                PopUpManager.ShowOverlayedPopUp(PopUpType.DailyBonusDialog, true, null, "Hourly");
                break;
            case "PlayNow_Button":
                ScreenManager.ShowScreen(ScreenEnum.RoomScreen, null, null, true);
                break;
            case "SettingButton":
                PopUpManager.ShowOverlayedPopUp(PopUpType.LobbySettingDialog);
                break;
            case "G_Button":
                string shareUrl = "https://plus.google.com/share?url=https://play.google.com/store/apps/details?id=com.teenpatti.diamond&hl=en";
                Application.OpenURL(shareUrl);
                break;
        }
    }
    /// <summary>
    /// Enter request on the game server. With a true status, code "200" refreshes the chip label
    /// and hides the overlay, and "5002" shows the server's info in the MultipleLogin popup. A
    /// false status or any other code leaves the overlay showing.
    /// </summary>
    private void CheckMultipleLogin()
    {
        TeenPattiFactory.api.Request("connector.entryHandler.enter", (JsonObject callback) =>
        {
            MultipleLoginData data = new MultipleLoginData(callback.ToString());
            if (data.status)
            {
                if ("200".Equals(data.code))
                {
                    OnCoinsUpdate();
                    loadingGo.SetActive(false);
                }
                else if ("5002".Equals(data.code))
                {
                    PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, true, null, data.info);
                    loadingGo.SetActive(false);
                }
            }
        }, JsonFactory.MultipleLogin(ProfileData.playerId));
    }
    /// <summary>
    /// Shows either the hourly timer or the collect button, never both. When the bonus is
    /// collected, the bar fills as remaining time falls: 5400 remaining gives 1 - 5400/21600 =
    /// 0.75, and 0 gives a full bar. When it is not collected, the button's Amount_Label shows
    /// HourlyBonusAmount. Separately, an uncollected daily bonus opens its dialog, so every call,
    /// including each BonusTimerActivated event, can open it again.
    /// </summary>
    private void CheckForBonuses()
    {
        Debug.Log(ProfileData.hourlyBonusCollected);
        if (ProfileData.hourlyBonusCollected == true)
        {
            //  Collect Bonus button should be just displayed with hourly timer
            ShowHourlyBonusTimer.SetActive(true);
            CollectHourlyBonusButton.SetActive(false);
            DailyBonusTimer.instance.SetTimerController(remainingTime);          // sets the remaining time lable on 
            progressBar.value = 1 - ((float)(ProfileData.hourlyBonusRemainingTime / ((float)21600)));
        }
        else
        {
            ShowHourlyBonusTimer.SetActive(false);
            CollectHourlyBonusButton.SetActive(true);
            CollectHourlyBonusButton.transform.FindChild("Amount_Label").GetComponent<UILabel>().text = ProfileData.HourlyBonusAmount.ToString();
        }
        if (ProfileData.dailyBonusCollected == false)
        {
            PopUpManager.ShowOverlayedPopUp(PopUpType.DailyBonusDialog, true, null, "Daily");
        }
    }
    /// <summary>
    /// Shows the server message in the MultipleLogin popup and hides the overlay.
    /// </summary>
    private void OnMultipleLogin(string code, string msg)
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, true, null, msg);
        loadingGo.SetActive(false);
    }
    void OnCasinoClosed()
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, true, null, "Casino Closed");
        loadingGo.SetActive(false);
    }
    /// <summary>
    /// Shows the overlay only when a connection is available, and forces it off otherwise.
    /// </summary>
    private void ShowLoadingScreen()
    {
        if (API.IsInternetAvailable())
        {
            loadingGo.SetActive(true);
        }
        else
        {
            loadingGo.SetActive(false);

        }
    }
    /// <summary>
    /// Invites go straight out when a Facebook session exists. Otherwise the Facebook login runs
    /// with Invitefriends as its callback. Without connectivity the click does nothing.
    /// </summary>
    void OnFbLogin()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (FB.IsLoggedIn)
            {
                Invitefriends();
            }
            else
            {
                FaceBookAPI.fbmanager.OnFBLogin(Invitefriends);
            }
        }

    }


    void Invitefriends()
    {
        // Sends the app request with DirectRequestMessage and DirectRequestTitle, and Callback
        // only writes a log line.
        FB.AppRequest(DirectRequestMessage, DirectRequestTo.Split(','), null, null, null,
                      string.Empty, DirectRequestTitle, Callback);
    }
    void Callback(FBResult result)
    {
        Debug.Log("logged in");
    }
    /// <summary>
    /// Opens the page only when connected, and otherwise logs to the NGUI debug output.
    /// </summary>
    void LikefacebookPage()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL("https://www.facebook.com/TeenPattiDiamond/?skip_nax_wizard=true");
        }
        else
        {
            NGUIDebug.Log("internet not found");
        }
    }

    void OnCoinsUpdate()
    {
        // Tweens the label toward ProfileData.playerChips. The 10 is passed through to
        // UILabelNumberTween, which defines what it means.
        playerTotalChips.GetComponent<UILabelNumberTween>().StartTweening(ProfileData.playerChips, 10);
    }
    void UpdatePlayerName()
    {
        playerName.text = ProfileData.playerName;
    }
    void OnCalledDailyHourlyBonus(string type)
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.DailyBonusDialog, true, null, type);
    }
    #endregion
}
/// <summary>
/// Static player state shared by every screen. A value set anywhere is seen here and in RoomScreen,
/// and there is one copy per process.
/// </summary>
public class ProfileData
{
    public static string playerId;
    public static string playerEmail;
    public static int avatarID;
    public static string playerName;
    public static decimal playerChips;
    public static string Password;
    public static string playerMobileNum;
    public static string playerRefId;
    public static float hourlyBonusRemainingTime;
    public static bool hourlyBonusCollected;
    public static bool dailyBonusCollected;
    public static decimal dailyBonusAmount;
    public static decimal HourlyBonusAmount;
    /// <summary>
    /// RoomScreen opens the win/lose dialog on every show while this is non-zero.
    /// </summary>
    public static decimal whenPlayerSitAmount;
    public static decimal whenPlayerLeaveAmount;
}
