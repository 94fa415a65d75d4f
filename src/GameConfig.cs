/*
 * A scene object kept across scene loads that sets the connection endpoints and the API mode at
 * start. Start passes the inspector flags through IsLocal and IsOffline. Their setters fill the
 * static Host, Port and web links and choose offline or online APIs from TeenPattiFactory. Other
 * code then reads these statics.
 */
using UnityEngine;

public class GameConfig : MonoBehaviour
{
    public static GameConfig Instance;
    /// <summary>
    /// Host and Port stay empty until the IsLocal setter runs in Start.
    /// </summary>
    public static string Host = "";
    public static string Port = "";
    public bool isOffline;
    public bool isLocal;
    public string localServer = "127.0.0.1";
    public static string Link;
    public static string MaintenanceLink;
    public static RoomData roomData;
    public static TableData tableData;
    public static string tableName;
    public static string versionNo = "versionNo";
    public static string platform = "platform";
    public static string currentVersion = "2";
    public static string currentPlateform = "Android";
    public static string flurryId = "YOUR_FLURRY_API_KEY";
    public static bool currentStatus; 
    public static string UpdateLink;

    public bool IsLocal
    {
        get
        {
            return isLocal;
        }

        // Setting either value rewrites every endpoint, so changing IsLocal at runtime redirects
        // later connections.
        set
        {
            isLocal = value;
            if (value)
            {
                setLocalUrls();
            }
            else
            {
                setProductionUrl();
            }
        }
    }

    void setProductionUrl()
    {
        Host = "203.0.113.10";
        // In production the web links point at a separate server from the socket host; all three
        // links use port 3001.
        string hint_server_ip = "203.0.113.11";
        Port = "3014";
        Link = "http://" + hint_server_ip + ":3001/registerplayer";
        MaintenanceLink = "http://" + hint_server_ip + ":3001/getGameState";
        UpdateLink = "http://" + hint_server_ip + ":3001/isUpdateRequired";
    }

    void setLocalUrls()
    {
        // In local mode the socket host and all web links point at the one server set in the
        // inspector.
        Host = localServer;
        Port = "3014";
        Link = "http://" + Host + ":3001/registerplayer";
        MaintenanceLink = "http://" + Host + ":3001/getGameState";
        UpdateLink = "http://" + Host + ":3001/isUpdateRequired";
    }

    public bool IsOffline
    {
        get
        {
            return isOffline;
        }

        set
        {
            isOffline = value;
            if (value)
            {
                TeenPattiFactory.GetOfflineAPIs();
            }
            else
            {
                TeenPattiFactory.GetOnlineAPIs();
            }
        }
    }

    void Awake()
    {
        Instance = this;
        // Kept across scene loads, so Instance and the statics stay tied to this one object.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        // Assigning the fields to their own properties runs the setters; the values set in the
        // inspector alone would not.
        IsLocal = isLocal;
        IsOffline = isOffline;
        // currentStatus records whether offline mode was chosen at startup.
        currentStatus = IsOffline;
    }
}
