using System;
using System.Collections;
using System.Collections.Generic;
using pomeloUnityClient;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Static wrapper around one PomeloClient. Request callbacks are keyed by route, with one callback
/// each. Broadcast callbacks are kept in a list per route. Both kinds are queued to EventProcessor,
/// so they run in its Update.
/// </summary>
public class API : MonoBehaviour
{
    public static PomeloClient POMELO_CLIENT;

    public static API Instance;

    private static Dictionary<string, CallBackData> routesCallBacks = new Dictionary<string, global::CallBackData>();

    private static Dictionary<string, List<CallBackData>> routesBroadcasts = new Dictionary<string, List<global::CallBackData>>();

    private void Awake()
    {
        API.Instance = this;
        // -1 is SleepTimeout.NeverSleep, which keeps the device screen on.
        Screen.sleepTimeout = -1;
    }

    public void InitializePomelo(string host, string port, Action call = null)
    {
        try
        {
            if (API.IsInternetAvailable())
            {
                if (API.POMELO_CLIENT != null)
                {
                    // Disconnect also clears every registered callback, so listeners added before
                    // reconnecting are dropped.
                    API.Disconnect();
                }
                // The client is built on a pool thread, so POMELO_CLIENT stays null until that
                // finishes. A request made before then sends nothing.
                ThreadingManager.RunAsync(delegate
                {
                    API.POMELO_CLIENT = new PomeloClient(host + ":" + port, call);
                });
            }
            else
            {
                PopUpManager.ShowOverlayedPopUp(PopUpType.SomethingWentWrongDialog, true, param: "NoInternet").SetLabel("Check Your Internet Connection");
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    /// <summary>
    /// The coroutine yields a frame before sending, so Create_Request has stored the callback
    /// before the request leaves.
    /// </summary>
    public static void Request(string route, Action<JsonObject> callBack, JsonObject jObj)
    {
        API.Instance.StartCoroutine(API.Instance.RequestCoroutine(route, jObj));
        API.Create_Request(route, callBack);
    }

    public IEnumerator RequestCoroutine(string route, JsonObject jObj)
    {
        yield return null;
        if (API.IsInternetAvailable(true))
        {
            try
            {
                if (API.POMELO_CLIENT != null)
                {
                    ThreadingManager.RunAsync(delegate
                    {
                        API.POMELO_CLIENT.request(route, jObj, new Action<JsonObject>(API.ResponseHandler));
                    });
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
                yield break;
            }
        }
        yield break;
    }

    public static void BroadcastRegistration(string route, Action<JsonObject> callBack)
    {
        // The client handler is hooked once per route, and later callers are only added to the
        // list. After Disconnect clears the map, the next registration hooks the route again.
        if (!API.routesBroadcasts.ContainsKey(route))
        {
            API.POMELO_CLIENT.On(route, new Action<JsonObject>(API.BroadCastHandler));
        }
        API.Create_BroadCast(route, callBack);
    }

    private static void Create_BroadCast(string route, Action<JsonObject> actionCallBack)
    {
        CallBackData callBackData;
        callBackData = new CallBackData();
        callBackData.action = actionCallBack;
        if (!API.routesBroadcasts.ContainsKey(route))
        {
            List<CallBackData> list = new List<CallBackData>();
            list.Add(callBackData);
            API.routesBroadcasts.Add(route, list);
        }
        else
        {
            API.routesBroadcasts[route].Add(callBackData);
        }
    }

    private static void Create_Request(string route, Action<JsonObject> actionCallBack)
    {
        CallBackData callBackData;
        callBackData = new CallBackData();
        callBackData.action = actionCallBack;
        // Only one callback is kept per route. A second request on a route that is still pending
        // keeps the first callback, and the second caller's callback is never called.
        if (!API.routesCallBacks.ContainsKey(route))
        {
            API.routesCallBacks.Add(route, callBackData);
        }
    }

    public static void DeRegisterBroadCast(string route, Action<JsonObject> callBack)
    {
        if (API.routesBroadcasts.ContainsKey(route) && API.routesBroadcasts[route].Count > 0)
        {
            // Removal uses delegate equality, so pass a delegate equal to the one registered, with
            // the same method and target.
            API.routesBroadcasts[route].RemoveAll((CallBackData data) => data.action == callBack);
        }
    }

    public static void Disconnect()
    {
        API.routesCallBacks.Clear();
        API.routesBroadcasts.Clear();
        if (API.POMELO_CLIENT != null)
        {
            API.POMELO_CLIENT.disconnect();
            API.POMELO_CLIENT = null;
        }
    }

    private static void ResponseHandler(JsonObject dataReceived)
    {
        string text = string.Empty;
        try
        {
            text = dataReceived["route"].ToString();
            if (API.routesCallBacks.ContainsKey(text))
            {
                CallBackData callBackData = API.routesCallBacks[text];
                callBackData.data = dataReceived;
                EventProcessor.Instance.QueueEvent(callBackData);
                // Removed after the first reply, so a request callback fires at most once.
                API.routesCallBacks.Remove(text);
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex + "-----" + dataReceived.ToString());
        }
    }

    private static void BroadCastHandler(JsonObject dataReceived)
    {
        string text = string.Empty;
        try
        {
            text = dataReceived["route"].ToString();
            // Broadcast listeners receive the parsed "body", not the whole message.
            dataReceived = (SimpleJson.SimpleJson.DeserializeObject(dataReceived["body"].ToString()) as JsonObject);
            if (API.routesBroadcasts.ContainsKey(text))
            {
                for (int i = 0; i < API.routesBroadcasts[text].Count; i++)
                {
                    // The same CallBackData objects are reused, so a queued broadcast that has not
                    // run yet carries the latest body.
                    CallBackData callBackData = API.routesBroadcasts[text][i];
                    callBackData.data = dataReceived;
                    EventProcessor.Instance.QueueEvent(callBackData);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public static bool IsInternetAvailable(bool showWarningPopUp = true)
    {
        // Any state other than NotReachable returns true.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability != NetworkReachability.NotReachable)
        {
            return true;
        }
        return false;
    }

    private void OnDestroy()
    {
        API.Disconnect();
    }

}
