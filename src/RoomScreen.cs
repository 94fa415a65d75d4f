/*
 * Shows the room lobby: a list of rooms fetched from the server, each with a Play button, plus up
 * to three slot buttons for tables the player already holds in TeenPattiFactory.GameDataMap. Play
 * asks for the room's tables, takes the first one and joins its channel, then either records a new
 * game or switches to the existing one before opening GamePlayScreen. The isButtonPresses flag
 * keeps a second Play click from starting another join while one is pending. OnShow subscribes
 * handlers to TeenPattiEvents and to the current game's timer, and OnHide removes them and
 * destroys the instantiated room entries.
 */
using UnityEngine;
using SimpleJson;
using System;

public class RoomScreen : AbstractScreen
{
    #region Initialize
    public GameObject roomPrefabsData;
    public GameObject loadingGO;
    public UIGrid roomPrefabsParentObj;
    public UIPanel lobbyPanel;
    private RoomData roomData;
    /// <summary>
    /// Slot buttons, indexed in step with channelIds. SetTableButtons touches indices 0 to 2 and
    /// one index per joined game, so the map must hold no more games than there are buttons.
    /// </summary>
    public GameObject[] roomBtns;//1-3
    /// <summary>
    /// Channel ids of joined games in GameDataMap enumeration order. Index i here matches
    /// roomBtns[i] and the "i+1_RoomBtn" click case.
    /// </summary>
    private string[] channelIds;
    public UISprite AvatarImg;
    public UILabel PlayerNameLabel;
    public UILabel totalChips;
    private TableData tableData;
    private JoinTable joinTable;
    /// <summary>
    /// Click guard: while it is true, Play returns at once. It starts true and is first cleared
    /// when the room list builds an entry. Each accepted click sets it again, and a failed join
    /// clears it.
    /// </summary>
    private bool isButtonPresses = true;
    private Timer subscribedTimer;
    #endregion
    #region Show
    private void ProfilePicChanged(string playerId, int avatarId)
    {
        if (ProfileData.playerId == playerId)
        {
            AvatarImg.spriteName = avatarId.ToString();
        }
    }
    public override void OnShow(object data)
    {
        TeenPattiEvents.OnMultipleLogin += OnMultipleLogin;
        TeenPattiEvents.OnCasinoClosed += OnCasinoClosed;
        TeenPattiEvents.OnTopUp += OnTopUp;
        TeenPattiEvents.OnRedeemRejected += OnRedeemRejected;
        TeenPattiEvents.PlayerTurnNotifyEvent += OnTurnNotification;
        // The timer exists only once a game is registered. It is kept so that OnHide removes the
        // handler from this timer even if the current game changes first.
        if (TeenPattiFactory.GameDataMap.Count > 0)
        {
            subscribedTimer = TeenPattiFactory.game.timerObj;
            subscribedTimer.TimerEvent += OnTimerHandle;
        }
        // Clears any overlay still active from an earlier join before this screen's own requests
        // start.
        if (loadingGO.activeSelf)
        {
            loadingGO.SetActive(false);
        }
        // The room list arrives asynchronously, while the slot buttons are filled at once from
        // local data.
        SetRoomListInView();
        SetTableButtons();
        AvatarImg.spriteName = ProfileData.avatarID.ToString();
        PlayerNameLabel.text = ProfileData.playerName;
        totalChips.text = ProfileData.playerChips.ToString();
        TeenPattiEvents.profilePiChangeEvent += ProfilePicChanged;
        TeenPattiEvents.OnMaintenanceToStart += OnMaintenanceToStart;
        TeenPattiEvents.OnKickPlayer += HandleOnKickPlayer;
        TeenPattiEvents.OnMoneyUpdated += OnMoneyUpdatedHandler;
        TeenPattiEvents.OnLeave += HandleOnLeave;
        TeenPattiEvents.OnCoinsUpdate += OnCoinsUpdate;
        TeenPattiEvents.OnCalledDailyHourlyBonus += OnCalledDailyHourlyBonus;
        // A non-zero sit amount opens the win/lose dialog each time the lobby shows.
        if (ProfileData.whenPlayerSitAmount != 0)
        {
            PopUpManager.ShowOverlayedPopUp(PopUpType.PlayerWinLoseDialog);
        }
    }
    /// <summary>
    /// Shows the chip count sent with the rejection, then the server message in the top-up dialog.
    /// </summary>
    void OnRedeemRejected(string msg, decimal PlayerChips)
    {
        totalChips.text = PlayerChips.ToString();
        PopUpManager.ShowOverlayedPopUp(PopUpType.TopUpMsgDialogue, true, null, "RedeemRejected").SetLabel(msg);
    }

    void OnMoneyUpdatedHandler(decimal obj)
    {
        totalChips.text = obj.ToString();
    }


