using System;
using System.Collections;
using System.Collections.Generic;
using pomeloUnityClient;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Static wrapper around one PomeloClient. Request callbacks are keyed by route, and a reply goes to
/// every callback waiting on its route. Broadcast callbacks are kept in a list per route. Both kinds
/// are queued to EventProcessor, so they run in its Update.
/// </summary>
public class API : MonoBehaviour
{
    public static PomeloClient POMELO_CLIENT;

    public static API Instance;

    private static Dictionary<string, List<CallBackData>> routesCallBacks = new Dictionary<string, List<global::CallBackData>>();

    private static Dictionary<string, List<CallBackData>> routesBroadcasts = new Dictionary<string, List<global::CallBackData>>();

    // Replies and broadcasts arrive on the network thread, so both maps are used under this lock.
    private static readonly object callBacksLock = new object();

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
                // finishes. A request made before then sends nothing; broadcasts registered before
                // then are hooked here.
                ThreadingManager.RunAsync(delegate
                {
                    PomeloClient client = new PomeloClient(host + ":" + port, call);
                    lock (API.callBacksLock)
                    {
                        API.POMELO_CLIENT = client;
                        foreach (string route in API.routesBroadcasts.Keys)
                        {
                            client.On(route, new Action<JsonObject>(API.BroadCastHandler));
                        }
                    }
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
        // Without a client the route is only stored, and InitializePomelo hooks it.
        lock (API.callBacksLock)
        {
            if (!API.routesBroadcasts.ContainsKey(route) && API.POMELO_CLIENT != null)
            {
                API.POMELO_CLIENT.On(route, new Action<JsonObject>(API.BroadCastHandler));
            }
            API.Create_BroadCast(route, callBack);
        }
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
        // A second request on a route that is still pending waits with the first, and the first
        // reply on the route is given to both callbacks.
        lock (API.callBacksLock)
        {
            if (!API.routesCallBacks.ContainsKey(route))
            {
                API.routesCallBacks.Add(route, new List<CallBackData>());
            }
            API.routesCallBacks[route].Add(callBackData);
        }
    }

    public static void DeRegisterBroadCast(string route, Action<JsonObject> callBack)
    {
        lock (API.callBacksLock)
        {
            if (API.routesBroadcasts.ContainsKey(route) && API.routesBroadcasts[route].Count > 0)
            {
                // Removal uses delegate equality, so pass a delegate equal to the one registered,
                // with the same method and target.
                API.routesBroadcasts[route].RemoveAll((CallBackData data) => data.action == callBack);
            }
        }
    }

    public static void Disconnect()
    {
        lock (API.callBacksLock)
        {
            API.routesCallBacks.Clear();
            API.routesBroadcasts.Clear();
        }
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
            List<CallBackData> callBacks;
            bool found;
            lock (API.callBacksLock)
            {
                // Removed after the first reply, so a request callback fires at most once.
                found = API.routesCallBacks.TryGetValue(text, out callBacks);
                API.routesCallBacks.Remove(text);
            }
            // Queued outside the lock: EventProcessor runs callbacks, which send requests, under
            // its own lock.
            if (found)
            {
                for (int i = 0; i < callBacks.Count; i++)
                {
                    CallBackData callBackData = callBacks[i];
                    callBackData.data = dataReceived;
                    EventProcessor.Instance.QueueEvent(callBackData);
                }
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
            CallBackData[] listeners = null;
            lock (API.callBacksLock)
            {
                if (API.routesBroadcasts.ContainsKey(text))
                {
                    listeners = API.routesBroadcasts[text].ToArray();
                }
            }
            if (listeners != null)
            {
                for (int i = 0; i < listeners.Length; i++)
                {
                    // CallBackData is a struct, so each queued copy keeps its own body, also when
                    // the next broadcast arrives before this one has run.
                    CallBackData callBackData = listeners[i];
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
