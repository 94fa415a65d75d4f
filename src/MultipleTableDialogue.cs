/*
 * Reconnects the player to a table named by the data passed to OnShow, a JSON object carrying an
 * info message, a channelId and a roomId. Three requests run in a chain, each started from the
 * previous reply. First all rooms are fetched and the room with the roomId is picked. Then that
 * room's channels are fetched and the channel with the channelId is picked, and finally that
 * channel is joined and registered as the current game. OK then opens the game screen; Cancel
 * leaves the table.
 */
using UnityEngine;
using SimpleJson;

public class MultipleTableDialogue : PopUpBase
{
   #region Public Members
  public GameObject twoBtns;
  public GameObject loadingGo;
  #endregion

  #region Private Members
  TableData tableData;
  RoomData roomData;
  Table table;

  /// <summary>
  /// Channel id from OnShow; it is used both to pick the table and to join it.
  /// </summary>
  string id;
  string id2;
  #endregion

  public override void OnShow(object data = null)
  {
    loadingGo.SetActive(false);
    if (data != null)
    {
      string msg = ((SimpleJson.JsonObject)data)["info"].ToString();
      MessageText.text = msg;
      id = ((SimpleJson.JsonObject)data)["channelId"].ToString();
      id2 = ((SimpleJson.JsonObject)data)["roomId"].ToString();
      JoinTableOnPop();
    } 
  }
  
  public override void OnHide()
  {
    loadingGo.SetActive(false);
  }

  public override void OnButtonClick(GameObject button)
  {
    switch (button.name)
    {
      case "OKBtn":
        PopUpManager.HideAllPopUps();
        ScreenManager.ShowScreen(ScreenEnum.GamePlayScreen);
        break;

      case "CancelBtn":
        PopUpManager.HideAllPopUps();
        TeenPattiFactory.game.LeaveRequest(false,null);
        break;
    }
  }

  void JoinTableOnPop()
  {
    ContinueGame();
  }

  void ContinueGame()
  {
    loadingGo.SetActive(true);
    TeenPattiFactory.api.Request("connector.entryHandler.getAllExistingTables", Callback =>
    {
      roomData = new RoomData(Callback.ToString());
      Room room = roomData.rooms.Find(Tempdata => Tempdata.id == id2);
      GetTables(room);
    }
    , JsonFactory.GetAllRooms(), true);
  }
  
  void GetTables(Room room)
  {

    TeenPattiFactory.api.Request("connector.entryHandler.getChannelsOfRoom", callback3 =>
    {
      tableData = new TableData(callback3.ToString());
      table = tableData.tables.Find(TempTable => TempTable.id == id);
       JoinGame(room);
    }
    , JsonFactory.GetTableDetail(id2), true);
  }

  void JoinGame(Room data)
  {
    TeenPattiFactory.api.Request("connector.entryHandler.joinChannel", callback2 =>
    {
      // The spinner shown in ContinueGame is hidden on any reply; only a true status clears the
      // stored games before the joined one is added.
      loadingGo.SetActive(false);
      if (callback2["status"].ToString().ToLower() == "true")
      {
        TeenPattiFactory.GameDataMap.Clear();
        JoinTable joinTable = new JoinTable(callback2.ToString());

        TeenPattiFactory.AddNewGame(joinTable, data, table);
      }  
    }
    , JsonFactory.GetJoinTableData(id, ProfileData.playerId, PlayerLocalData.AvtarId, ProfileData.playerName,true), true);
  }
}
