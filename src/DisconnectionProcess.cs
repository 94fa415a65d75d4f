/*
 * Records where the player was when the connection dropped, then restores them there.
 * StoreDisconnectedPlayerData saves the screen, room, channel and seat into
 * TeenPattiFactory.disconnectedPlayer. ReconnectToServer logs in through the gate server, connects
 * to the host it returns and registers the broadcast handlers again. It then runs ContinueGame,
 * GetTables and JoinGame in turn; each stops early and shows the saved screen once that screen is
 * reached and isPlaying is false. ShowScreen ends the chain, sends any pending coin update and
 * clears the snapshot, so a new snapshot can only be stored after a reconnect completes.
 */
using SimpleJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisconnectionProcess : MonoBehaviour
{   
    /// <summary>
    /// Set by other code when coins must be credited after reconnecting; ShowScreen uses it
    /// together with amountTobeadded.
    /// </summary>
    public bool IsCoinUpdateRequest;  
    /// <summary>
    /// Copied from the ReconnectToServer argument and decides whether the loading overlay is shown
    /// during the reconnect chain.
    /// </summary>
    bool isLoading;
    public GameObject loadingGO;
    TableData tableData;
    RoomData roomData;
    Table table;
    /// <summary>
    /// The last Awake wins; other components, such as the error dialog's Retry, reach the reconnect
    /// flow through this.
    /// </summary>
    public static DisconnectionProcess Instance;
    /// <summary>
    /// The next ReconnectToServer puts this text on the overlay label; ShowScreen resets it after
    /// each completed reconnect.
    /// </summary>
    public string setLodingLabelText;
    string roomID;
    string tableID;
    public string RoomID { get { return roomID; } set { roomID = value; } }
    public string TableID { get { return tableID; } set { tableID = value; } }
    public decimal amountTobeadded = 0;
    void Awake()
    {
        Instance = this;
        setLodingLabelText = "Reconnecting to server";
    }

    public void StoreDisconnectedPlayerData()
    {
        // An existing snapshot is kept, so a second drop before recovery does not overwrite the
        // screen that was first saved.
        if (TeenPattiFactory.disconnectedPlayer != null)
        {
            Debug.LogError(TeenPattiFactory.disconnectedPlayer.currentScreen);
            return;
        }
        TeenPattiFactory.disconnectedPlayer = null;
        // There are three cases. A seated player in a game keeps their player record, looked up by
        // this player's id. A player watching a game keeps only the room and channel. With no
        // game, only the screen is kept.
        if (TeenPattiFactory.GameDataMap.Count > 0 && TeenPattiFactory.game.mySittedPlayer != null)
        {

            TeenPattiFactory.disconnectedPlayer = new DisconnectedPlayerData(true, TeenPattiFactory.game.joinTable.players[ProfileData.playerId], TeenPattiFactory.game.joinTable.channelid, true, TeenPattiFactory.game.roomObj.id, ScreenManager.currentScreen);

        }
        else if (TeenPattiFactory.GameDataMap.Count > 0 && TeenPattiFactory.game.mySittedPlayer == null)
        {

            TeenPattiFactory.disconnectedPlayer = new DisconnectedPlayerData(false, null, TeenPattiFactory.game.joinTable.channelid, true, TeenPattiFactory.game.roomObj.id, ScreenManager.currentScreen);

        }
        else
        {

            TeenPattiFactory.disconnectedPlayer = new DisconnectedPlayerData(false, null, null, false, null, ScreenManager.currentScreen);

        }
    }

    public void ReconnectToServer(bool LoadingOnOff)
    {
        isLoading = LoadingOnOff;
        loadingGO.transform.FindChild("LoadingLabel").GetComponent<UILabel>().text = setLodingLabelText;
        loadingGO.SetActive(isLoading);
        // The first connection goes to GameConfig's host and port to verify the login token; its
        // reply names the game server to connect to.
        API.Instance.InitializePomelo(GameConfig.Host, GameConfig.Port, () =>
        {
            TeenPattiFactory.api.Request("database.dbHandler.verifyLoginDetail", delegate (JsonObject callback2)
            {
                PlayerLocalData.IsAlreadyLogIn = true;
                LoginData loginData = new LoginData(callback2.ToString());


                string _host = loginData.host;
                string _port = loginData.port + string.Empty;
                // On a failed login status the overlay is hidden; the exception handler has shown
                // the reply's message.
                if (loginData.status)
                {
                    // This second connection goes to the server named in the login reply; the
                    // handlers are registered on it before the reconnect request is sent.
                    TeenPattiFactory.api.InitializePomelo(_host, _port, () =>
                    {
                        TeenPattiFactory.api.BroadcastRegistration("multipleLogin", TeenPattiGamePlay.OnMultipleLogin);
                        TeenPattiFactory.api.BroadcastRegistration("casinoClosed", TeenPattiGamePlay.OnCasinoClosed);
                        TeenPattiFactory.api.BroadcastRegistration("playerCoins", TeenPattiGamePlay.OnMoneyHandler);
                        TeenPattiFactory.api.BroadcastRegistration("topUp", TeenPattiGamePlay.OnTopUp);
                        TeenPattiFactory.api.BroadcastRegistration("maintenance", TeenPattiGamePlay.OnMaintenanceToStart);
                        TeenPattiFactory.api.BroadcastRegistration("kickPlayer", TeenPattiGamePlay.OnKickOutPlayers);
                        TeenPattiFactory.api.BroadcastRegistration("redeemRejected", TeenPattiGamePlay.OnRedeemRejected);

                        TeenPattiFactory.api.Request("connector.entryHandler.reconnect", delegate (JsonObject callback)
                        {

                            // The room and table ids come from the snapshot, not from the reply,
                            // so StoreDisconnectedPlayerData must have run before a reconnect.
                            roomID = TeenPattiFactory.disconnectedPlayer.roomId;
                            tableID = TeenPattiFactory.disconnectedPlayer.channelId;
                            ContinueGame();
                        }, JsonFactory.Reconnect(PlayerLocalData.PlayerToken), true);//end of join channel request                         
                    });//end of pomelo initialization                       
                }
                else
                {
                    loadingGO.SetActive(false);
                }
            }, JsonFactory.Login(PlayerLocalData.PlayerToken), true);//end of login request           
        });//end of pomelo initialization
    }

    void ContinueGame()
    {
        loadingGO.SetActive(isLoading);
        // Splash and login screens need no room data, so they are shown at once when isPlaying is
        // false.
        if ((TeenPattiFactory.disconnectedPlayer.currentScreen == ScreenEnum.SplashScreen ||
        TeenPattiFactory.disconnectedPlayer.currentScreen == ScreenEnum.LoginScreen) && !TeenPattiFactory.disconnectedPlayer.isPlaying)
        {
            StartCoroutine(ShowScreen(TeenPattiFactory.disconnectedPlayer.currentScreen));
            return;
        }
        // Fetches every room and finds the saved room by id; Find returns null when no room
        // matches.
        TeenPattiFactory.api.Request("connector.entryHandler.getAllExistingTables", delegate (JsonObject callback)
        {
            roomData = new RoomData(callback.ToString());
            Room data = roomData.rooms.Find(delegate (Room room)
            {
                return room.id == TeenPattiFactory.disconnectedPlayer.roomId;
            });
            GetTables(data);
        }, JsonFactory.GetAllRooms(), true);
    }


    void GetTables(Room room)
    {
        // When isPlaying is false, the room screen is shown here without fetching tables.
        if (TeenPattiFactory.disconnectedPlayer.currentScreen == ScreenEnum.RoomScreen && !TeenPattiFactory.disconnectedPlayer.isPlaying)
        {
            StartCoroutine(ShowScreen(TeenPattiFactory.disconnectedPlayer.currentScreen));
            return;
        }
        TeenPattiFactory.api.Request("connector.entryHandler.getChannelsOfRoom", delegate (JsonObject callback)
        {
            // A failed reply has been handled by the exception handler; for a room that is gone,
            // or none saved, it shows the rooms and clears the snapshot.
            if (callback["status"].ToString().ToLower() != "true")
            {
                loadingGO.SetActive(false);
                return;
            }
            tableData = new TableData(callback.ToString());

            // table stays null when no channel has the saved id; it is then passed to AddNewGame
            // unchanged.
            table = tableData.tables.Find(delegate (Table tableTemp)
            {
                return tableTemp.id == TeenPattiFactory.disconnectedPlayer.channelId;
            });

            JoinGame(room);
        }, JsonFactory.GetTableDetail(TeenPattiFactory.disconnectedPlayer.roomId), true);//end of join channel request  
    }

    void JoinGame(Room data)
    {

        // When isPlaying is false, the table screen stops here; otherwise the player joins the
        // saved channel again.
        if (TeenPattiFactory.disconnectedPlayer.currentScreen == ScreenEnum.TableScreen && !TeenPattiFactory.disconnectedPlayer.isPlaying)
        {
            StartCoroutine(ShowScreen(TeenPattiFactory.disconnectedPlayer.currentScreen));
            return;
        }

        TeenPattiFactory.api.Request("connector.entryHandler.joinChannel", delegate (JsonObject callback)
        {
            string message = callback.GetField("info").ToString();
            // The overlay is set to the inverse of isLoading: it is hidden when the reconnect
            // asked for it and shown otherwise.
            loadingGO.SetActive(!isLoading);
            if (callback["status"].ToString().ToLower() == "true")
            {
                // Clearing first leaves the rejoined table as the only game added here.
                TeenPattiFactory.GameDataMap.Clear();
                JoinTable joiningData = new JoinTable(callback.ToString());

                TeenPattiFactory.AddNewGame(joiningData, data, table);

                StartCoroutine(ShowScreen(TeenPattiFactory.disconnectedPlayer.currentScreen));
            }
            else if (message != "Error occurred while fetching details of table/channel" && message != "Error occurred while fetching details of channel")
            {
                PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog, true, null, "NoInternet");
            }
        }, JsonFactory.GetJoinTableData(TeenPattiFactory.disconnectedPlayer.channelId, ProfileData.playerId, PlayerLocalData.AvtarId, ProfileData.playerName, false), true);
    }
    IEnumerator ShowScreen(ScreenEnum currentScreen)
    {
        // A short delay comes before the screen switch, and popups are hidden first so nothing
        // covers the restored screen.
        yield return new WaitForSeconds(.2f);

        PopUpManager.HideAllPopUps();
        ScreenManager.ShowScreen(currentScreen);
        if (currentScreen == ScreenEnum.GamePlayScreen)
        {
            TeenPattiFactory.game.StartTimer();
        }
        loadingGO.SetActive(false);

        setLodingLabelText = "Reconnecting to the server";
        // A coin update queued during the drop is sent with the current channel id when a game
        // exists, and without one otherwise.
        if (IsCoinUpdateRequest)
        {
            if (TeenPattiFactory.GameDataMap.Count > 0)
            {
                SendCoinUpdateRequest(TeenPattiFactory.game.joinTable.channelid);
            }
            else
            {
                SendCoinUpdateRequest();
            }
        }

        // Clearing the snapshot last lets StoreDisconnectedPlayerData record the next
        // disconnection.
        TeenPattiFactory.disconnectedPlayer = null;
    }
    public void SendCoinUpdateRequest(string channelID = null)
    {
        // The flag and the amount are reset once the request is made. For example, 500 queued is
        // sent once and amountTobeadded goes back to 0.
        IsCoinUpdateRequest = false;
        TeenPattiGamePlay.UpdateCoinRequest("IAP", amountTobeadded, channelID);
        amountTobeadded = 0;
    }
}
