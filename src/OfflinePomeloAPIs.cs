/*
 * Stands in for the network layer when the game runs offline. Requests and HTTP calls are answered
 * before the call returns, using fixtures from FakeDataFactory, and connecting or disconnecting
 * does nothing. Broadcast handlers are kept per route in a dictionary. Nothing fires them by
 * itself, so FireBroadCasts must be called to push a fake broadcast to every handler registered on
 * a route.
 */
using System;
using System.Collections.Generic;
using HTTP;
using SimpleJson;
using UnityEngine;
public class OfflinePomeloAPIs : IPomeloAPIs
{
    /// <summary>
    /// Maps each route name to its handlers in registration order; a handler listed twice is called
    /// once per entry.
    /// </summary>
    private Dictionary<string, List<Action<JsonObject>>> broadCasts =
    new Dictionary<string, List<Action<JsonObject>>>();

    public OfflinePomeloAPIs()
    {
    }
    /// <summary>
    /// formData, ReqType and Link are ignored: every call gets the registration reply, and
    /// showErrorPopup has no effect.
    /// </summary>
    public void RailsRequest(WWWForm formData, string ReqType, string Link, Action<string> callback = null, bool showErrorPopup = true)
    {
        if (callback != null)
            callback.Invoke(FakeDataFactory.GetRegistation());
    }

    public void InitializePomelo(string host, string port, System.Action call = null)
    {
    }

    /// <summary>
    /// The route must have been registered at least once, or the dictionary indexer throws
    /// KeyNotFoundException. id is passed on to the fixture builders that take one; for example,
    /// FireBroadCasts("playerTurn", 1) gives every handler the PACK move.
    /// </summary>
    public void FireBroadCasts(string route, int id)
    {
        // A copy is walked, because a handler may deregister itself while the loop runs.
        Action<JsonObject>[] actions = broadCasts[route].ToArray();
        for (int i = 0; i < actions.Length; i++)
        {
            Action<JsonObject> action = actions[i];
            switch (route)
            {
                case "gameStarted":
                    action.Invoke(FakeDataFactory.GetGameStartData());
                    break;
                case "gameOver":
                    action.Invoke(FakeDataFactory.GetGameOverData(id));
                    break;
                case "newPlayerInForGame":
                    action.Invoke(FakeDataFactory.GetAllTableData(1));
                    break;
                case "playerSeated":
                    action.Invoke(FakeDataFactory.GetDataOnSit_Brdcst(id, 3));
                    break;
                case "onStandUp":
                    action.Invoke(FakeDataFactory.GetDataPlayerLeaveFromTable());
                    break;
                case "playerTurn":
                    action.Invoke(FakeDataFactory.GetPlayerTurnData(id));
                    break;
                case "playerLeftRoom":
                    action.Invoke(FakeDataFactory.GetDataPlayerLeaveFromTable());
                    break;
                case "playerWatching":
                    action.Invoke(FakeDataFactory.GetPlayerSeated(3));
                    break;
                default:
                    break;
            }
            // This checks the live list, not the copy. If handlers have removed every entry for
            // the route, the loop stops early; if only some were removed, the rest of the copy is
            // still called.
            if (broadCasts[route].Count == 0)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Duplicates are not filtered, so registering one handler twice makes it run twice per
    /// broadcast.
    /// </summary>
    public void BroadcastRegistration(string route, Action<JsonObject> callBack)
    {
        if (!broadCasts.ContainsKey(route))
        {
            List<Action<JsonObject>> action = new List<Action<JsonObject>>();
            action.Add(callBack);
            broadCasts.Add(route, action);
        }
        else
        {
            broadCasts[route].Add(callBack);
        }
    }

    /// <summary>
    /// List.Remove drops only the first matching entry, using delegate equality on target and
    /// method, and unknown routes are ignored. An emptied list stays in the dictionary, so the
    /// route still works with FireBroadCasts.
    /// </summary>
    public void DeRegisterBroadcast(string route, Action<JsonObject> callBack)
    {
        if (broadCasts.ContainsKey(route))
        {
            if (broadCasts[route].Count > 0)
            {
                broadCasts[route].Remove(callBack);
            }
        }
    }

    public void Disconnect()
    {
    }

    /// <summary>
    /// The callback runs before Request returns, and routes not listed here never call it. jObj is
    /// read only for joinChannel, which needs a "channelId" entry.
    /// </summary>
    public void Request(string route, Action<JsonObject> callBack, JsonObject jObj, bool showErrorPopup = true)
    {
        switch (route)
        {
            case "database.dbHandler.verifyLoginDetail":
                callBack.Invoke(FakeDataFactory.GetFailedLoginData(0));
                break;
            case "connector.entryHandler.getAllExistingTables":
                callBack.Invoke(FakeDataFactory.GetAllRoomData(1));
                break;
            case "connector.entryHandler.getChannelsOfRoom":
                callBack.Invoke(FakeDataFactory.GetAllTableData(1));
                break;
            case "connector.entryHandler.joinChannel":
                callBack.Invoke(FakeDataFactory.GetJoinTable((jObj["channelId"]).ToString()));
                break;
            case "connector.entryHandler.sitHere":
                callBack.Invoke(FakeDataFactory.GetPlayerSeated(3));
                break;
            case "connector.entryHandler.seeCards":
                callBack.Invoke(FakeDataFactory.GetCardData());
                break;
            case "connector.entryHandler.leaveChannel":
                callBack.Invoke(FakeDataFactory.GetDataPlayerLeaveFromTable());
                break;
            case "database.dbHandler.standup":
                callBack.Invoke(FakeDataFactory.GetDataPlayerLeaveFromTable());
                break;
            case "connector.entryHandler.makeMove":
                callBack.Invoke(FakeDataFactory.GetPlayerTurnData(0));
                break;
            case "connector.entryHandler.startGameOnChannel":
                callBack.Invoke(FakeDataFactory.GetGameStartData());
                break;
            default:
                break;
        }
    }
}
