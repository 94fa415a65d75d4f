/*
 * A shared error popup whose behaviour depends on the string passed when it is shown. OnShow sets
 * the label and a one- or two-button layout for known keys and stores the string as route.
 * OnButtonClick then switches on route, so one key decides both how the dialog looks and what its
 * buttons do. Keys such as request route names or NotAllowed get the generic layout on show but
 * their own click action. The No Internet path hands recovery to DisconnectionProcess, or sends
 * the player to the login screen.
 */
using UnityEngine;
using SimpleJson;

public class SomethingWentWrongDialog : PopUpBase
{
    public GameObject twoBtns;
    public GameObject oneBtn;
    public GameObject loadingGo;
    public GameObject LoadingConnectToServer;
    public UILabel OkBtnLbl;
    public UILabel cancelBtnLbl;
    public UILabel somethingWentWrongLbl;
    /// <summary>
    /// Key from the last non-null OnShow; OnButtonClick switches on it.
    /// </summary>
    string route;
    /// <summary>
    /// Null until the first non-null show; clicks do nothing while it is null, and a later null
    /// show leaves it unchanged.
    /// </summary>
    object currentdata;

    public override void OnShow(object data = null)
    {
        Debug.Log(data);
        loadingGo.SetActive(false);
        // Insufficient coins offers two buttons and closes all popups after ten seconds unless a
        // button click cancels that timer.
        if (data != null && data.ToString() == "Insufficient")
        {
            somethingWentWrongLbl.text = "Insufficient coins";
            currentdata = data;
            route = data.ToString();
            twoBtns.SetActive(true);
            oneBtn.SetActive(false);
            Invoke("HidePopup", 10);
        }
        else if (data != null && data.ToString() == "NoInternet")
        {
            // No Internet relabels the two buttons Retry and Quit.
            somethingWentWrongLbl.text = "No Internet";
            currentdata = data;
            route = data.ToString();
            twoBtns.SetActive(true);
            OkBtnLbl.text = "Retry";
            cancelBtnLbl.text = "Quit";
            oneBtn.SetActive(false);
        }
        else if (data != null && data.ToString() == "UnderMaintainence")
        {
            somethingWentWrongLbl.text = "Maintenance";
            currentdata = data;
            route = data.ToString();
            twoBtns.SetActive(false);
            oneBtn.SetActive(true);
        }
        else if (data != null && data.ToString() == "Agent")
        {
            currentdata = data;
            route = data.ToString();
            twoBtns.SetActive(false);
            oneBtn.SetActive(true);
        }
        else if (data != null)
        {
            somethingWentWrongLbl.text = "Something Went Wrong";
            currentdata = data;
            route = data.ToString();
            twoBtns.SetActive(false);
            oneBtn.SetActive(true);
        }

    }

    public override void OnHide()
    {
        loadingGo.SetActive(false);
    }

