using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

#pragma warning disable SYSLIB0011
/// <summary>
/// Save and preference files, written with BinaryFormatter into each start's data folder.
/// </summary>
public class SaveTests
{
    static void Write(string file, object graph)
    {
        // FileMode.Create replaces any file already there.
        using (var stream = new FileStream(Path.Combine(Application.dataPath, file), FileMode.Create))
        {
            new BinaryFormatter().Serialize(stream, graph);
        }
    }

    [Fact]
    public void TheFirstStartWritesANewSaveThatALaterStartReads()
    {
        Play.Boot();
        var written = (SaveState)SaveManager.LoadSave();
        Assert.Equal(0, written.level);
        Assert.Empty(written.objects);

        written.level = 6;
        Write("DETERMINATION.save", written);
        // A start in the same folder reads the file instead of writing a new one.
        Play.Boot(null, Application.dataPath);
        Assert.Equal(6, ((SaveState)SaveManager.save).level);
    }

    [Fact]
    public void TheFirstStartWritesDefaultPreferencesThatALaterStartReads()
    {
        Play.Boot();
        Assert.Equal(10, ((PlayerPrefs)PrefManager.LoadPrefs()).volume);

        Write("PlayerPreferences.pref", new PlayerPrefs { volume = 3 });
        Play.Boot(null, Application.dataPath);
        Assert.Equal(3, PrefManager.getPlayerPrefs().volume);
    }

    [Fact]
    public void FilesHoldingATypeThatIsNotTheGamesAreRefused()
    {
        Play.Boot();
        Write("DETERMINATION.save", new List<string> { "not a save" });
        // A foreign type in the save throws, while in the preferences LoadPrefs returns null.
        Assert.Throws<SerializationException>(() => SaveManager.LoadSave());
        Write("PlayerPreferences.pref", new List<string> { "not prefs" });
        Assert.Null(PrefManager.LoadPrefs());
        // Only the save is removed. The unreadable preferences stay, and the start still ends with
        // the default volume 10.
        File.Delete(Path.Combine(Application.dataPath, "DETERMINATION.save"));
        Play.Boot(null, Application.dataPath);
        Assert.Equal(10, PrefManager.getPlayerPrefs().volume);
    }

    static SaveableObject Saved(string type)
    {
        return ((SaveState)SaveManager.LoadSave()).objects.Single(o => o.type == type);
    }

    [Fact]
    public void TheEqualsKeySavesTheLevelAndEachSaveableObject()
    {
        Play.Boot("Blueland");
        GameObject.Find("Player").transform.position = new Vector3(2f, -2f);
        Play.Tap(KeyCode.Equals);
        var save = (SaveState)SaveManager.LoadSave();
        // Blueland saves as level 4 and the Hub as 3.
        Assert.Equal(4, save.level);
        Assert.Equal(new[] { "Mirror", "Player", "SlideMirror" }, save.objects.Select(o => o.type).OrderBy(t => t));
        SaveableObject slide = Saved("SlideMirror");
        Assert.Equal((-3f, 1f, -3f, 2.6f), (slide.slideFromX, slide.slideFromY, slide.slideToX, slide.slideToY));
        Assert.Equal(2f, Saved("Player").x, 1);
        Quaternion turn = GameObject.Find("Mirror").transform.rotation;
        // Only z and w of the rotation are saved.
        Assert.Equal((turn.z, turn.w), (Saved("Mirror").rotz, Saved("Mirror").rotw));

        // A scene change that is not a level change leaves no destroyed Saveable to save.
        Play.Go("Hub");
        Play.Tap(KeyCode.Equals);
        Assert.Equal(3, ((SaveState)SaveManager.LoadSave()).level);
    }

