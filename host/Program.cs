// The host: does the engine's part and no more. It builds the scene (Scene.cs), runs frames at about
// 30 a second and takes typed commands from standard input; after each command, and whenever the
// screen or the open popups change, it prints the screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Length of one frame in seconds, about 0.0333. Every RunFrame call gets it, and it is also
    /// the pacing target each loop turn sleeps toward.
    /// </summary>
    const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        string server = "127.0.0.1";
        string data = System.IO.Path.Combine(Environment.CurrentDirectory, "playerdata");
        // The bound i + 1 < args.Length reads a flag only when a value follows it, so a trailing
        // "--server" with nothing after it is ignored; unknown words are skipped one at a time.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--server")
            {
                server = args[++i];
            }
            else if (args[i] == "--data")
            {
                data = args[++i];
            }
        }
        // The folder is created before PlayerPrefs is pointed at it; CreateDirectory does nothing
        // when the folder already exists.
        Directory.CreateDirectory(data);
        // Marks this thread as the main one before any scene object exists; all frames and
        // commands run here, while the reader thread below only queues lines.
        PlayerLoop.SetMainThread();
        PlayerPrefs.Folder = data;
        Scene.Build(server);

        // Lines cross from the reader thread to the frame loop through this queue; the loop takes
        // only with TryTake, so a frame never blocks waiting for input.
        BlockingCollection<string> input = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            // ReadLine returns null at end of input; CompleteAdding then lets the loop see
            // IsCompleted once the queue is drained.
            while ((line = Console.ReadLine()) != null)
            {
                input.Add(line);
            }
            input.CompleteAdding();
        });
        // A background thread does not keep the process alive, so returning from Main ends the
        // program even while ReadLine is still blocked.
        reader.IsBackground = true;
        reader.Start();

        // shown holds the last printed signature from Screen(); after each frame the screen is
        // printed again only when that signature has changed.
        string shown = Screen();
        Print();
        // waitUntil is a stopwatch time in seconds before which no command is taken; 0 means no
        // wait is pending.
        double waitUntil = 0;
        Stopwatch clock = Stopwatch.StartNew();
        while (!PlayerLoop.QuitRequested)
        {
            double frameStart = clock.Elapsed.TotalSeconds;
            PlayerLoop.RunFrame(FrameTime);
            // The signatures are compared as strings, so opening or closing a popup on an
            // unchanged screen still triggers a print.
            if (Screen() != shown)
            {
                shown = Screen();
                Print();
            }
            string command;
            // A command is taken only after any wait has run out. A "wait 2" run at 10.0 s sets
            // waitUntil to 12.0, and the queue is left alone until then while frames keep running.
            if (clock.Elapsed.TotalSeconds >= waitUntil && input.TryTake(out command))
            {
                waitUntil = Run(command, clock.Elapsed.TotalSeconds);
                // Every command except wait returns 0, which is already past, so one extra frame
                // runs to let the command take effect and the screen is then printed whether or
                // not it changed.
                if (waitUntil <= clock.Elapsed.TotalSeconds)
                {
                    PlayerLoop.RunFrame(FrameTime);
                    shown = Screen();
                    Print();
                }
            }
            else if (waitUntil > 0 && clock.Elapsed.TotalSeconds >= waitUntil)
            {
                // When a wait ends and no command is ready, the screen is printed once and
                // waitUntil goes back to 0, so this branch does not fire again.
                waitUntil = 0;
                shown = Screen();
                Print();
            }
            else if (input.IsCompleted && waitUntil <= clock.Elapsed.TotalSeconds)
            {
                // The loop leaves only when input is closed and drained and no wait is pending, so
                // a final "wait" in piped input still gets its frames before exit.
                break;
            }
            // Sleeps off what is left of the frame budget; when the frame and command took longer
            // than FrameTime, rest is negative and the next frame starts at once, with no
            // catch-up.
            double rest = FrameTime - (clock.Elapsed.TotalSeconds - frameStart);
            if (rest > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(rest));
            }
        }
        return 0;
    }

    /// <summary>Runs one typed command; returns the time until which the loop waits before the next one.</summary>
    public static double Run(string line, double now)
    {
        // Splits into at most two parts, the command word and all the rest: "type Name hello
        // world" gives "type" and "Name hello world". A blank line gives no parts and falls to the
        // help text.
        string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        // Echoes the trimmed command so each later screen print can be matched to the command
        // before it.
        Console.WriteLine("> " + line.Trim());
        switch (parts.Length > 0 ? parts[0] : string.Empty)
        {
            case "click":
                // As in Unity, a script's exception in a click or typed input is logged and the frames go on.
                PlayerLoop.Guard(() => Click(argument));
                break;
            case "type":
                // The rest is split once more into the object name and its text; with no text the
                // typed value is empty.
                string[] typed = argument.Split(' ', 2);
                PlayerLoop.Guard(() => Type(typed[0], typed.Length > 1 ? typed[1] : string.Empty));
                break;
            case "key":
                // Escape is sent both as a key code and by its name, whatever argument follows
                // "key".
                PlayerLoop.PressKey(KeyCode.Escape);
                PlayerLoop.PressKey("escape");
                break;
            case "pause":
                // Pause and loss of focus are sent together; "resume" sends the reverse of both.
                PlayerLoop.SendApplicationPause(true);
                PlayerLoop.SendApplicationFocus(false);
                break;
            case "resume":
                PlayerLoop.SendApplicationPause(false);
                PlayerLoop.SendApplicationFocus(true);
                break;
            case "offline":
                // Only the reported reachability changes, which scripts reading
                // Application.internetReachability see.
                Application.internetReachability = NetworkReachability.NotReachable;
                break;
            case "online":
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "push":
                // The parsed JSON object is copied into a Dictionary<string, object> and handed to
                // the push manager as a received notification.
                Dictionary<string, object> notification = new Dictionary<string, object>(SimpleJson.SimpleJson.Parse(argument));
                Prime31.GoogleCloudMessagingManager.ReceiveNotification(notification);
                break;
            case "wait":
                // Returns a future stopwatch time: "wait 1.5" at 3.0 s returns 4.5. The invariant
                // culture makes "1.5" parse the same under any locale.
                return now + double.Parse(argument, System.Globalization.CultureInfo.InvariantCulture);
            case "show":
                // "show" does nothing itself; like other commands it returns 0, so the loop runs a
                // frame and prints the screen.
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("commands: click NAME[#N], type NAME TEXT, key escape, pause, resume, offline, online, push JSON, wait SECONDS, show, quit");
                break;
        }
        return 0;
    }

    /// <summary>NGUI's click: the object's UIEventListener, else the dialog or screen that holds it.</summary>
    public static void Click(string name)
    {
        // Find sees only active objects. When it finds nothing, the name without any #N part is
        // looked up under the top popup, or under the current screen when no popup is open, so an
        // inactive object can still be reached there.
        GameObject go = Find(name);
        if (go == null)
        {
            Transform owner = TopPopUp() != null ? TopPopUp().transform : CurrentScreen().transform;
            go = owner.FindChild(name.Split('#')[0]).gameObject;
        }
        Collider collider;
        // An object with a disabled collider is refused; an object with no collider at all can
        // still be clicked.
        if (go.TryGetComponent<Collider>(out collider) && !collider.enabled)
        {
            Console.WriteLine("(" + name + " is not clickable)");
            return;
        }
        UIEventListener listener;
        // A set UIEventListener.onClick takes precedence over the dialog and screen handlers.
        if (go.TryGetComponent<UIEventListener>(out listener) && listener.onClick != null)
        {
            listener.onClick(go);
            return;
        }
        // Walks up from the object itself toward the root, so the nearest PopUpBase or
        // AbstractScreen gets the click; on one object a popup is checked before a screen.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            PopUpBase popUp;
            AbstractScreen screen;
            if (t.gameObject.TryGetComponent<PopUpBase>(out popUp))
            {
                popUp.OnButtonClick(go);
                return;
            }
            if (t.gameObject.TryGetComponent<AbstractScreen>(out screen))
            {
                screen.OnButtonClickEvent(go);
                return;
            }
        }
        // An object under no popup or screen goes to the top popup, or to the current screen when
        // no popup is open.
        if (TopPopUp() != null)
        {
            TopPopUp().OnButtonClick(go);
        }
        else
        {
            CurrentScreen().OnButtonClickEvent(go);
        }
    }

    /// <summary>Typing into an input, dragging a slider (0..1) or setting a label's text.</summary>
    public static void Type(string name, string text)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            Console.WriteLine("(no active " + name + ")");
            return;
        }
        UIInput inputField;
        UIProgressBar slider;
        // Input fields are checked first, then progress bars, then labels, so an object carrying
        // both UIInput and UILabel only has its input value set.
        if (go.TryGetComponent<UIInput>(out inputField))
        {
            inputField.value = text;
        }
        else if (go.TryGetComponent<UIProgressBar>(out slider))
        {
            // The text must be a number in the invariant culture, such as "0.5" for halfway.
            slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }
        else
        {
            go.GetComponent<UILabel>().text = text;
        }
    }

    /// <summary>The Nth (1-based, after #) active object whose path ends with the given path.</summary>
    public static GameObject Find(string name)
    {
        // "Panel/Button#2" gives index 2 and the name "Panel/Button"; without # the first match is
        // returned, counting in the depth-first order of Active().
        int index = 1;
        int hash = name.LastIndexOf('#');
        if (hash >= 0)
        {
            index = int.Parse(name.Substring(hash + 1));
            name = name.Substring(0, hash);
        }
        foreach (GameObject go in Active())
        {
            string path = Path(go);
            // A match is the whole path or a suffix starting after a slash, so "Button" matches
            // "UI Root/Panel/Button" but not "UI Root/Panel/OkButton". With "#0" the index goes to
            // -1 and never reaches 0, so nothing is returned.
            if ((path == name || path.EndsWith("/" + name)) && --index == 0)
            {
                return go;
            }
        }
        return null;
    }

    /// <summary>
    /// Yields the active objects under each root in PlayerLoop.Roots, depth first; Find counts
    /// matches in this order.
    /// </summary>
    static IEnumerable<GameObject> Active()
    {
        foreach (GameObject root in PlayerLoop.Roots)
        {
            foreach (GameObject go in Walk(root))
            {
                yield return go;
            }
        }
    }

    static IEnumerable<GameObject> Walk(GameObject go)
    {
        // An object with activeSelf false is skipped along with its whole subtree.
        if (go == null || !go.activeSelf)
        {
            yield break;
        }
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            foreach (GameObject child in Walk(go.transform.GetChild(i).gameObject))
            {
                yield return child;
            }
        }
    }

    /// <summary>
    /// Builds the slash-joined path from the root down, e.g. "UI Root/Screens/LoginScreen".
    /// </summary>
    static string Path(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.gameObject.name + "/" + path;
        }
        return path;
    }

    static PopUpBase TopPopUp()
    {
        List<PopUpType> open = PopUpManager.CurrentOverlayedPopUps;
        // The last overlayed popup is the top one; with none open the result is null.
        return open.Count > 0 ? PopUpManager.dPopup[open[open.Count - 1]].popUpBase : null;
    }

    static AbstractScreen CurrentScreen()
    {
        return ScreenManager.screens[ScreenManager.currentScreen].ascreen;
    }

    static string Screen()
    {
        // A compact signature of the screen and its comma-joined popups, used only to detect
        // changes.
        return ScreenManager.currentScreen + " " + string.Join(",", PopUpManager.CurrentOverlayedPopUps);
    }

    /// <summary>The current screen, the open popups and what their active widgets show.</summary>
    public static void Print()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("== screen: " + ScreenManager.currentScreen + "  popups: "
            + (PopUpManager.CurrentOverlayedPopUps.Count > 0 ? string.Join(", ", PopUpManager.CurrentOverlayedPopUps) : "none"));
        // The current screen comes first, then each open popup in overlay order; widgets on
        // inactive objects are left out by Walk.
        List<GameObject> shown = new List<GameObject> { CurrentScreen().gameObject };
        shown.AddRange(PopUpManager.CurrentOverlayedPopUps.Select(p => PopUpManager.dPopup[p].popUpBase.gameObject));
        foreach (GameObject top in shown)
        {
            foreach (GameObject go in Walk(top))
            {
                UILabel label;
                UIInput inputField;
                UISprite sprite;
                UIProgressBar bar;
                // One object can give several lines, one per widget kind it carries; labels with
                // empty text and sprites with no sprite name are skipped.
                if (go.TryGetComponent<UILabel>(out label) && label.text.Length > 0)
                {
                    text.AppendLine("  " + Path(go) + " = \"" + label.text + "\"");
                }
                if (go.TryGetComponent<UIInput>(out inputField))
                {
                    text.AppendLine("  " + Path(go) + " [input] \"" + inputField.value + "\"");
                }
                if (go.TryGetComponent<UISprite>(out sprite) && sprite.spriteName.Length > 0)
                {
                    text.AppendLine("  " + Path(go) + " [sprite] " + sprite.spriteName);
                }
                if (go.TryGetComponent<UIProgressBar>(out bar))
                {
                    // "0.##" shows at most two decimals: 0.5 prints as "0.5" and 1 prints as "1".
                    text.AppendLine("  " + Path(go) + " [bar] " + bar.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                }
            }
        }
        Console.Write(text.ToString());
    }
}
