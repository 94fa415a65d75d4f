/*
 * Runs the startup sequence that leads from the splash screen to the login screen. One second
 * after the screen is shown, it checks for a connection and registers for a player token if none
 * is stored. It then checks maintenance state, checks whether an update is required, verifies the
 * token on one server, reconnects to the host and port that server returns, and sends an enter
 * request before showing the login screen. Each step starts inside the previous step's
 * asynchronous callback, so the order is fixed, and progressBar advances through 0.1, 0.25, 0.5,
 * 0.75 and 1.0 as responses arrive. The event handlers are attached in OnShow and detached in
 * OnHide, so they act only while this screen is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplashScreen : AbstractScreen
{
    public UIProgressBar progressBar;
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened SplashScreen and is null
    /// before any Awake runs.
    /// </summary>
    public static SplashScreen instance;
    void Awake()
    {
        instance = this;
    }
    public override void OnShow(object data)
    {
        TeenPattiEvents.OnMultipleLogin += OnMultipleLogin;
        TeenPattiEvents.OnCasinoClosed += OnCasinoClosed;
        TeenPattiEvents.OnMaintenanceToStart += OnMaintenanceToStart;
        TeenPattiEvents.OnKickPlayer += HandleOnKickPlayer;
        // Invoke finds the method by its name string, so renaming ShowLoginScreen without changing
        // this string would stop the startup sequence from starting.
        Invoke("ShowLoginScreen", 1.0f);
    }
    public override void OnHide()
    {
        TeenPattiEvents.OnMultipleLogin -= OnMultipleLogin;
        TeenPattiEvents.OnMaintenanceToStart -= OnMaintenanceToStart;
        TeenPattiEvents.OnKickPlayer -= HandleOnKickPlayer;
        TeenPattiEvents.OnCasinoClosed -= OnCasinoClosed;

    }
    public void ShowLoginScreen()
    {
        // Without a connection the popup is the only result, and nothing in this class starts the
        // sequence again.
        if (API.IsInternetAvailable(true))
        {
            progressBar.value = 0.1f;
            // A stored token skips registration; a null or empty token goes through Registration,
            // which stores a token and then continues into the same IsReadyToLogin path.
            if (!string.IsNullOrEmpty(PlayerLocalData.PlayerToken))
            {
                IsReadyToLogin();
            }
            else
            {
                Registration();
            }
        }
        else
        {
            PopUpManager.ShowOverlayedPopUp(PopUpType.NOInternetSplashScreenDialog, true, null, null);
        }

    }
    void IsReadyToLogin()
    {
        bool isReadyLogin = false;
        // There are four outcomes for a non-null response. If "state" is missing, the code logs in
        // directly. If status is "true" and state is "Running", it goes on to the update check.
        // Any other state shows the maintenance popup and stops. If "state" is present but status
        // is not "true", nothing happens and the bar stays at 0.25.
        TeenPattiFactory.api.RailsRequest(RailsFactory.Maintenance(), "GET", GameConfig.MaintenanceLink, (callback) =>
        {
            if (callback != null)
            {
                SimpleJson.JsonObject dynamic = (SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(callback);
                progressBar.value = 0.25f;
                if (dynamic.ContainsKey("state"))
                {
                    // Status is compared as lowercased text, so a JSON boolean true and the string
                    // "True" both pass.
                    if (dynamic["status"].ToString().ToLower() == "true")
                    {
                        if (dynamic.GetField("state").ToString() == "Running")
                        {
                            CallForUpdate();
                        }
                        else
                        {
                            isReadyLogin = true;
                            PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog, true, null, "UnderMaintainence").SetLabel("Game is currently under Maintenance");
                        }
                    }
                }
                else
                {
                    isReadyLogin = false;
                        LoginToServer();

                }
            }
        }, true);
    }

    private void CallForUpdate()
    {
        // Posts the current version and platform. The "result" field holds a JSON string that is
        // parsed a second time. Only an updateRequired value of "true" in any letter case blocks
        // login; a missing or empty result, a missing key, or any other value leads on to
        // LoginToServer.
        TeenPattiFactory.api.RailsRequest(RailsFactory.Update(GameConfig.currentVersion, GameConfig.currentPlateform), "POST", GameConfig.UpdateLink, (callbackUpdate) =>
        {
            if (callbackUpdate != null)
            {
                progressBar.value = 0.5f;
                SimpleJson.JsonObject dynamicData = (SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(callbackUpdate);
                string result = string.Empty;
                if (dynamicData.ContainsKey("result") && !string.IsNullOrEmpty(dynamicData.GetField("result").ToString()))
                {
                    result = dynamicData.GetField("result").ToString();
                }
                // This stays null when result is empty, and it is read only inside the non-empty
                // branch below.
                SimpleJson.JsonObject dynamic = string.IsNullOrEmpty(result) ? null : (SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(result);
                if (!string.IsNullOrEmpty(result))
                {
                    if (dynamic.ContainsKey("updateRequired"))
                    {
                        if (dynamic.GetField("updateRequired").ToString().ToLower() == "true")
                        {
                            string str = "A new version of Teen Patti is available. Click OK to download !";
                            // The update message is written into the Container/ContentLabel child
                            // of the popup, so that hierarchy must exist. The sequence ends here.
                            PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, true, null, "UPDATE_AVAILABLE").gameObject.transform.FindChild("Container").FindChild("ContentLabel").GetComponent<UILabel>().text = str;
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
                else
                {
                        LoginToServer();

                }
            }
        }, true);
    }
    /// <summary>
    /// Connects in two stages. It connects to GameConfig.Host and Port and sends the token to
    /// verifyLoginDetail, then disconnects and connects to the host and port from that reply.
    /// IsAlreadyLogIn is set before status is checked. When status is false, the client stays
    /// disconnected and the bar stays at 0.5.
    /// </summary>
    void LoginToServer()
    {
        API.Instance.InitializePomelo(GameConfig.Host, GameConfig.Port, () =>
        {
            TeenPattiFactory.api.Request("database.dbHandler.verifyLoginDetail", (callback2) =>
            {
                PlayerLocalData.IsAlreadyLogIn = true;
                LoginData data = new LoginData(callback2.ToString());
                string host = data.host;
                // Concatenating with an empty string turns the port into text, whatever type it
                // has.
                string port = data.port + string.Empty;
                TeenPattiFactory.api.Disconnect();
                print(callback2.ToString());
                if (data.status)
                {
                    progressBar.value = 0.75f;
                    print(data.status);
                    TeenPattiFactory.api.InitializePomelo(host, port, () =>
                    {
                        // The push handlers are registered on the new connection before the enter
                        // request is sent. They go to the TeenPattiGamePlay handlers, not to the
                        // handlers in this class.
                        TeenPattiFactory.api.BroadcastRegistration("multipleLogin", TeenPattiGamePlay.OnMultipleLogin);
                        TeenPattiFactory.api.BroadcastRegistration("casinoClosed", TeenPattiGamePlay.OnCasinoClosed);
                        TeenPattiFactory.api.BroadcastRegistration("playerCoins", TeenPattiGamePlay.OnMoneyHandler);
                        TeenPattiFactory.api.BroadcastRegistration("topUp", TeenPattiGamePlay.OnTopUp);
                        TeenPattiFactory.api.BroadcastRegistration("maintenance", TeenPattiGamePlay.OnMaintenanceToStart);
                        TeenPattiFactory.api.BroadcastRegistration("kickPlayer", TeenPattiGamePlay.OnKickOutPlayers);
                        TeenPattiFactory.api.BroadcastRegistration("redeemRejected", TeenPattiGamePlay.OnRedeemRejected);
                        CheckMultipleLogin();
                    });
                }
            }, JsonFactory.Login(PlayerLocalData.PlayerToken), true);
        });
    }
    void CheckMultipleLogin()
    {
        // The bar reaches 1.0 whatever the reply. Code "200" opens the login screen and "5002"
        // shows a popup with the server's info. Any other code, or a false status, leaves the
        // splash screen showing.
        TeenPattiFactory.api.Request("connector.entryHandler.enter", (callback) =>
        {
            MultipleLoginData data = new MultipleLoginData(callback.ToString());
            progressBar.value = 1.0f;
            if (data.status)
            {
                if (data.code == "200")
                {
                    ScreenManager.ShowScreen(ScreenEnum.LoginScreen, null, null, true);
                    print("set login screen");
                }
                else if (data.code == "5002")
                {
                    PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, true, null, data.info);
                }
            }
        }, JsonFactory.MultipleLogin(ProfileData.playerId), true);
    }
    void Registration()
    {
        int value = 1;
        // On a "true" status, playerInfo is itself a JSON string that is parsed again to read
        // playerToken. The token is stored before IsReadyToLogin runs. Any other status leaves the
        // splash screen at 0.1.
        TeenPattiFactory.api.RailsRequest(RailsFactory.Registration(string.Empty, value), "POST", GameConfig.Link, (callback) =>
        {
            if (callback != null)
            {
                print("registration callback received");
                SimpleJson.JsonObject dynamic = (SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(callback);
                if (dynamic["status"].ToString().ToLower() == "true")
                {
                    dynamic = (SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(dynamic["playerInfo"].ToString());
                    PlayerLocalData.PlayerToken = dynamic["playerToken"].ToString();
                    IsReadyToLogin();
                }
            }
        }, true);
    }
    void OnMultipleLogin(string code, string msg)
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, true, null, msg);
    }
    void OnCasinoClosed()
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, true, null, "Casino Closed");
    }
    /// <summary>
    /// Unlike the other handlers, which only show a popup, this one disconnects, clears all popups
    /// and goes to the login screen.
    /// </summary>
    void HandleOnKickPlayer()
    {
        API.Disconnect();
        PopUpManager.HideAllPopUps();
        ScreenManager.ShowScreen(ScreenEnum.LoginScreen, null, null, true);
    }
    void OnMaintenanceToStart(string info)
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, true, null, info); 
    }
    /// <summary>
    /// The loop never yields, so all 120 steps run in one frame. The last assignment, at time 119,
    /// leaves the bar at 1 - 119/200 = 0.405; then the method waits two seconds and shows the login
    /// screen.
    /// </summary>
    IEnumerator ShowLoginScreens()
    {
        float time = 0;
        while (time < 120)
        {
            progressBar.value = 1 - time / 200;
            time++;
        }
        yield return new WaitForSeconds(2f);
        ScreenManager.ShowScreen(ScreenEnum.LoginScreen, null, null, true);
    }
}