    public override void OnButtonClick(GameObject button)
    {
        base.OnButtonClick(button);
        if (currentdata != null)
        {
            switch (route)
            {
                case "connector.entryHandler.playerShow":
                    // For playerShow, the chaal panel is moved back to the origin while a game is
                    // on, and then the dialog closes.
                    if (TeenPattiFactory.game.joinTable.gamedata.gamestate == GameState.GAMEISON)
                    {
                        GamePlayScreen.Instance.ChaalUI.transform.localPosition = new Vector3(0, 0, 0);

                    }
                    PopUpManager.HideOverlayedPopUp(PopUpType.SomethingWentWrongDialog);
                    break;

                // A failed sit request leads to the in-game purchase popup.
                case "connector.entryHandler.sitHere":
                    PopUpManager.HideOverlayedPopUp(PopUpType.SomethingWentWrongDialog);
                    PopUpManager.ShowOverlayedPopUp(PopUpType.IAPInGamePlay);
                    break;

                case "Insufficient":
                    // OK opens the purchase dialog in bankrupt mode and any other button leaves
                    // the table. Both first cancel the ten-second auto-hide.
                    if (button.name == "OKBtn")
                    {
                        CancelInvoke("HidePopup");
                        PopUpManager.HideOverlayedPopUp(PopUpType.SomethingWentWrongDialog);
                        PopUpManager.ShowOverlayedPopUp(PopUpType.IAPDialog, true, null, "BANKRUPT");
                    }
                    else
                    {
                        CancelInvoke("HidePopup");
                        TeenPattiFactory.game.LeaveRequest();
                        PopUpManager.HideOverlayedPopUp(PopUpType.SomethingWentWrongDialog);
                    }
                    break;

                case "NoInternet":
                    if (button.name == "OKBtn" || button.name == "OkBtn")
                    {
                        // Without internet the dialog closes and a message shows for one second;
                        // then DisableLoadingInternet opens this dialog again. Each Retry made
                        // while offline therefore ends back here.
                        if (!API.IsInternetAvailable())
                        {
                            PopUpManager.HideOverlayedPopUp(PopUpType.SomethingWentWrongDialog);
                            DisconnectionProcess.Instance.setLodingLabelText = "Check Your Internet Connection!";
                            LoadingConnectToServer.SetActive(true);
                            LoadingConnectToServer.transform.FindChild("LoadingLabel").GetComponent<UILabel>().text = "Check Your Internet Connection!";
                            Invoke("DisableLoadingInternet", 1f);
                            Debug.Log("No Internet Return");
                            return;
                        }
                        else
                        {
                            DisconnectionProcess.Instance.setLodingLabelText = "Reconnecting to the server";
                            LoadingConnectToServer.SetActive(true);
                            PopUpManager.HideOverlayedPopUp(PopUpType.SomethingWentWrongDialog);
                            LoadingConnectToServer.transform.FindChild("LoadingLabel").GetComponent<UILabel>().text = "Reconnecting to the server";
                            Debug.Log("ReconnectToServer  " + TeenPattiFactory.disconnectedPlayer);
                            // A reconnect needs the snapshot saved by DisconnectionProcess;
                            // without one the player starts over at the login screen.
                            if (TeenPattiFactory.disconnectedPlayer != null)
                            {
                                DisconnectionProcess.Instance.ReconnectToServer(true);
                            }
                            else
                            {
                                Debug.LogError("no data... show login screen");
                                PopUpManager.HideAllPopUps();
                                ScreenManager.ShowScreen(ScreenEnum.LoginScreen);
                            }
                        }
                    }
                    else
                    {
                        // Any button not named as OK ends the analytics session and quits.
                        PopUpManager.HideAllPopUps();
                        AnalyticsManager.Instance.EndSession();
                        Application.Quit();
                    }
                    if (button.name == "CancelBtn" || button.name == "cancelBtn")
                    {
                        Application.Quit();
                    }
                    break;

                case "NotAllowed":
                    if (button.name == "OKBtn" || button.name == "OkBtn")
                    {
                        PopUpManager.HideOverlayedPopUp(PopUpType.SomethingWentWrongDialog);
                    }
                    break;
                // The maintenance key only allows quitting, whichever button is pressed.
                case "UnderMaintainence":
                    AnalyticsManager.Instance.EndSession();
                    Application.Quit();
                    break;
                case "Agent":
                    PopUpManager.HideAllPopUps();
                    break;

                // Unknown keys close every popup and clear the logged-in flag.
                default:
                    PopUpManager.HideAllPopUps();
                    PlayerLocalData.IsAlreadyLogIn = false;
                    break;
            }
        }
    }

    void DisableLoading()
    {
        if (!API.IsInternetAvailable())
        {
            Debug.Log("Show Popup");
            PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog, true, null, "NoInternet");
        }
        LoadingConnectToServer.SetActive(false);
        LoadingConnectToServer.transform.FindChild("LoadingLabel").GetComponent<UILabel>().text = "Connecting to Server...";
    }
    /// <summary>
    /// Invoked one second after a Retry made while offline. It opens the No Internet dialog again
    /// and resets the loading label.
    /// </summary>
    void DisableLoadingInternet()
    {
        Debug.Log("DisableLoadingInternet");
        PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog, true, null, "NoInternet");
        LoadingConnectToServer.SetActive(false);
        LoadingConnectToServer.transform.FindChild("LoadingLabel").GetComponent<UILabel>().text = "Connecting to Server...";
    }

    /// <summary>
    /// Target of the ten-second Invoke set in the Insufficient case.
    /// </summary>
    void HidePopup()
    {
        PopUpManager.HideAllPopUps();
    }
}
