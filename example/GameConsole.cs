using System;
using System.Collections.Generic;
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
    public const string Help = "commands: press NAME | slide NAME VALUE | tap [SECONDS] | swipe left|right|up|down | walk SECONDS | turn DEGREES | key NAME | wait SECONDS | show | quit";

    private static readonly TMP_FontAsset DyslexicFont = new TMP_FontAsset { name = "OpenDyslexic" };

    /// <summary>The scene's three root objects on a phone; DataManager's Awake then starts the game.</summary>
    public static void Boot() {
        Engine.Reset();
        SystemInfo.deviceType = DeviceType.Handheld;
        new GameObject("Canvases").AddComponent<CanvasManager>();
        var menuSound = new GameObject("MenuSound");
        menuSound.SetActive(false);
        AudioSource music = menuSound.AddComponent<AudioSource>();
        (music.loop, music.clip) = (true, Resources.Load<AudioClip>("Sounds/Songs/Menu/MenuMusic"));
        menuSound.AddComponent<MenuSound>();
        menuSound.SetActive(true);
        var dataObject = new GameObject("DataManager");
        dataObject.SetActive(false);
        var data = dataObject.AddComponent<DataManager>();
        data.dyslexicFontTMP = DyslexicFont;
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
                GameObject pressed = Control(argument);
                if (pressed == null) { return $"no button {argument} on screen\n"; }
                if (pressed.GetComponent<Toggle>() is Toggle toggle) { toggle.Press(); } else { pressed.GetComponent<Button>().Press(); }
                Engine.Run(0.1f);
                break;
            case "slide":
                int space = argument.LastIndexOf(' ');
                Slider slider = space < 0 ? null : Control(argument.Substring(0, space))?.GetComponent<Slider>();
                if (slider == null) { return $"no slider {argument} on screen\n"; }
                slider.Slide(Parse(argument.Substring(space + 1)));
                Engine.Run(0.1f);
                break;
            case "tap":
                Touch(Top, string.IsNullOrEmpty(argument) ? 0 : Parse(argument));
                break;
            case "walk":
                Touch(Bottom, Parse(argument));
                break;
            case "swipe":
                Vector2 to = argument switch {
                    "left" => new Vector2(Top.x - UnityEngine.Screen.width / 2f, Top.y),
                    "right" => new Vector2(Top.x + UnityEngine.Screen.width / 2f, Top.y),
                    "up" => new Vector2(Bottom.x, Bottom.y + UnityEngine.Screen.height / 3f),
                    "down" => new Vector2(Top.x, Top.y - UnityEngine.Screen.height / 3f),
                    _ => Top,
                };
                if (to == Top) { return Help + "\n"; }
                Swipe(argument == "up" ? Bottom : Top, to);
                break;
            case "turn":
                float speed = GameObject.Find("Player")?.GetComponent<CameraOrientation>()?.speedH ?? 1;
                Input.gyro.rotationRateUnbiased = new Vector3(0, -Parse(argument) * 30 / (speed * Mathf.Rad2Deg), 0);
                Engine.Step();
                Input.gyro.rotationRateUnbiased = Vector3.zero;
                Engine.Run(0.1f);
                break;
            case "key":
                if (!Enum.TryParse(argument, true, out KeyCode key)) { return Help + "\n"; }
                Input.PressKey(key);
                Engine.Run(0.1f);
                break;
            case "wait":
                Engine.Run(Parse(argument));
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
        Engine.Step();
        return Screen() + Scene() + Report();
    }

    private static Vector2 Top => new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height * 0.75f);
    private static Vector2 Bottom => new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height * 0.25f);

    private static float Parse(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    private static Touch At(Vector2 position, TouchPhase phase, Vector2 delta = default) =>
        new Touch { position = position, phase = phase, deltaPosition = delta, deltaTime = 1f / 30f };

    /// <summary>A finger put down, held still for the given time, then lifted at the same spot.</summary>
    private static void Touch(Vector2 at, float seconds) {
        Input.touches = new[] { At(at, TouchPhase.Began) };
        Engine.Step();
        for (float t = 0; t < seconds; t += 1f / 30f) {
            Input.touches = new[] { At(at, TouchPhase.Stationary) };
            Engine.Step();
        }
        Input.touches = new[] { At(at, TouchPhase.Ended) };
        Engine.Step();
        Input.touches = new Touch[0];
        Engine.Run(0.1f);
    }

    private static void Swipe(Vector2 from, Vector2 to) {
        Input.touches = new[] { At(from, TouchPhase.Began) };
        Engine.Step();
        Input.touches = new[] { At(to, TouchPhase.Ended, to - from) };
        Engine.Step();
        Input.touches = new Touch[0];
        Engine.Run(0.1f);
    }

    /// <summary>What the 3D view shows during a run: where the player is and what is around, by distance and direction.</summary>
    public static string Scene() {
        GameObject player = GameObject.Find("Player");
        Controller controller = GameObject.Find("GameManager")?.GetComponent<Controller>();
        if (player == null || controller == null) { return ""; }
        Transform me = player.transform;
        var text = new StringBuilder($"-- level {controller.buildingLevel + 1}, room {controller.currentRoom} of {controller.numberOfRooms}; facing {me.eulerAngles.y:0}\u00b0\n");
        var around = GameObject.FindGameObjectsWithTag("Enemy").Select(e => (e, e.GetComponent<Enemy>()?.isBoss == true ? e.GetComponent<Enemy>().bossType.ToString() : e.GetComponent<Enemy>()?.enemyType.ToString()))
            .Concat(GameObject.FindGameObjectsWithTag("Pack").Select(p => (p, "pack")))
            .Concat(GameObject.FindGameObjectsWithTag("Door").Select(d => (d, "open door")))
            .Concat(new[] { GameObject.Find("Lift") }.Where(l => l != null).Select(l => (l, "lift")));
        foreach ((GameObject go, string what) in around.OrderBy(a => Vector3.Distance(a.Item1.transform.position, me.position))) {
            Vector3 d = go.transform.position - me.position;
            float bearing = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI) - me.eulerAngles.y;
            bearing = ((bearing % 360) + 540) % 360 - 180;
            string side = Math.Abs(bearing) < 5 ? "ahead" : bearing > 0 ? $"{bearing:0}\u00b0 right" : $"{-bearing:0}\u00b0 left";
            text.AppendLine($"{what}: {new Vector3(d.x, 0, d.z).magnitude:0.0} m, {side}");
        }
        return text.ToString();
    }

    /// <summary>The active canvases: their texts, and their controls as [handle] label.</summary>
    public static string Screen() {
        var text = new StringBuilder();
        foreach (GameObject canvas in Canvases()) {
            text.AppendLine($"== {Name(canvas)} ==");
            string pending = "";
            foreach ((string handle, GameObject go, string label) in Items(canvas.transform)) {
                string line = (handle == null ? label : $"[{handle}] {label}").TrimEnd();
                if (handle == null && line.EndsWith(":")) { pending += line + " "; continue; }
                text.AppendLine(handle == null ? pending + line : pending.TrimEnd() + (pending.Length > 0 ? "\n" : "") + line);
                pending = "";
            }
            if (pending.Length > 0) { text.AppendLine(pending.TrimEnd()); }
        }
        return text.ToString();
    }

    /// <summary>A control on screen by its handle, object name, path or label.</summary>
    public static GameObject Control(string name) {
        var controls = Canvases().SelectMany(c => Items(c.transform)).Where(i => i.handle != null).ToList();
        return controls.FirstOrDefault(i => i.handle == name).go
            ?? Engine.Find(name)
            ?? controls.FirstOrDefault(i => i.label.Split(" | ")[0].Split('\n')[0] == name).go;
    }

    private static GameObject[] Canvases() {
        Transform canvases = GameObject.Find("Canvases").transform;
        return Enumerable.Range(0, canvases.childCount).Select(i => canvases.GetChild(i).gameObject).Where(c => c.activeSelf).ToArray();
    }

    private static string Name(GameObject go) => go.name.Replace("(Clone)", "");

    /// <summary>What is shown below t, in order: controls with a handle (name, or name#n when it repeats), texts without.</summary>
    private static List<(string handle, GameObject go, string label)> Items(Transform t) {
        var items = new List<(string, GameObject, string)>();
        var seen = new Dictionary<string, int>();
        Collect(t, items, seen);
        return items.Select(i => i.Item1 != null && seen[i.Item1] > 1 ? (i.Item1 + "#" + Number(items, i), i.Item2, i.Item3) : i).ToList();
    }

    private static int Number(List<(string, GameObject, string)> items, (string, GameObject, string) item) =>
        items.Where(i => i.Item1 == item.Item1).ToList().IndexOf(item) + 1;

    private static void Collect(Transform t, List<(string, GameObject, string)> items, Dictionary<string, int> seen) {
        for (int i = 0; i < t.childCount; i++) {
            GameObject child = t.GetChild(i).gameObject;
            if (!child.activeSelf) { continue; }
            bool control = child.GetComponent<Selectable>() != null;
            string label = control ? Label(child) : Text(child);
            if (control) {
                seen[Name(child)] = seen.GetValueOrDefault(Name(child)) + 1;
                items.Add((Name(child), child, label));
                continue;
            }
            if (label.Length > 0) { items.Add((null, child, label)); }
            Collect(child.transform, items, seen);
        }
    }

    private static string Text(GameObject go) {
        TMP_Text tmp = go.GetComponent<TMP_Text>();
        if (tmp == null || tmp.text.Length == 0) { return ""; }
        Color c = tmp.color;
        return tmp.text + (c.r + c.g + c.b < 2.99f ? $" ({(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2})" : "")
            + (tmp.font == DyslexicFont ? " (OpenDyslexic)" : "");
    }

    /// <summary>A control's texts (its own and its children's), its state and whether it can be used.</summary>
    private static string Label(GameObject go) {
        var texts = new List<string> { Text(go) };
        for (int i = 0; i < go.transform.childCount; i++) {
            GameObject child = go.transform.GetChild(i).gameObject;
            if (child.activeSelf) { texts.Add(Text(child)); }
        }
        if (go.GetComponent<Slider>() is Slider slider) { texts.Add(slider.value.ToString("0.##", CultureInfo.InvariantCulture)); }
        if (go.GetComponent<Toggle>() is Toggle toggle) { texts.Add(toggle.isOn ? "on" : "off"); }
        if (!go.GetComponent<Selectable>().interactable) { texts.Add("(disabled)"); }
        return string.Join(" | ", texts.Where(x => x.Length > 0));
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
