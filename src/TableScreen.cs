/*
 * Lists the tables of one room and joins the player to a chosen table. OnShow takes the Room,
 * hooks six game events and requests the room's channels. The reply builds one row per table under
 * the grid, with labels and Join, Watch or Wait buttons set by how full the table is. A Join click
 * finds the table by the row's TableId label, sends a join request and, on success with enough
 * chips, registers the game and switches to the gameplay screen. OnHide unhooks the same events
 * and destroys the rows.
 */
using System;
using UnityEngine;
using SimpleJson;

public class TableScreen : AbstractScreen
{
    /// <summary>
    /// Row prefab, copied once per listed table.
    /// </summary>
    public GameObject tableDataGO;

    public GameObject loadinGO;

    public UIGrid tableParentGrid;

    public UILabel roomName;

    private JoinTable joinTable;

    private TableData tableData;

    private Room room;

    public UITexture tableName;

    public int MaxNoTable;

    /// <summary>
    /// Starts true, so Join ignores clicks until the first row has been built. It is set true again
    /// after a successful join.
    /// </summary>
    private bool isButtonPresses = true;

    /// <summary>
    /// Each subscription here has a matching removal in OnHide. Without that pairing, handlers
    /// would pile up across repeated shows.
    /// </summary>
    public override void OnShow(object data)
    {
        TeenPattiEvents.OnMultipleLogin += OnMultipleLogin;
        TeenPattiEvents.OnCasinoClosed += OnCasinoClosed;
        TeenPattiEvents.OnTopUp += OnTopUp;
        TeenPattiEvents.OnMaintenanceToStart += OnMaintenanceToStart;
        TeenPattiEvents.OnKickPlayer += HandleOnKickPlayer;
        TeenPattiEvents.OnRedeemRejected += OnRedeemRejected;
        if (loadinGO.activeSelf)
        {
            loadinGO.SetActive(false);
        }
		
        // With null data, room keeps the value from an earlier show. SetRoomWiseChannelData reads
        // room.id, so a room must have been set before.
        if (data != null)
        {
            room = (Room)data;
        }
        SetRoomWiseChannelData();
    }


    public override void OnHide()
    {
        TeenPattiEvents.OnRedeemRejected -= OnRedeemRejected;
        TeenPattiEvents.OnMultipleLogin -= OnMultipleLogin;
        TeenPattiEvents.OnCasinoClosed -= OnCasinoClosed;
        TeenPattiEvents.OnTopUp -= OnTopUp;
        TeenPattiEvents.OnMaintenanceToStart -= OnMaintenanceToStart;
        TeenPattiEvents.OnKickPlayer -= HandleOnKickPlayer;
        // DestroyImmediate lowers childCount at once, which lets this loop end. A deferred Destroy
        // would leave the count unchanged and the loop would not finish.
        while (tableParentGrid.transform.childCount > 0)
        {
            DestroyImmediate(tableParentGrid.transform.GetChild(0).gameObject);
        }
        // Resets the scroll panel's position and clip offset, so the next show starts at the top
        // of the list.
        tableParentGrid.GetComponentInParent<UIPanel>().transform.position = Vector3.zero;
        tableParentGrid.GetComponentInParent<UIPanel>().clipOffset = Vector2.zero;
    }

    public override void OnButtonClickEvent(GameObject param)
    {
        base.OnButtonClickEvent(param);
        switch (param.name)
        {
            case "CrossButton":
                ScreenManager.ShowScreen(ScreenEnum.RoomScreen);
                break;
        }
    }

