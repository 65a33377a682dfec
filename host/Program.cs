// The start: does the host's part of loading the scenes and feeding input, driven by typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Wraps one run of the game: the constructor resets the engine loop and services, hooks the log
/// and loads the scenes, and Run then turns each typed command into UI calls, mouse or key input,
/// or a number of frame steps.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Fixed step given to every frame, so 60 frames make one simulated second; wait converts
    /// seconds to frames with it, e.g. 0.5 s becomes RoundToInt(30) = 30 frames.
    /// </summary>
    public const float FrameSeconds = 1f / 60f;

    /// <summary>Every log line since this start, in order.</summary>
    public readonly List<string> Log = new List<string>();

    /// <summary>
    /// The host the log handler writes to; each new GameHost replaces it, so the Log of an earlier
    /// host stops growing once a later one is made.
    /// </summary>
    static GameHost current;
    /// <summary>
    /// Makes sure the log handler is attached once per process however many hosts are made; without
    /// it each new host would add another handler and every message would be recorded several
    /// times.
    /// </summary>
    static bool listening;

    public GameHost(string dataDir, int seed)
    {
        // Both resets run before the log hook and the scene load, so the scenes built below start
        // from the reset state.
        EngineLoop.Reset();
        Yodo1Services.Reset();
        current = this;
        if (!listening)
        {
            listening = true;
            // Keeps only the message text, dropping stack trace and log type; the lambda reads
            // current on each call, so it always writes to the host made last.
            Application.logMessageReceived += (condition, stackTrace, type) => current.Log.Add(condition);
        }
        // The directory exists before it becomes the persistent data path, so scripts writing
        // there on their first frame find it.
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;
        // Seeding Unity's generator makes runs with the same seed and the same commands draw the
        // same random numbers.
        UnityEngine.Random.InitState(seed);
        Scenes.Register();
        // Splash applies at the end of the first frame; its Start loads Main, which applies one
        // frame later.
        SceneManager.LoadScene("Splash");
        Frames(3);
    }

    public void Frames(int count)
    {
        // Each call advances the loop by FrameSeconds; a count of zero or less runs no frame.
        for (int i = 0; i < count; i++) EngineLoop.Frame(FrameSeconds);
    }

    /// <summary>
    /// Runs one command line and returns what it prints besides the log. As Unity's event system,
    /// an exception thrown by what the command calls is logged and the game goes on.
    /// </summary>
    public string Run(string line)
    {
        // On an exception the caller gets an empty string and the message reaches Log through the
        // log handler, so a failing command never stops the command loop.
        try { return Execute(line); }
        catch (Exception e) { Debug.LogException(e); return ""; }
    }

    /// <summary>The program ends: the scripts get OnApplicationQuit.</summary>
    public void Quit()
    {
        EngineLoop.Broadcast("OnApplicationQuit", null);
    }

    string Execute(string line)
    {
        // Split with a count of 2 keeps everything after the first word as one argument, e.g. "set
        // Fall Multiplier Slider 2" gives "set" and "Fall Multiplier Slider 2".
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and runs no frame.
        if (words.Length == 0) return "";
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                {
                    // Matched by exact object name through Find, so only buttons under active
                    // roots count.
                    Button button = Find<Button>(arg);
                    if (button == null) return "no button " + arg;
                    // The button becomes the selected object before its listeners run, as with a
                    // real click; no frame passes, so effects that wait for an Update show only
                    // after a later frame-running command.
                    EventSystem.current.SetSelectedGameObject(button.gameObject);
                    button.onClick.Invoke();
                    return "";
                }
            case "toggle":
                {
                    Toggle toggle = Find<Toggle>(arg);
                    if (toggle == null) return "no toggle " + arg;
                    // Flips the value at once without running a frame.
                    toggle.isOn = !toggle.isOn;
                    return "";
                }
            case "set":
                {
                    // The last word is the value and the rest is the name, so names may hold
                    // spaces; with a single word the name is empty and nothing matches.
                    string[] parts = arg.Split(' ');
                    string name = string.Join(" ", parts.Take(parts.Length - 1));
                    string value = parts[parts.Length - 1];
                    Slider slider = Find<Slider>(name);
                    InputField field = Find<InputField>(name);
                    // A slider is used only when the value parses as an invariant float;
                    // otherwise, or if no slider has that name, an input field of that name gets
                    // the text and then onEndEdit, as when editing ends.
                    if (slider != null && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
                        slider.value = number;
                    else if (field != null)
                    {
                        field.text = value;
                        field.onEndEdit.Invoke(value);
                    }
                    else return "no slider or field " + name + " for " + value;
                    return "";
                }
            case "down":
            case "move":
                {
                    // Both set the mouse at X Y with the button held and run one frame; down also
                    // clears the UI selection first, move keeps it.
                    if (!TryPoint(arg, out Vector3 point)) return "usage: " + words[0] + " X Y";
                    if (words[0] == "down") EventSystem.current.SetSelectedGameObject(null);
                    Input.SetMouse(point, true);
                    Frames(1);
                    return "";
                }
            case "up":
                // Releases at the last position set, then runs one frame.
                Input.SetMouse(Input.mousePosition, false);
                Frames(1);
                return "";
            // Press and release at the current position, one frame each, so the scripts see the
            // button held in one frame and released in the next.
            case "tap":
                EventSystem.current.SetSelectedGameObject(null);
                Input.SetMouse(Input.mousePosition, true);
                Frames(1);
                Input.SetMouse(Input.mousePosition, false);
                Frames(1);
                return "";
            case "wait":
                {
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "usage: wait SECONDS";
                    // Rounded to whole frames: 1 s gives 60 frames, 0.01 s gives RoundToInt(0.6) =
                    // 1 frame; a negative value gives a negative count and so no frames.
                    Frames(Mathf.RoundToInt(seconds / FrameSeconds));
                    return "";
                }
            case "key":
                {
                    // The key name is matched case-insensitively, e.g. "space" or "Escape"; the
                    // press is followed by exactly one frame.
                    if (!Enum.TryParse(arg, true, out KeyCode key)) return "no key " + arg;
                    Input.PressKey(key);
                    Frames(1);
                    return "";
                }
            case "focus":
                if (arg != "on" && arg != "off") return "usage: focus on|off";
                // Sent at once to the scripts with a bool argument; no frame runs.
                EngineLoop.Broadcast("OnApplicationFocus", arg == "on");
                return "";
            case "select":
                {
                    GameObject selected = GameObject.Find(arg);
                    if (selected == null) return "no object " + arg;
                    // Cleared first so the output holds only what is drawn for this object, one
                    // entry per line.
                    Gizmos.Drawn.Clear();
                    EngineLoop.DrawGizmosSelected(selected);
                    return string.Join(Environment.NewLine, Gizmos.Drawn);
                }
            case "show":
                return Show();
            default:
                return "unknown command " + words[0];
        }
    }

    static bool TryPoint(string arg, out Vector3 point)
    {
        // Needs exactly two invariant-culture numbers, so "1.5 2" works and "1,5 2" fails; z is
        // always 0, and on failure point stays zero.
        string[] parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        point = Vector3.zero;
        if (parts.Length != 2
            || !float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return false;
        point = new Vector3(x, y, 0);
        return true;
    }

    /// <summary>The first active component of that type on an object of that name.</summary>
    public static T Find<T>(string name) where T : Component
    {
        // Inactive roots are skipped whole; within a root the first component whose object name
        // matches exactly wins, in root order.
        foreach (GameObject root in EngineLoop.RootObjects)
        {
            if (!root.activeInHierarchy) continue;
            foreach (T found in root.GetComponentsInChildren<T>())
                if (found.gameObject.name == name) return found;
        }
        return null;
    }

    /// <summary>The screen as text: the active UI under the canvas, then one line of the world.</summary>
    public string Show()
    {
        StringBuilder screen = new StringBuilder();
        // UI is listed only when an object with exactly this name exists.
        GameObject canvas = GameObject.Find("Canvas (GUI)");
        if (canvas != null) ShowUI(canvas.transform, 0, screen);
        GameManager game = GameManager.Instance;
        // Before Main is built there is no game, so only the UI lines and "no game" come back.
        if (game == null) return screen.Append("no game").ToString();
        Woodpecker player = game.player;
        // The name of whatever the player is parented to, or "nothing" when it has no parent.
        string holds = player.transform.parent != null ? player.transform.parent.name : "nothing";
        // Null entries in the active list are dropped; each plank prints as name@y rounded to
        // whole units, so a plank at y 23.6 shows as NAME@24.
        IEnumerable<string> planks = game.plankManager.activePlanks.Where(p => p != null)
            .Select(p => p.name + "@" + p.transform.position.y.ToString("F0", CultureInfo.InvariantCulture));
        screen.Append("world: state=" + game.gameState + " player=" + player.transform.position + " holds=" + holds
            + " camera=" + Camera.main.transform.position.y.ToString("F1", CultureInfo.InvariantCulture)
            + " score=" + game.furthestDistanceTravelled + " planks=" + string.Join(",", planks));
        return screen.ToString();
    }

    /// <summary>
    /// Depth-first listing, two spaces per level; an inactive node hides its whole subtree. A
    /// slider at 2.5 in 0..5 at depth 1 reads "  NAME [2.5 in 0..5]".
    /// </summary>
    static void ShowUI(Transform node, int depth, StringBuilder screen)
    {
        if (!node.gameObject.activeInHierarchy) return;
        StringBuilder line = new StringBuilder(new string(' ', depth * 2) + node.name);
        Text text = node.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text)) line.Append(" \"" + text.text + "\"");
        Toggle toggle = node.GetComponent<Toggle>();
        if (toggle != null) line.Append(toggle.isOn ? " [on]" : " [off]");
        Slider slider = node.GetComponent<Slider>();
        if (slider != null) line.Append(" [" + slider.value.ToString(CultureInfo.InvariantCulture) + " in " + slider.minValue.ToString(CultureInfo.InvariantCulture) + ".." + slider.maxValue.ToString(CultureInfo.InvariantCulture) + "]");
        InputField field = node.GetComponent<InputField>();
        if (field != null) line.Append(" [" + field.text + "]");
        Image image = node.GetComponent<Image>();
        // A fill is printed only below 1, with two decimals, so 0.333 shows as fill=0.33 and full
        // images add nothing.
        if (image != null && image.fillAmount < 1) line.Append(" fill=" + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture));
        if (node.GetComponent<Button>() != null) line.Append(" (button)");
        screen.AppendLine(line.ToString());
        foreach (Transform child in node) ShowUI(child, depth + 1, screen);
    }
}

public static class Program
{
    /// <summary>
    /// Options come in pairs, --data DIR and --seed N; unknown names and an unpaired last argument
    /// are ignored, and a seed that is not an integer makes int.Parse throw before the host starts.
    /// </summary>
    public static int Main(string[] args)
    {
        string dataDir = Path.Combine(Path.GetTempPath(), "woodpecker-data");
        // Without --seed the tick count seeds the run, so two runs rarely repeat.
        int seed = Environment.TickCount;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") dataDir = args[i + 1];
            else if (args[i] == "--seed") seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
        }
        GameHost host = new GameHost(dataDir, seed);
        string line;
        // Reads until end of input or a line that is "quit" after trimming; only non-empty results
        // are printed, while log messages stay in Log.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            string output = host.Run(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
        // Runs on both exits, end of input and quit, so the scripts always get OnApplicationQuit.
        host.Quit();
        return 0;
    }
}
