/*
 * Checks start-up and the managers that outlive scene loads. Covered are the loading screen's fade
 * and move to the menu, its dot text, sounds played by AudioManager, and the LoadManager,
 * OverlayManager, SaveManager and PrefManager, whose duplicates remove themselves. The frame
 * counts fix the timings at 25 frames per half second of dots and about 50 frames for a one-second
 * sound.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingScreenFadesInFromBlackAndMovesToTheMenuKeepingTheManagers()
    {
        Play.Boot();
        Image fade = OverlayManager.instance.fade;
        Engine.Step();
        // The fade starts fully black at 255. After 30 frames the Menu scene is in and alpha has
        // dropped to 5.
        Assert.Equal(255f, fade.canvasRenderer.GetAlpha());
        Play.Frames(30);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(5f, fade.canvasRenderer.GetAlpha());
        Assert.True(LoadManager.instance != null && OverlayManager.instance != null);
        Assert.NotNull(GameObject.Find("Overlay"));
    }

    [Fact]
    public void LoadingTextCyclesItsDotsEveryHalfSecondOfGameTime()
    {
        // Shown again while the managers live on, as during a level change, the screen stays.
        Play.Boot("Menu");
        SceneManager.LoadScene("LoadingScreen");
        Engine.Step();
        Text text = Play.Find<Text>("LoadingText");
        var seen = new System.Collections.Generic.List<string> { text.text };
        // Each dot state holds for 24 frames and changes on the 25th, the half second. After three
        // dots it cycles back to none.
        for (int i = 0; i < 4; i++)
        {
            Play.Frames(24);
            Assert.Equal(seen.Last(), text.text);
            Play.Frames(1);
            seen.Add(text.text);
        }
        Assert.Equal(new[] { "Loading", "Loading.", "Loading..", "Loading...", "Loading" }, seen);
    }

    [Fact]
    public void PlaySoundPlaysItsClipAtTheCameraUntilItsSecondsAreUp()
    {
        Play.Boot("Hub");
        AudioManager.instance.playSound(2, 1f, false);
        Engine.Step();
        AudioSource sound = Object.FindObjectsOfType<SFX>().Single().GetComponent<AudioSource>();
        Assert.True(sound.isPlaying);
        Assert.Equal("clip2", sound.clip.name);
        Assert.False(sound.loop);
        Assert.Equal(Camera.main.transform.position, sound.transform.position);
        // A one-second sound still exists after 49 frames and is gone after 51.
        Play.Frames(48);
        Assert.True(sound != null);
        Play.Frames(2);
        Assert.True(sound == null);
    }

    [Fact]
    public void ALoopingSoundReplacesTheLoopBeforeIt()
    {
        Play.Boot("Hub");
        AudioManager.instance.playSound(5, 1f, true);
        GameObject first = AudioManager.instance.loopingSound;
        // Starting a second looping sound destroys the first, leaving one SFX that loops clip6.
        AudioManager.instance.playSound(6, 1f, true);
        Play.Frames(100);
        Assert.True(first == null);
        SFX loop = Object.FindObjectsOfType<SFX>().Single();
        Assert.True(loop.GetComponent<AudioSource>().loop);
        Assert.Equal("clip6", loop.GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void ManagersLiveOnAndTheCopiesThatAScreenBringsRemoveThemselves()
    {
        Play.Boot("Menu");
        LoadManager load = LoadManager.instance;
        OverlayManager overlay = OverlayManager.instance;
        SaveManager save = SaveManager.instance;
        PrefManager prefs = PrefManager.instance;
        // Loading LoadingScreen again brings its own manager copies, yet one of each remains, and
        // it is the same instance as before.
        SceneManager.LoadScene("LoadingScreen");
        Play.Frames(2);
        Assert.Single(Object.FindObjectsOfType<LoadManager>());
        Assert.Single(Object.FindObjectsOfType<OverlayManager>());
        Assert.Single(Object.FindObjectsOfType<SaveManager>());
        Assert.Single(Object.FindObjectsOfType<PrefManager>());
        Assert.Same(load, LoadManager.instance);
        Assert.Same(overlay, OverlayManager.instance);
        Assert.Same(save, SaveManager.instance);
        Assert.Same(prefs, PrefManager.instance);
        Assert.True(load != null && overlay != null && save != null && prefs != null);
    }
}
