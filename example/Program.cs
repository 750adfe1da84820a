using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine player's part: builds the first scene, then runs frames, reading commands from
// standard input (see README.md).
public static class Program
{
    public static void Main()
    {
        Application.dataPath = Path.Combine(Here(), "data");
        Directory.CreateDirectory(Application.dataPath);
        Scenes.Register();
        Engine.LoadScene("LoadingScreen");
        Console.WriteLine(Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try { Command(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("? " + line); }
        }
    }

    static string Here([CallerFilePath] string path = "") { return Path.GetDirectoryName(path); }

    static void Command(string[] w)
    {
        switch (w[0])
        {
            case "down": Input.Press(Key(w[1])); break;
            case "up": Input.Release(Key(w[1])); break;
            case "mouse":
                Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(float.Parse(w[1]), float.Parse(w[2])));
                break;
            case "click": Input.PressMouse(); Engine.Step(); Input.ReleaseMouse(); break;
            case "wait": Engine.Run(w.Length > 1 ? int.Parse(w[1]) : 1); break;
            case "show": Console.WriteLine(Show()); break;
            default: Console.WriteLine("? " + string.Join(" ", w)); break;
        }
    }

    static KeyCode Key(string name)
    {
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
        sb.AppendLine($"scene {SceneManager.GetActiveScene().name}, time {Time.time:0.00}");
        foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
        {
            string what = "";
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            if (sr != null && sr.enabled) what += $" sprite={sr.sprite?.name ?? "-"} color={sr.color}{(sr.flipX ? " flipped" : "")}";
            Graphic g = go.GetComponent<Graphic>();
            if (g != null)
            {
                what += $" color={g.color} alpha={g.canvasRenderer.GetAlpha():0.##}";
                if (g is Image img && img.sprite != null) what += $" sprite={img.sprite.name}";
                if (g is Text t) what += $" text=\"{t.text}\" size={t.fontSize}";
            }
            LineRenderer lr = go.GetComponent<LineRenderer>();
            if (lr != null && lr.numPositions > 0)
            {
                what += " line=" + string.Join(" ", Enumerable.Range(0, lr.numPositions).Select(i => (Vector2)lr.GetPosition(i)));
            }
            AudioSource sound = go.GetComponent<AudioSource>();
            if (sound != null && sound.isPlaying) what += $" playing={sound.clip?.name}";
            float turn = go.transform.rotation.eulerAngles.z;
            if (what != "" && turn > 0.5f && turn < 359.5f) what += $" turned={turn:0}";
            if (what != "") sb.AppendLine($"  {go.name} at {(Vector2)go.transform.position}:{what}");
        }
        return sb.ToString().TrimEnd();
    }
}
