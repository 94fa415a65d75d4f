using System;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

/// <summary>The scene pieces that the engine and tween tests share, built in code as the game's scene held them.</summary>
static class TestScene
{
    public const float Frame = 1f / 30f;

    const string Join = "{\"channelId\":\"c1\",\"gameData\":{\"playerId\":\"me\",\"playerMoveId\":\"MOVER\",\"dealerID\":\"bot\","
        + "\"buyInLimit\":500,\"potAmount\":[100],\"channelStatus\":\"gameIsOn\"},\"timeToStart\":5,\"timeForEachPlayer\":20,"
        + "\"bootAmount\":10,\"lastChaalAmt\":20,\"lastBlindAmt\":10,\"tableBlindLimit\":4,\"remainingMoveTime\":0,"
        + "\"sideshowEnable\":true,\"minBuyInAmount\":100,\"tablePositions\":[]}";

    // Runs frames until done() holds, for at most the given seconds; returns done().
    public static bool RunUntil(Func<bool> done, float seconds = 3f)
    {
        for (int i = 0; i < seconds / Frame && !done(); i++)
        {
            PlayerLoop.RunFrame(Frame);
        }
        return done();
    }

    public static void Run(float seconds)
    {
        RunUntil(() => false, seconds);
    }

    // An inactive root: components added under it get their Awake once it is activated, after the test set their fields.
    public static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    public static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    // The sound manager with a clip for every SFX, as its inspector lists them.
    public static void Audio()
    {
        GameObject root = Root("Audiomanager");
        Audiomanager audio = root.AddComponent<Audiomanager>();
        var items = new List<SFXItem>();
        foreach (SFX sfx in Enum.GetValues(typeof(SFX)))
        {
            items.Add(new SFXItem { _sfx = sfx, _audioClip = new AudioClip() });
        }
        audio._sfxitems = items.ToArray();
        audio._musicItems = new MusicItem[0];
        root.SetActive(true);
    }

    // A server API that records requests and answers none, and, with a mover, a joined game on channel "c1" whose turn is the mover's.
    public static RecordingApi Server(string mover = null)
    {
        var api = new RecordingApi();
        TeenPattiFactory.api = api;
        TeenPattiFactory.GameDataMap.Clear();
        TeenPattiFactory.currentChannelID = null;
        if (mover != null)
        {
            TeenPattiFactory.AddNewGame(new JoinTable(Join.Replace("MOVER", mover)),
                new Room { roomName = "Gold", minBuyIn = 100, maxBuyIn = 500 }, new Table { id = "t1", tableName = "Table 1" });
        }
        return api;
    }
}

class RecordingApi : IPomeloAPIs
{
    public readonly List<string> Routes = new List<string>();

    public void Request(string route, Action<JsonObject> callBack, JsonObject jObj, bool showErrorPopup = true)
    {
        Routes.Add(route);
    }

    public void BroadcastRegistration(string route, Action<JsonObject> callBack)
    {
    }

    public void DeRegisterBroadcast(string route, Action<JsonObject> callBack)
    {
    }

    public void Disconnect()
    {
    }

    public void InitializePomelo(string host, string port, Action call = null)
    {
    }

    public void RailsRequest(WWWForm formData, string ReqType, string Link, Action<string> callback = null, bool showErrorPopup = true)
    {
    }
}
