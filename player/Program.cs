// The start: does the host's part that the Unity engine does on a phone. It sets the platform,
// registers the scene builders, builds the main scene, runs one second of frames, then reads
// commands, one a line, until quit or the end of input. What it prints stands in for the screen,
// the speakers and the services.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const string Help = "commands: click NAME [N], wait SECONDS, pause, resume, screen, quit";

    /// <summary>
    /// Application fields are set before Scenes.MainScene activates the managers, so their Awake
    /// calls already see the chosen platform and data path. The closing Engine.Run(1f) lets one
    /// second of frames pass before any command is read.
    /// </summary>
    public static void Start(RuntimePlatform platform, string dataPath)
    {
        Engine.Reset();
        Application.platform = platform;
        Application.isEditor = false;
        Application.persistentDataPath = dataPath;
        Scenes.Register();
        Scenes.MainScene();
        Engine.Run(1f);
    }

    /// <summary>Carries out one command and returns what it says.</summary>
    public static string Do(string line)
    {
        // RemoveEmptyEntries makes runs of spaces harmless, so "click  StartButton   2" yields
        // three words. A line of spaces yields no words, FirstOrDefault gives null, and the
        // command falls to default.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click" when words.Length >= 2:
                int n = 1;
                if (words.Length > 2 && !int.TryParse(words[2], out n)) return "click: N must be a number";
                return Click(words[1], n);
            // The invariant culture makes "0.5" mean half a second whatever the machine's locale.
            // A missing, extra or unparsable argument falls through to default.
            case "wait" when words.Length == 2 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds):
                Engine.Run(seconds);
                return "waited " + words[1] + " s";
            case "pause":
            case "resume":
                // Every MonoBehaviour under each active root is gathered into an array before any
                // call. Each then gets OnApplicationPause by name, with true for pause and false
                // for resume.
                foreach (var mb in Active().SelectMany(o => o.GetComponentsInChildren<MonoBehaviour>()).ToArray())
                    Engine.Call(mb, "OnApplicationPause", words[0] == "pause");
                return words[0] == "pause" ? "paused" : "resumed";
            case "screen":
                return string.Join(Environment.NewLine, Engine.Roots.Where(o => o.activeSelf).Select(o => Screen(o.transform, 0)));
            default:
                return "unknown command: " + line.Trim() + " (" + Help + ")";
        }
    }

    static GameObject[] Active() => Engine.Roots.Where(o => o.activeInHierarchy).ToArray();

    static string Click(string name, int n)
    {
        var target = Active().SelectMany(o => o.GetComponentsInChildren<Selectable>())
            .Where(s => s.gameObject.name == name && (s is Button || s is Toggle)).Skip(n - 1).FirstOrDefault();
        if (target == null) return "can't click " + name + (n > 1 ? " " + n : "") + ": no such active button or toggle";
        // Walking from the target up to its root, any CanvasGroup with interactable off blocks the
        // click, as does the target's own flag. A button inside a panel that BaseUIPanel is still
        // fading in has a non-interactable group, so it is refused this way.
        for (var t = target.transform; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (!target.interactable || (group != null && !group.interactable)) return "can't click " + name + ": not interactable";
        }
        // A toggle is clicked by flipping isOn. A button is clicked by invoking onClick, which
        // runs its listeners in the order Scenes added them.
        if (target is Toggle toggle) toggle.isOn = !toggle.isOn;
        else ((Button)target).onClick.Invoke();
        return "clicked " + name;
    }

    /// <summary>
    /// Each line is the name indented two spaces per depth, then any text in quotes, the sprite
    /// name in brackets, and the toggle, button, hidden and interactable marks. A child that is
    /// inactive itself is left out with its whole subtree.
    /// </summary>
    static string Screen(Transform t, int depth)
    {
        var go = t.gameObject;
        var line = new string(' ', depth * 2) + go.name;
        var text = go.GetComponent<Text>();
        if (text != null) line += " \"" + text.text + "\"";
        var pro = go.GetComponent<TMPro.TextMeshProUGUI>();
        if (pro != null) line += " \"" + pro.text + "\"";
        var image = go.GetComponent<Image>();
        if (image != null) line += " [" + (image.sprite == null ? "no image" : image.sprite.name) + "]";
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null) line += toggle.isOn ? " (on)" : " (off)";
        if (go.GetComponent<Button>() != null) line += " (button)";
        var group = go.GetComponent<CanvasGroup>();
        if (group != null && group.alpha == 0) line += " (hidden)";
        if (group != null && !group.interactable) line += " (not interactable)";
        foreach (Transform child in t)
            if (child.gameObject.activeSelf) line += Environment.NewLine + Screen(child, depth + 1);
        return line;
    }

    public static void Main(string[] args)
    {
        var platform = args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.Android;
        Start(platform, Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "data")));
        Console.WriteLine(Help);
        string line;
        // Reading stops at end of input or at a line that reads quit once trimmed, and blank lines
        // are skipped. When input comes from a file or pipe, each command is echoed after "> " so
        // the output reads as a transcript.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0) continue;
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Console.WriteLine(Do(line));
        }
    }
}
