/*
 * Runs the game headlessly from standard input: Main puts the data folder in this source file's
 * directory, registers the code-built scenes, loads LoadingScreen and prints a first snapshot,
 * then hands each input line to Command. Commands press keys, move and click the mouse, deliver
 * pointer and submit events to an object's handlers, set control values, run frames and ask
 * LoadManager for a scene; show prints Show's listing of the visible objects. Bad input surfaces
 * as FormatException or IndexOutOfRangeException, which Main echoes with "?" before reading on.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine player's part: builds the first scene, then runs frames, reading commands from
// standard input (see README.md).
public static class Program
{
    public static void Main()
    {
        // CallerFilePath fills Here's argument at compile time, so the data folder sits beside
        // this source file whatever the working directory is; CreateDirectory does nothing if the
        // folder already exists.
        Application.dataPath = Path.Combine(Here(), "data");
        Directory.CreateDirectory(Application.dataPath);
        // Register has to come first: LoadScene looks the name up in the build list that Register
        // fills, and a name missing there builds nothing.
        Scenes.Register();
        Engine.LoadScene("LoadingScreen");
        Console.WriteLine(Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            // Only these two exceptions are caught and echoed: "mouse 1" reads w[2] past the end
            // and prints "? mouse 1", and a bad number or an unknown key or object name throws
            // FormatException; any other exception ends the program.
            try { Command(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("? " + line); }
        }
    }

    static string Here([CallerFilePath] string path = "") { return Path.GetDirectoryName(path); }

    public static void Command(params string[] w)
    {
        switch (w[0])
        {
            case "down": Input.Press(Key(w[1])); break;
            case "up": Input.Release(Key(w[1])); break;
            case "mouse":
                // The coordinates are world units, turned into screen pixels through the main
                // camera, so "mouse 2 1" aims at world point (2, 1) whatever the screen size.
                Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(float.Parse(w[1]), float.Parse(w[2])));
                break;
            case "click": Input.PressMouse(); Engine.Step(); Input.ReleaseMouse(); break;
            case "seed": UnityEngine.Random.InitState(int.Parse(w[1])); break;
            // Without a count one frame runs; "wait 50" runs 50 steps of 0.02 s, one second of
            // game time at time scale 1.
            case "wait": Engine.Run(w.Length > 1 ? int.Parse(w[1]) : 1); break;
            case "show": Console.WriteLine(Show()); break;
            // Pointer commands call the named object's handlers directly, with a fresh event each
            // time and no hit test, so a covered or off-screen control still gets them.
            case "point": Send<IPointerEnterHandler>(Find(w[1]), h => h.OnPointerEnter(new PointerEventData(EventSystem.current))); break;
            case "leave": Send<IPointerExitHandler>(Find(w[1]), h => h.OnPointerExit(new PointerEventData(EventSystem.current))); break;
            case "press": Send<IPointerClickHandler>(Find(w[1]), h => h.OnPointerClick(new PointerEventData(EventSystem.current))); break;
            case "select": EventSystem.current.SetSelectedGameObject(w.Length > 1 ? Find(w[1]) : null); break;
            case "submit":
                Send<ISubmitHandler>(EventSystem.current.currentSelectedGameObject, h => h.OnSubmit(new BaseEventData(EventSystem.current)));
                break;
            case "go":
                // The game's first frame runs first: LoadManager's Start finds the overlay there.
                if (Time.time == 0) Engine.Step();
                LoadManager.instance.changeScene(w[1]);
                break;
            // For example "set MusicVolume 0.5" gives the slider 0.5; a toggle is on for any
            // nonzero value, and a dropdown takes the value's integer part.
            case "set": Set(Find(w[1]).GetComponent<Selectable>(), float.Parse(w[2])); break;
            default: Console.WriteLine("? " + string.Join(" ", w)); break;
        }
    }

    /// <summary>
    /// A missing object becomes a FormatException, so Main reports the line with "?" instead of
    /// failing later on null.
    /// </summary>
    static GameObject Find(string name) { return GameObject.Find(name) ?? throw new FormatException(); }

    // The event reaches the object's handlers.
    static void Send<T>(GameObject go, Action<T> call)
    {
        if (go != null) foreach (T h in EventSystem.Handlers<T>(go)) call(h);
    }

    // A control's value changes, then its wired handler runs.
    static void Set(Selectable s, float value)
    {
        if (s is Slider slider) slider.value = value;
        else if (s is Toggle toggle) toggle.isOn = value != 0;
        else if (s is Dropdown dropdown) dropdown.value = (int)value;
        else throw new FormatException();
        s.Fire();
    }

    static KeyCode Key(string name)
    {
        // A single digit maps onto the number-row keys: "7" gives KeyCode.Alpha0 + 7, which is
        // Alpha7, as Alpha0 to Alpha9 are consecutive.
        if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
        if (name == "=") return KeyCode.Equals;
        if (name == "-") return KeyCode.Minus;
        KeyCode key = Input.KeyFromName(name);
        if (key == KeyCode.None) throw new FormatException();
        return key;
    }

    // What the screen shows: the scene, then each visible object.
    public static string Show()
    {
        var sb = new System.Text.StringBuilder();
        sb.AppendLine($"scene {SceneManager.GetActiveScene().name}, time {Time.time:0.00}, screen {Screen.width}x{Screen.height}{(Screen.fullScreen ? " full" : "")}");
        foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
        {
            string what = "";
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            if (sr != null && sr.enabled) what += $" sprite={sr.sprite?.name ?? "-"} color={sr.color}{(sr.flipX ? " flipped" : "")}";
            if (sr != null && sr.enabled && go.transform.localScale != Vector3.one) what += $" scale={(Vector2)go.transform.localScale}";
            Graphic g = go.GetComponent<Graphic>();
            if (g != null)
            {
                // Alpha comes from the canvas renderer and is printed with at most two decimals:
                // 0.5 shows as 0.5 and 1 as 1.
                what += $" color={g.color} alpha={g.canvasRenderer.GetAlpha():0.##}";
                if (g is Image img && img.sprite != null) what += $" sprite={img.sprite.name}";
                if (g is Text t) what += $" text=\"{t.text}\" size={t.fontSize}";
                if (g.canvasRenderer.GetColor() != Color.white) what += $" tint={g.canvasRenderer.GetColor()}";
            }
            Selectable s = go.GetComponent<Selectable>();
            if (s is Slider slider) what += $" value={slider.value}";
            if (s is Toggle toggle) what += $" on={toggle.isOn}";
            // ElementAtOrDefault gives null for an index outside the options, which prints as
            // nothing.
            if (s is Dropdown dropdown) what += $" value={dropdown.options.ElementAtOrDefault(dropdown.value)}";
            if (s != null && !s.interactable) what += " disabled";
            Camera cam = go.GetComponent<Camera>();
            if (cam != null) what += $" view=({cam.rect.x:0.###}, {cam.rect.y:0.###}, {cam.rect.width:0.###}, {cam.rect.height:0.###})";
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null) what += $" volume={audio.volume}";
            LineRenderer lr = go.GetComponent<LineRenderer>();
            if (lr != null && lr.numPositions > 0)
            {
                what += " line=" + string.Join(" ", Enumerable.Range(0, lr.numPositions).Select(i => (Vector2)lr.GetPosition(i)));
            }
            AudioSource sound = go.GetComponent<AudioSource>();
            if (sound != null && sound.isPlaying) what += $" playing={sound.clip?.name}";
            float turn = go.transform.rotation.eulerAngles.z;
            // A rotation counts only past half a degree either way, so 359.7 reads as unturned
            // while 90 gives "turned=90"; it is never the only thing shown.
            if (what != "" && turn > 0.5f && turn < 359.5f) what += $" turned={turn:0}";
            if (what != "") sb.AppendLine($"  {go.name} at {(Vector2)go.transform.position}:{what}");
        }
        return sb.ToString().TrimEnd();
    }
}
