using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part in a console: creates what the scene holds at start, runs frames, passes the
/// player's commands in and prints what the screen shows and what the phone said, showed or played.
/// </summary>
public static class GameConsole {
    public const string Help = "commands: press NAME | wait SECONDS | show | quit";

    /// <summary>The scene's three root objects; DataManager's Awake then starts the game.</summary>
    public static void Boot() {
        Engine.Reset();
        new GameObject("Canvases").AddComponent<CanvasManager>();
        var menuSound = new GameObject("MenuSound");
        menuSound.AddComponent<AudioSource>().loop = true;
        menuSound.AddComponent<MenuSound>();
        var dataObject = new GameObject("DataManager");
        dataObject.SetActive(false);
        var data = dataObject.AddComponent<DataManager>();
        data.dyslexicFontTMP = new TMP_FontAsset { name = "OpenDyslexic" };
        data.ArialTMP = new TMP_FontAsset { name = "Arial" };
        dataObject.SetActive(true);
        Engine.Step();
    }

    /// <summary>Carries out one command line and returns what is then on screen and what happened.</summary>
    public static string Do(string line) {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault()) {
            case "press":
                Button button = Engine.Find(argument)?.GetComponent<Button>();
                if (button == null) { return $"no button {argument} on screen\n"; }
                button.Press();
                Engine.Run(0.1f);
                break;
            case "wait":
                Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "quit":
                Engine.Broadcast("OnApplicationPause", true);
                return Report();
            case "show":
            case null:
                break;
            default:
                return Help + "\n";
        }
        return Screen() + Report();
    }

    /// <summary>The active canvases: their texts, and their buttons as [name] label.</summary>
    public static string Screen() {
        var text = new StringBuilder();
        Transform canvases = GameObject.Find("Canvases").transform;
        for (int i = 0; i < canvases.childCount; i++) {
            GameObject canvas = canvases.GetChild(i).gameObject;
            if (!canvas.activeSelf) { continue; }
            text.AppendLine($"== {canvas.name.Replace("(Clone)", "")} ==");
            Describe(canvas.transform, text);
        }
        return text.ToString();
    }

    private static void Describe(Transform t, StringBuilder text) {
        for (int i = 0; i < t.childCount; i++) {
            GameObject child = t.GetChild(i).gameObject;
            if (!child.activeSelf) { continue; }
            string label = child.GetComponent<TMP_Text>()?.text ?? "";
            if (child.GetComponent<Button>() != null) {
                text.AppendLine($"[{child.name}] {label}".TrimEnd());
            } else if (label.Length > 0) {
                text.AppendLine(label);
            }
            Describe(child.transform, text);
        }
    }

    private static string Report() => string.Concat(Engine.TakeOutput().Select(o => "> " + o + "\n"));

    public static void Main() {
        if (Environment.GetEnvironmentVariable("GAME_LOG") == "1") { Engine.LogWriter = Console.Error; }
        Boot();
        Console.Write(Screen() + Report());
        string line;
        while ((line = Console.ReadLine()) != null) {
            Console.Write(Do(line));
            if (line.Trim() == "quit") { break; }
        }
    }
}
