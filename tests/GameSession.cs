using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using GameServerStandIn;
using UnityEngine;

/// <summary>
/// One run of the game as the host starts it: the host's scene set-up against the server stand-in,
/// with a fresh data folder. Each new player gets a server of its own, on a loopback address of its
/// own, so tests don't meet each other's players at the tables; a run that reuses a data folder
/// (the same player starting again) keeps the server.
/// </summary>
public sealed class GameSession : IDisposable
{
    /// <summary>The first two parts of the servers' loopback addresses: TEENPATTI_TEST_NET, else 127.42.</summary>
    static readonly string Net = Environment.GetEnvironmentVariable("TEENPATTI_TEST_NET") ?? "127.42";

    static int servers;

    public static string Address { get; private set; }

    public static Server Server { get; private set; }

    public readonly string DataFolder;

    public GameSession(bool start = true, string dataFolder = null)
    {
        if (Server == null || dataFolder == null)
        {
            if (Server != null)
            {
                Server.Stop();
            }
            servers++;
            Address = Net + "." + (servers / 250) + "." + (servers % 250 + 1);
            Server = new Server(3001, 3014, 3010) { Address = Address, StartSeconds = 1, DealSeconds = 1, MoveSeconds = 0.3, NextHandSeconds = 2, SeatGraceSeconds = 3 };
            Server.Start();
        }
        PlayerLoop.Reset();
        Debug.Writer = TextWriter.Null;
        DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("teenpatti").FullName;
        PlayerPrefs.Folder = DataFolder;
        ResetStatics();
        if (start)
        {
            Scene.Build(Address);
        }
    }

    /// <summary>Starts the game and waits for the lobby.</summary>
    public static GameSession InLobby()
    {
        GameSession game = new GameSession();
        game.Until(() => ScreenManager.currentScreen == ScreenEnum.LoginScreen && ScreenManager.screenState == ScreenState.SHOWN);
        return game;
    }

    /// <summary>Runs frames (1/30 s of game time each) for about the given real time.</summary>
    public void Wait(double seconds)
    {
        Until(() => false, seconds, false);
    }

    /// <summary>Runs frames until the condition holds; false when the time ran out.</summary>
    public bool Until(Func<bool> condition, double seconds = 10, bool mustHold = true)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        while (DateTime.UtcNow < end)
        {
            PlayerLoop.RunFrame(1f / 30f);
            if (condition())
            {
                return true;
            }
            Thread.Sleep(5);
        }
        if (mustHold)
        {
            throw new TimeoutException("condition not met in " + seconds + " s; screen " + ScreenManager.currentScreen
                + ", popups " + string.Join(",", PopUpManager.CurrentOverlayedPopUps));
        }
        return false;
    }

    public void Click(string name)
    {
        Program.Click(name);
        PlayerLoop.RunFrame(1f / 30f);
    }

    public void Type(string name, string text)
    {
        Program.Type(name, text);
        PlayerLoop.RunFrame(1f / 30f);
    }

    public static GameObject Find(string name)
    {
        return Program.Find(name);
    }

    /// <summary>The text of the active label at that path, or null.</summary>
    public static string Text(string name)
    {
        GameObject go = Program.Find(name);
        UILabel label;
        return go != null && go.TryGetComponent<UILabel>(out label) ? label.text : null;
    }

    public static bool IsOpen(PopUpType popUp)
    {
        return PopUpManager.CurrentOverlayedPopUps.Contains(popUp);
    }

    public void Dispose()
    {
        API.Disconnect();
        PlayerLoop.Reset();
    }

    /// <summary>
    /// A new process starts with the game's statics at their defaults: every static field is
    /// cleared and the static constructors run again (so PlayerLocalData reads the new data folder).
    /// </summary>
    static void ResetStatics()
    {
        foreach (System.Type type in typeof(ScreenManager).Assembly.GetTypes())
        {
            if (type.Namespace == "UnityEngine" || type.ContainsGenericParameters || type.Name.StartsWith("<"))
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsLiteral || field.IsInitOnly)
                {
                    continue;
                }
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            if (type.TypeInitializer != null)
            {
                DynamicMethod rerun = new DynamicMethod("rerun", null, System.Type.EmptyTypes, type.Module, true);
                ILGenerator il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, type.TypeInitializer);
                il.Emit(OpCodes.Ret);
                ((Action)rerun.CreateDelegate(typeof(Action)))();
            }
        }
    }
}
