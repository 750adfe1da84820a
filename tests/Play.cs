using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, in a fresh data folder, and drives its frames.
public static class Play
{
    public static string NewDataFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    // A start of the game; with a data folder, a later start that finds the files there.
    public static void Boot(string scene = null, string dataPath = null)
    {
        Engine.Reset();
        SaveManager.save = null;
        PrefManager.pref = null;
        CameraController.curLevel = 0;
        Application.dataPath = dataPath ?? NewDataFolder();
        Scenes.Register();
        Engine.LoadScene("LoadingScreen");
        if (scene != null) Go(scene);
    }

    // Runs frames until the scene is in (and the loading transition has settled).
    public static void Go(string scene)
    {
        Engine.Step();
        if (SceneManager.GetActiveScene().name != scene)
        {
            LoadManager.instance.changeScene(scene);
            Until(() => SceneManager.GetActiveScene().name == scene);
        }
        Frames(60);
    }

    public static void Frames(int n) { Engine.Run(n); }

    public static void Until(Func<bool> done, int max = 2000)
    {
        for (int i = 0; i < max && !done(); i++) Engine.Step();
        Assert.True(done(), "the game did not get there in " + max + " frames");
    }

    public static void Tap(KeyCode key) { Input.Press(key); Engine.Step(); Input.Release(key); }

    public static void Click() { Input.PressMouse(); Engine.Step(); Input.ReleaseMouse(); }

    public static void MouseAt(float x, float y) { Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y)); }

    public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
}