    private void OnCasinoClosed()
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, param: "Casino Closed");
    }

    /// <summary>
    /// Disconnect clears the API's request and broadcast callbacks before the login screen is
    /// shown.
    /// </summary>
    private void HandleOnKickPlayer()
    {
        API.Disconnect();
        PopUpManager.HideAllPopUps();
        ScreenManager.ShowScreen(ScreenEnum.LoginScreen);
    }

    private void OnMaintenanceToStart(string info)
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, param: info);
    }

    private void SetRoomWiseChannelData()
    {
        this.loadinGO.SetActive(true);
        TeenPattiFactory.api.Request("connector.entryHandler.getChannelsOfRoom", delegate (JsonObject callback)
        {
            this.loadinGO.SetActive(false);
            Debug.Log("table data = " + callback);
            this.tableData = new TableData(callback.ToString());
            for (int i = 0; i < this.tableData.tables.Count; i++)
            {
                // Tables whose id is already a key in TeenPattiFactory.GameDataMap get no row.
                if (!TeenPattiFactory.GameDataMap.ContainsKey(this.tableData.tables[i].id))
                {
                    GameObject gameObject = UnityEngine.Object.Instantiate(this.tableDataGO, base.transform.position, Quaternion.identity) as GameObject;
                    gameObject.transform.parent = this.tableParentGrid.transform;
                    // The grid lays out its children again on its next update, which places the
                    // new row.
                    this.tableParentGrid.repositionNow = true;
                    gameObject.transform.position = Vector3.zero;
                    gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    // The room name label is set only when a table's roomTypeRef matches this
                    // room. If none matches, the label keeps its earlier text.
                    if (this.room.id == this.tableData.tables[i].roomTypeRef)
                    {
                        this.roomName.text = this.room.roomName.ToString();
                    }
                    // Join reads this label back to find the table, so it links the row to its
                    // Table entry.
                    gameObject.transform.FindChild("TableId").GetComponent<UILabel>().text = this.tableData.tables[i].id.ToString();
                    gameObject.transform.FindChild("RoomImg").GetComponent<UITexture>().mainTexture = (Resources.Load("RoomImgs/" + this.room.roomName) as Texture);
                    gameObject.transform.FindChild("BootsCount_Label").GetComponent<UILabel>().text = this.tableData.tables[i].bootAmount.ToString();
                    gameObject.transform.FindChild("TableText_Label").GetComponent<UILabel>().text = this.tableData.tables[i].tableName.ToString();
                    gameObject.transform.FindChild("BuyIn_Label").GetComponent<UILabel>().text = this.tableData.tables[i].minBuyIn + "/" + this.tableData.tables[i].maxBuyIn;
                    int playingPlayers = this.tableData.tables[i].playingPlayers;
                    int maxPlayer = this.tableData.tables[i].maxPlayer;
                    // With 3 of 5 players, the label shows "3" and only Join is visible. With 5 of
                    // 5, it shows "Full" and only Wait and Watch are visible.
                    if (playingPlayers < maxPlayer)
                    {
                        gameObject.transform.FindChild("TableStatus_Label").GetComponent<UILabel>().text = playingPlayers.ToString();
                        gameObject.transform.FindChild("WaitButton").gameObject.SetActive(false);
                        gameObject.transform.FindChild("WatchButton").gameObject.SetActive(false);
                        gameObject.transform.FindChild("JoinButton").gameObject.SetActive(true);
                    }
                    else
                    {
                        gameObject.transform.FindChild("TableStatus_Label").GetComponent<UILabel>().text = "Full";
                        gameObject.transform.FindChild("WaitButton").gameObject.SetActive(true);
                        gameObject.transform.FindChild("WatchButton").gameObject.SetActive(true);
                        gameObject.transform.FindChild("JoinButton").gameObject.SetActive(false);
                    }
                    this.isButtonPresses = false;
                    // Delegate.Combine adds to the listener's existing onClick. Each row is a
                    // fresh instance, so each handler is attached once per row.
                    UIEventListener.Get(gameObject.transform.FindChild("WatchButton").gameObject).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(gameObject.transform.FindChild("WatchButton").gameObject).onClick, new UIEventListener.VoidDelegate(this.Watch));
                    UIEventListener.Get(gameObject.transform.FindChild("JoinButton").gameObject).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(gameObject.transform.FindChild("JoinButton").gameObject).onClick, new UIEventListener.VoidDelegate(this.Join));
                    UIEventListener.Get(gameObject.transform.FindChild("WaitButton").gameObject).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(gameObject.transform.FindChild("WaitButton").gameObject).onClick, new UIEventListener.VoidDelegate(this.Wait));
                }
            }
        }, JsonFactory.GetTableDetail(this.room.id), true);
    }


    private void OnMultipleLogin(string code, string msg)
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.MultipleLogin, param: msg);

    }

    /// <summary>
    /// Watch goes through Join, so a watched table is joined the same way.
    /// </summary>
    public void Watch(GameObject go)
    {
        Audiomanager.Audio.PlaySfx(SFX.Button_Click);
        Join(go);
    }

    public void Join(GameObject go)
    {
        if (isButtonPresses)
        {
            return;
        }
        Audiomanager.Audio.PlaySfx(SFX.Button_Click);
        // The clicked button's parent is the row, and its TableId label gives the id.
        string tableID = go.transform.parent.FindChild("TableId").GetComponent<UILabel>().text;
        Table table = this.tableData.tables.Find((Table tableTemp) => tableTemp.id == tableID);
        this.loadinGO.SetActive(true);
        TeenPattiFactory.api.Request("connector.entryHandler.joinChannel", delegate (JsonObject callback)
        {
            this.loadinGO.SetActive(false);
            // Status is compared in lower case, so both "True" and "true" count as success.
            if (callback["status"].ToString().ToLower() == "true")
            {
                this.joinTable = new JoinTable(callback.ToString());
                // The chip check runs only after the server replies with success. For example,
                // with 500 chips and a minBuyIn of 1000, the popup is shown and the screen stays.
                if (ProfileData.playerChips >= table.minBuyIn)
                {
                    // Blocks further Join clicks before the screen changes.
                    isButtonPresses = true;
                    TeenPattiFactory.AddNewGame(joinTable, this.room, table);
                    ScreenManager.ShowScreen(ScreenEnum.GamePlayScreen);
                }
                else
                {
                    PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog, param: "NotAllowed").SetLabel("You Have Insufficient amount, please contact Admin!!");
                }
            }
            else
            {
                // On a failed join, the whole reply is handed to the popup.
                PopUpManager.ShowOverlayedPopUp(PopUpType.MultiPleTableDialog, param: callback);

            }
        }, JsonFactory.GetJoinTableData(tableID, ProfileData.playerId, ProfileData.avatarID, ProfileData.playerName, true), true);
    }

    /// <summary>
    /// Wait only plays the click sound.
    /// </summary>
    public void Wait(GameObject go)
    {
        Audiomanager.Audio.PlaySfx(SFX.Button_Click);
    }

    private void OnTopUp(decimal amount, decimal topUpAmount, string info)
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.TopUpMsgDialogue, param: info);
    }

    private void OnRedeemRejected(string msg, decimal PlayerChips)
    {
        PopUpManager.ShowOverlayedPopUp(PopUpType.TopUpMsgDialogue, param: "RedeemRejected").SetLabel(msg);
    }
}