    void OnCasinoClosed()
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, true, null, "Casino Closed");
    }


    private void HandleOnKickPlayer()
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
    /// Acts only when the local seated player is the current player of the current game. When that
    /// turn timer ends, the player is sat out, and ticks are ignored.
    /// </summary>
    private void OnTimerHandle(object sender, Timer.TimerEventArgs e)
    {
        if (TeenPattiFactory.game.mySittedPlayer != null && TeenPattiFactory.game.mySittedPlayer.playerId == TeenPattiFactory.game.joinTable.gamedata.currentplayerId)
        {
            switch (e.eventType)
            {
                case TimerEventType.ENDED:
                    GamePlayScreen.Instance.SitOut(true, true);
                    break;

                case TimerEventType.TICK:
                    break;
            }
        }
    }
    void OnCalledDailyHourlyBonus(string type)
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.DailyBonusDialog, true, null, type);
    }
    #endregion

    public override void OnHide()
    {
        TeenPattiEvents.OnMultipleLogin -= OnMultipleLogin;
        TeenPattiEvents.OnCasinoClosed -= OnCasinoClosed;
        TeenPattiEvents.OnTopUp -= OnTopUp;
        TeenPattiEvents.profilePiChangeEvent -= ProfilePicChanged;
        TeenPattiEvents.OnMaintenanceToStart -= OnMaintenanceToStart;
        TeenPattiEvents.OnKickPlayer -= HandleOnKickPlayer;
        TeenPattiEvents.OnMoneyUpdated -= OnMoneyUpdatedHandler;
        TeenPattiEvents.PlayerTurnNotifyEvent -= OnTurnNotification;
        TeenPattiEvents.OnRedeemRejected -= OnRedeemRejected;
        TeenPattiEvents.OnLeave -= HandleOnLeave;
        TeenPattiEvents.OnCoinsUpdate -= OnCoinsUpdate;
        TeenPattiEvents.OnCalledDailyHourlyBonus -= OnCalledDailyHourlyBonus;
        // Removes the handler from the timer captured in OnShow, not from the current game's
        // timer. It then clears the reference, so a second OnHide skips this.
        if (subscribedTimer != null)
        {
            subscribedTimer.TimerEvent -= OnTimerHandle;
            subscribedTimer = null;
        }

        // DestroyImmediate removes the child at once, so childCount drops on each pass and the
        // loop ends. Destroy is deferred to the end of the frame and would leave childCount
        // unchanged inside this loop.
        while (roomPrefabsParentObj.transform.childCount > 0)
        {
            DestroyImmediate(roomPrefabsParentObj.transform.GetChild(0).gameObject);
        }
    }
    #region #Events
    public override void OnButtonClickEvent(GameObject param)
    {
        base.OnButtonClickEvent(param);
        switch (param.name)
        {
            case "Home_Button":
                ScreenManager.ShowScreen(ScreenEnum.LoginScreen, null, null, true);
                break;
            case "Profile_Button":
                PopUpManager.ShowOverlayedPopUp(PopUpType.ProfileDialog);
                break;
            // Slot buttons map to channelIds by position, and only slots for joined games are
            // active.
            case "1_RoomBtn":
                SwitchRoom(channelIds[0]);
                break;
            case "2_RoomBtn":
                SwitchRoom(channelIds[1]);
                break;
            case "3_RoomBtn":
                SwitchRoom(channelIds[2]);
                break;
            case "BuyButton":
                PopUpManager.ShowOverlayedPopUp(PopUpType.IAPDialog);
                break;
        }
    }
    private void OnMultipleLogin(string code, string msg)
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, true, null, msg);
    }

    /// <summary>
    /// Sets the current game to the chosen channel, then opens GamePlayScreen.
    /// </summary>
    private void SwitchRoom(string channelID)
    {
        TeenPattiFactory.SetCurrentGame(channelID);
        ScreenManager.ShowScreen(ScreenEnum.GamePlayScreen, null, null, true);
    }
    /// <summary>
    /// At most one button pulses. The matching button with a true status restarts its scale tween
    /// and plays the turn alert, and every other button is reset with its tween disabled. E.g.
    /// channelIds [A, B] with (B, true) stops button 0 and pulses button 1, while (B, false) stops
    /// both.
    /// </summary>
    void OnTurnNotification(string channelId, bool status)
    {
        if (channelIds == null || channelIds.Length == 0)
        {
            return;
        }
        for (int i = 0; i < channelIds.Length; i++)
        {
            if (channelId == channelIds[i] && status)
            {
                Audiomanager.Audio.PlaySfx(SFX.PlayerTurnAlert);
                roomBtns[i].GetComponent<TweenScale>().enabled = true;
                roomBtns[i].GetComponent<TweenScale>().ResetToBeginning();
                roomBtns[i].GetComponent<TweenScale>().PlayForward();
            }
            else
            {
                roomBtns[i].GetComponent<TweenScale>().ResetToBeginning();
                roomBtns[i].GetComponent<TweenScale>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Requests all tables and instantiates one roomPrefabsData entry per room under the grid,
    /// anchored to the lobby panel. Labels are filled from each Room, and the id is written into a
    /// RoomId label so Play can read it back. Room images load from Resources at RoomImgs/ plus the
    /// room name, so image names must equal room names, and a missing file leaves the texture null.
    /// </summary>
    private void SetRoomListInView()
    {
        loadingGO.SetActive(true);

        TeenPattiFactory.api.Request("connector.entryHandler.getAllExistingTables", (JsonObject callback) =>
        {
            loadingGO.SetActive(false);
            Debug.Log("room data = " + callback);
            roomData = new RoomData(callback.ToString());

            for (int i = 0; i < roomData.rooms.Count; i++)
            {

                GameObject currentRoom = Instantiate(roomPrefabsData, transform.position, Quaternion.identity) as GameObject;
                currentRoom.transform.parent = roomPrefabsParentObj.transform;
                currentRoom.transform.FindChild("CommonContent").FindChild("Room_Bg").GetComponent<UISprite>().leftAnchor.target = lobbyPanel.transform;
                currentRoom.transform.FindChild("CommonContent").FindChild("Room_Bg").GetComponent<UISprite>().rightAnchor.target = lobbyPanel.transform;
                // The grid lays the entries out on its next update, after they have been parented.
                roomPrefabsParentObj.repositionNow = true;
                // Position and scale are set after parenting, placing the entry at the world
                // origin with unit local scale whatever the parent's transform.
                currentRoom.transform.position = Vector3.zero;
                currentRoom.transform.localScale = new Vector3(1, 1, 1);
                currentRoom.transform.FindChild("Room_Name").GetComponent<UILabel>().text = roomData.rooms[i].roomName;
                currentRoom.transform.FindChild("RoomImg").GetComponent<UITexture>().mainTexture = Resources.Load("RoomImgs/" + roomData.rooms[i].roomName) as Texture;
                currentRoom.transform.FindChild("Boot_Amount_Label").GetComponent<UILabel>().text = " ₹" + roomData.rooms[i].bootAmount;
                currentRoom.transform.FindChild("Buy-In_Amount_Label").GetComponent<UILabel>().text = roomData.rooms[i].minBuyIn + "/" + roomData.rooms[i].maxBuyIn;
                currentRoom.transform.FindChild("OnlinePlayerCount_Label").GetComponent<UILabel>().text = roomData.rooms[i].onlinePlayerCount.ToString();

                currentRoom.transform.FindChild("RoomId").GetComponent<UILabel>().text = roomData.rooms[i].id.ToString();

                // Play clicks are enabled once the first entry exists, and with no rooms the flag
                // stays true.
                isButtonPresses = false;
                UIEventListener.Get(currentRoom.transform.FindChild("PlayButtionWidget").FindChild("Play_Button").gameObject).onClick += Play;


            }
        }, JsonFactory.GetAllRooms());
    }
    /// <summary>
    /// Hides all three slots, then shows one per joined game in GameDataMap order. With no games it
    /// returns early and channelIds keeps its earlier contents. Afterwards it sets the turn pulse
    /// for the current game, which pulses when the current player id equals the local player's.
    /// </summary>
    private void SetTableButtons()
    {
        for (int i = 0; i < 3; i++)
        {
            roomBtns[i].SetActive(false);
        }
        if (TeenPattiFactory.GameDataMap.Count == 0)
        {
            return;
        }
        channelIds = new string[TeenPattiFactory.GameDataMap.Count];
        int index = 0;
        foreach (string roomCode in TeenPattiFactory.GameDataMap.Keys)
        {
            channelIds[index] = TeenPattiFactory.GameDataMap[roomCode].joinTable.channelid;
            roomBtns[index].SetActive(true);
            // Visible slots start at 0.85 scale.
            roomBtns[index].gameObject.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            roomBtns[index].transform.FindChild("PlayerRoomName_Label").GetComponent<UILabel>().text = TeenPattiFactory.GameDataMap[roomCode].tableObj.tableName.ToString();
            roomBtns[index].transform.FindChild("BuyIn_Label").GetComponent<UILabel>().text = TeenPattiFactory.GameDataMap[roomCode].roomObj.minBuyIn + "/" + TeenPattiFactory.GameDataMap[roomCode].roomObj.maxBuyIn;
            roomBtns[index].transform.FindChild("RoomImg").GetComponent<UITexture>().mainTexture = Resources.Load("RoomImgs/" + TeenPattiFactory.GameDataMap[roomCode].roomObj.roomName) as Texture;
            index++;
        }
        if (channelIds.Length > 0)
        {
            OnTurnNotification(TeenPattiFactory.game.joinTable.channelid, TeenPattiFactory.game.joinTable.gamedata.currentplayerId == ProfileData.playerId);
        }
    }

    /// <summary>
    /// Rebuilds the slots only when the local player is the one leaving.
    /// </summary>
    void HandleOnLeave(string playerId, bool isStandUp)
    {
        if (playerId == ProfileData.playerId)
        {
            SetTableButtons();
        }
    }

    /// <summary>
    /// Reads the room id and name from labels two levels above the clicked button, so the prefab
    /// must keep Play_Button inside PlayButtionWidget directly under the entry root. Find returns
    /// null when no room has that id.
    /// </summary>
    public void Play(GameObject obj)
    {

        if (isButtonPresses)
        {
            return;
        }
        isButtonPresses = true;
        Audiomanager.Audio.PlaySfx(SFX.Button_Click);

        string id = obj.transform.parent.parent.FindChild("RoomId").GetComponent<UILabel>().text;
        AnalyticsManager.Instance.FlurryLog(obj.transform.parent.parent.FindChild("Room_Name").GetComponent<UILabel>().text);
        Room selectedRoomData = roomData.rooms.Find(room => room.id == id);


        JoinGameScreen(selectedRoomData);
    }

    /// <summary>
    /// Shows the overlay and asks for the room's tables, and only a status of exactly "True" goes
    /// on. The first table's id is used, and Find by that same id returns the first table carrying
    /// it. Any other status re-enables clicks and hides the overlay.
    /// </summary>
    private void JoinGameScreen(Room data)
    {
        loadingGO.SetActive(true);

        TeenPattiFactory.api.Request("connector.entryHandler.getChannelsOfRoom", (JsonObject callback) =>
        {
            Debug.Log("table data = " + callback);
            if (((object)callback["status"]).ToString() == "True")
            {
                tableData = new TableData(callback.ToString());
                string tableId = tableData.tables[0].id.ToString();
                Debug.Log(tableId);
                Table selectedTableData = tableData.tables.Find(tableTemp => tableTemp.id == tableId);


                JoinGame(tableId, data, selectedTableData);
            }
            else
            {
                isButtonPresses = false;
                loadingGO.SetActive(false);
            }


        }, JsonFactory.GetTableDetail(data.id));
    }

    /// <summary>
    /// Joins the table's channel, sending the player's id, avatar, name and true. Failure
    /// re-enables Play, hides the overlay and hands the whole reply to the multiple-table dialog.
    /// Success records the join start time for analytics and opens GamePlayScreen, leaving
    /// isButtonPresses true.
    /// </summary>
    private void JoinGame(string tableId, Room data, Table table)
    {
        TeenPattiFactory.api.Request("connector.entryHandler.joinChannel", (JsonObject callbacks) =>
        {
            Debug.Log(callbacks);
            if (((object)callbacks["status"]).ToString().ToLower() == "true")
            {
                // A new game is recorded only when this table has none yet; otherwise the screen
                // opens on this table's existing game.
                string channelId = ((object)callbacks["channelId"]).ToString();
                if (!TeenPattiFactory.GameDataMap.ContainsKey(channelId))
                {
                    joinTable = new JoinTable(callbacks.ToString());
                    TeenPattiFactory.AddNewGame(joinTable, data, table);
                }
                else
                {
                    TeenPattiFactory.SetCurrentGame(channelId);
                }
                AnalyticsManager.Instance.startTime = DateTime.Now;
                ScreenManager.ShowScreen(ScreenEnum.GamePlayScreen, null, null, true);
            }
            else
            {
                string info = ((object)callbacks.GetField("info")).ToString();
                isButtonPresses = false;
                loadingGO.SetActive(false);
                Debug.Log("check multiple Table = " + info);
                PopUpManager.ShowOverlayedPopUp(PopUpType.MultiPleTableDialog, true, null, callbacks);
            }
        }, JsonFactory.GetJoinTableData(tableId, ProfileData.playerId,
                                            ProfileData.avatarID, ProfileData.playerName, true));
    }

    /// <summary>
    /// Shows the new chip total passed in and the server info in the top-up dialog.
    /// </summary>
    private void OnTopUp(decimal amount, decimal topUpAmount, string info)
    {
        totalChips.text = amount.ToString();
        PopUpManager.ShowOverlayedPopUp(PopUpType.TopUpMsgDialogue, true, null, info);
    }

    void OnCoinsUpdate()
    {
        // Tweens toward ProfileData.playerChips, while the money, top-up and redeem handlers set
        // the label text straight from the values they receive.
        totalChips.GetComponent<UILabelNumberTween>().StartTweening(ProfileData.playerChips, 10);
    }

    #endregion
}