    [Fact]
    public void TheMinusKeyLoadsTheSavedLevelWithPrefabsWhereTheSaveSaysAndTheCameraFollowsTheNewPlayer()
    {
        Play.Boot("Blueland");
        Play.Find<MirrorSpin>("Mirror").doSomething(Vector3.up);
        Play.Find<MirrorSlide>("SlideMirror").doSomething(Vector3.up);
        Play.Frames(55);
        Play.Until(() => GameObject.Find("Mirror").tag == "Reflect");
        GameObject.Find("Player").transform.position = new Vector3(2f, -2f);
        Play.Tap(KeyCode.Equals);
        Play.Go("Hub");

        Play.Tap(KeyCode.Minus);
        Play.Until(() => SceneManager.GetActiveScene().name == "Blueland");
        Play.Frames(100);
        // Single shows the load leaves exactly one player, mirror and slide, not both the scene's
        // and the prefabs'.
        PlayerController player = Object.FindObjectsOfType<PlayerController>().Single();
        Assert.Equal(2f, player.transform.position.x, 1);
        Assert.Same(player.gameObject, Camera.main.GetComponent<CameraController>().player);
        Assert.Equal(315f, Object.FindObjectsOfType<MirrorSpin>().Single().transform.rotation.eulerAngles.z, 1);
        Assert.Equal(2.6f, Object.FindObjectsOfType<MirrorSlide>().Single().transform.position.y, 3);
        Play.Tap(KeyCode.Equals);
        // Saving again after the load gives the same three entries, with no duplicates.
        Assert.Equal(new[] { "Mirror", "Player", "SlideMirror" },
            ((SaveState)SaveManager.LoadSave()).objects.Select(o => o.type).OrderBy(t => t));
    }

    [Fact]
    public void WithNoSaveFileTheMinusKeyLeavesTheGameAsItWas()
    {
        Play.Boot("Blueland");
        GameObject player = GameObject.Find("Player");
        File.Delete(Path.Combine(Application.dataPath, "DETERMINATION.save"));
        Play.Tap(KeyCode.Minus);
        Play.Frames(100);
        Assert.Equal("Blueland", SceneManager.GetActiveScene().name);
        // The same player object survives, so no reload took place.
        Assert.True(player != null);
    }

    [Fact]
    public void NextLevelCountsUpClearsTheStoredObjectsAndSavesTheNewLevelOnceItIsIn()
    {
        Play.Boot("Hub");
        GameObject.Find("Player").transform.position = new Vector3(5f, -2f);
        Play.Tap(KeyCode.Equals);
        Play.Tap(KeyCode.Alpha1);
        var state = (SaveState)SaveManager.save;
        // Alpha1 sets level 4 and clears the objects at once, before the scene loads.
        Assert.Equal(4, state.level);
        Assert.Empty(state.objects);
        Play.Until(() => SceneManager.GetActiveScene().name == "Blueland");
        Play.Frames(100);
        Assert.Equal(4, ((SaveState)SaveManager.LoadSave()).level);
        // The save written once Blueland is in has the player at the level's start, x 0, not the
        // Hub's 5.
        Assert.Equal(0f, Saved("Player").x, 1);

        // A save that can't be written (a folder holds its name) doesn't hold the next level back.
        string file = Path.Combine(Application.dataPath, "DETERMINATION.save");
        File.Delete(file);
        // A folder at the file's path makes the write fail.
        Directory.CreateDirectory(file);
        Play.Tap(KeyCode.Alpha2);
        Play.Until(() => SceneManager.GetActiveScene().name == "Greenland");
        Play.Until(() => OverlayManager.instance.fade.canvasRenderer.GetAlpha() <= 5f);
    }

    [Fact]
    public void AVolumeChangedInTheMenuIsWrittenWhenTheStartDialogIsAnsweredAndKeptForTheNextStart()
    {
        Play.Boot("Menu");
        Program.Command("set", "MusicVolume", "4");
        Program.Command("press", "Play");
        Play.Frames(5);
        Program.Command("press", "Yes");
        // The volume is written to the file when Yes is pressed.
        Assert.Equal(4, ((PlayerPrefs)PrefManager.LoadPrefs()).volume);
        Play.Boot(null, Application.dataPath);
        Assert.Equal(4, PrefManager.getPlayerPrefs().volume);

        // Preferences that can't be written (here a folder holds their name) don't stop the answer.
        Play.Boot("Menu");
        string prefs = Path.Combine(Application.dataPath, "PlayerPreferences.pref");
        File.Delete(prefs);
        Directory.CreateDirectory(prefs);
        Program.Command("press", "Play");
        Play.Frames(5);
        Program.Command("press", "Yes");
        Play.Until(() => SceneManager.GetActiveScene().name == "Hub");
    }
}
