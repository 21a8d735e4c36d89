using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WebSocketSharp;

/// <summary>
/// Typed input, one command a line, turned into the player's input: clicks, drags and presses on
/// window elements, taps on world objects, held keys, waiting, and reading a window's texts.
/// </summary>
public static class Shell
{
    public const string Help =
        "commands: windows | texts <Window> | click [Window/]<Element> | drag [Window/]<Element> [Window/]<Target> | " +
        "press [Window/]<Element> <seconds> | type [Window/]<Field> <text> | tap <WorldObject> [<seconds> [<WorldObject>]] | key <KeyCode> <seconds> | wait <seconds> | " +
        "server <json>|stop|start | quit; <Element>#2 is the second element of that name";

    /// <summary>
    /// Messages received by the game's socket (counted after the game's own handler has queued
    /// each), and the socket counted on: the game opens a new one on each login.
    /// </summary>
    static int received;
    static WebSocket counted;

    /// <summary>
    /// Runs one command; false once the game should end.
    /// </summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        string rest = words.Length > 1 ? words[1].Trim() : "";
        string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "windows":
                Console.WriteLine(string.Join(" ", UIManager.s_UIs.Keys));
                break;
            case "texts":
                foreach (string text in Texts(args[0]))
                {
                    Console.WriteLine(text);
                }
                break;
            case "click":
                PointerInput.Click(Element(rest));
                Engine.Frame();
                break;
            case "drag":
                PointerInput.Drag(Element(args[0]), Element(args[1]));
                Engine.Frame();
                break;
            case "press":
                PointerInput.Press(Element(args[0]), Seconds(args[1]));
                Engine.Frame();
                break;
            case "tap":
                // tap <WorldObject> [<seconds> [<WorldObject>]]: held that long, released over the second object.
                string[] tap = rest.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                Tap(WorldObject(tap[0]), tap.Length > 1 ? Seconds(tap[1]) : 0f, tap.Length > 2 ? tap[2] : null);
                break;
            case "key":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), args[0], true);
                Input.SetKey(key, true);
                Wait(Seconds(args[1]));
                Input.SetKey(key, false);
                Engine.Frame();
                break;
            case "type":
                // type [Window/]<Field> <text>: the text typed into an input field, then its editing ends.
                InputField field = Element(args[0], true).GetComponent<InputField>();
                field.text = rest.Substring(args[0].Length).Trim();
                field.onEndEdit.Invoke(field.text);
                Engine.Frame();
                break;
            case "wait":
                Wait(Seconds(args[0]));
                break;
            case "server":
                // server <json> | server stop | server start: the game server sends that message, goes down or comes back.
                if (rest == "stop")
                {
                    Scene.GameServer.Stop();
                }
                else if (rest == "start")
                {
                    Scene.GameServer.Start();
                }
                else
                {
                    // The game's socket queues a message on its own thread, and the next frame
                    // (WebworkManager.Update) hands it to the game: it is waited for before time passes.
                    if (WebworkManager.webSocket != null && WebworkManager.webSocket != counted)
                    {
                        counted = WebworkManager.webSocket;
                        counted.OnMessage += (sender, e) => Interlocked.Increment(ref received);
                    }
                    int before = Volatile.Read(ref received);
                    bool sent = Scene.GameServer.Send(rest);
                    for (int i = 0; sent && i < 5000 && Volatile.Read(ref received) == before; i++)
                    {
                        Thread.Sleep(1);
                    }
                }
                Wait(0.5f);
                break;
            case "quit":
                // As the game's Quit button: the frame ends with OnApplicationQuit and PlayerPrefs written.
                Application.Quit();
                Engine.Frame();
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
        return !Engine.QuitRequested;
    }

    /// <summary>
    /// Game time passes frame by frame; each frame also gives the servers' answers a moment to
    /// arrive, as they would while the player waits.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (float time = 0; time < seconds && !Engine.QuitRequested; time += 1f / 30f)
        {
            Engine.Frame();
            System.Threading.Thread.Sleep(1);
        }
    }

    /// <summary>
    /// "path: text" for every text of an open window, in hierarchy order.
    /// </summary>
    public static List<string> Texts(string window)
    {
        Transform root = Window(window).transform;
        return root.GetComponentsInChildren<Text>(true)
            .Select(text => Path(root, text.transform) + ": " + text.text)
            .ToList();
    }

    /// <summary>
    /// An element of an open window by name, "Window/Element" or "Element" (newest window first);
    /// "Element#2" is the second of that name. inputField: only elements holding an InputField.
    /// </summary>
    public static GameObject Element(string name, bool inputField = false)
    {
        string[] parts = name.Split(new[] { '/' }, 2);
        IEnumerable<UIWindowBase> windows = parts.Length == 2
            ? new[] { Window(parts[0]) }
            : UIManager.s_UIs.Values.Select(list => list[list.Count - 1]).Reverse();
        string element = parts[parts.Length - 1];
        int hash = element.LastIndexOf('#');
        int nth;
        if (hash > 0 && int.TryParse(element.Substring(hash + 1), out nth))
        {
            element = element.Substring(0, hash);
        }
        else
        {
            nth = 1;
        }
        Func<GameObject, bool> fits = go => !inputField || go.GetComponents<InputField>().Length > 0;
        List<GameObject> found = windows.SelectMany(window => window.GetComponentsInChildren<Transform>().Skip(1))
            .Where(t => t.name == element).Select(t => t.gameObject).Where(fits).ToList();
        if (found.Count == 0)
        {
            // Else the texts showing that name (the rows of a list differ only by their labels).
            found = windows.SelectMany(window => window.GetComponentsInChildren<Text>())
                .Where(text => text.text == element).Select(text => text.gameObject).Where(fits).ToList();
        }
        if (found.Count < nth)
        {
            throw new ArgumentException("no element " + name + " in the open windows");
        }
        return found[nth - 1];
    }

    static UIWindowBase Window(string name)
    {
        List<UIWindowBase> windows;
        if (!UIManager.s_UIs.TryGetValue(name, out windows))
        {
            throw new ArgumentException("window " + name + " is not open");
        }
        return windows[windows.Count - 1];
    }

    /// <summary>
    /// A world object by name or path, or "#Tag" for the newest object with that tag.
    /// </summary>
    static GameObject WorldObject(string name)
    {
        GameObject found = name.StartsWith("#") ? GameObject.FindGameObjectsWithTag(name.Substring(1)).LastOrDefault() : GameObject.Find(name);
        if (found == null)
        {
            throw new ArgumentException("no world object " + name);
        }
        return found;
    }

    /// <summary>
    /// A tap on a world object: the mouse goes down and up over it, and the camera's ray hits it.
    /// Held for some seconds it is a long press; with moveTo the finger then slides onto that
    /// object, looked up then (a few frames), before it is lifted.
    /// </summary>
    static void Tap(GameObject target, float seconds = 0f, string moveTo = null)
    {
        Physics.PointedObject = target;
        Input.SetMouse(0, true, Camera.main.WorldToScreenPoint(target.transform.position));
        Engine.Frame();
        Wait(seconds);
        if (moveTo != null)
        {
            Physics.PointedObject = WorldObject(moveTo);
            Input.SetMouse(0, true, Camera.main.WorldToScreenPoint(Physics.PointedObject.transform.position));
            Wait(0.1f);
        }
        Input.SetMouse(0, false, Input.mousePosition);
        Engine.Frame();
        Physics.PointedObject = null;
    }

    static string Path(Transform root, Transform node)
    {
        return node == root || node.parent == null ? node.name : Path(root, node.parent) + "/" + node.name;
    }

    static float Seconds(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
