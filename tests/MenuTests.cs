/*
 * Drives the menu, its modal windows, the options, the pause overlay and the victory screen
 * through Program.Command. Each command is a verb (select, point, leave, press, submit or set)
 * with an optional target. The tests check text sizes, panel tints, the selected object, Time.time
 * and Time.timeScale. A highlighted entry's text grows from 50 to 60 and tints a panel. An open
 * window stops time until it closes. Scene changes are awaited through LoadingScreen, and each
 * test boots its own game first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The menu, its dialogs and options, the pause screen and the victory screen, driven by the
// example's UI commands.
public class MenuTests
{
    /// <summary>
    /// Channel values on a 0–255 scale, divided to Unity's 0–1 range. Tint compares the ToString
    /// forms, which round to three decimals, so float noise from the division cannot fail a check.
    /// </summary>
    static readonly Color Red = new Color(151f / 255f, 24f / 255f, 23f / 255f);
    static readonly Color Green = new Color(123f / 255f, 219f / 255f, 69f / 255f);
    static readonly Color Blue = new Color(0f, 166f / 255f, 172f / 255f);

    /// <summary>
    /// Sends one UI command without stepping a frame. A select with no target clears the selection,
    /// as the first test shows.
    /// </summary>
    static void Do(params string[] command) { Program.Command(command); }

    static void Tint(Color expected, string image)
    {
        Assert.Equal(expected.ToString(), Play.Find<Image>(image).canvasRenderer.GetColor().ToString());
    }

    static int Size(string text) { return Play.Find<Text>(text).fontSize; }

    static string Scene() { return SceneManager.GetActiveScene().name; }

    [Fact]
    public void MenuEntriesGrowTheirTextAndCycleThePanelsThenPutThemBack()
    {
        Play.Boot("Menu");
        Do("select", "Play");
        Play.Frames(10);
        Assert.Equal(60, Size("PlayText"));
        Tint(Green, "Panel4");
        // Clearing the selection puts PlayText back to 50 and Panel4 back to white.
        Do("select");
        Play.Frames(10);
        Assert.Equal(50, Size("PlayText"));
        Tint(Color.white, "Panel4");

        // Point and leave act as the pointer entering and leaving an entry. Controls tints Panel0
        // blue while pointed.
        Do("point", "Controls");
        Play.Frames(10);
        Assert.Equal(60, Size("ControlsText"));
        Tint(Blue, "Panel0");
        Do("leave", "Controls");
        Play.Frames(10);
        Assert.Equal(50, Size("ControlsText"));
        Tint(Color.white, "Panel0");

        Do("select", "Credits");
        Play.Frames(10);
        Tint(Red, "Panel2");
        // Submit on the selected Credits entry drops both its size and the selection at once, with
        // no frame stepped. Press on a pointed entry does the same.
        Do("submit");
        Assert.Equal(50, Size("CreditsText"));
        Assert.Null(EventSystem.current.currentSelectedGameObject);
        Do("point", "Play");
        Assert.Equal(60, Size("PlayText"));
        Do("press", "Play");
        Assert.Equal(50, Size("PlayText"));
    }

    [Fact]
    public void AnOkWindowShowsItsTextAndHoldsTimeUntilOk()
    {
        Play.Boot("Menu");
        Do("press", "Credits");
        Play.Frames(2);
        Assert.Equal("Made by the team", Play.Find<Text>("WindowText").text);
        Assert.NotNull(GameObject.Find("OK"));
        Assert.Null(GameObject.Find("Yes"));
        // Time.time does not advance over 10 frames while the window is open.
        float time = Time.time;
        Play.Frames(10);
        Assert.Equal(time, Time.time);
        Do("select");
        // With nothing selected, one Up arrow tap puts the selection on OK.
        Play.Tap(KeyCode.UpArrow);
        Assert.Same(GameObject.Find("OK"), EventSystem.current.currentSelectedGameObject);
        // After OK the window clone is gone within two frames, and time moves again the frame
        // after.
        Do("press", "OK");
        Play.Frames(2);
        Assert.Null(GameObject.Find("ModalWindow(Clone)"));
        Play.Frames(1);
        Assert.True(Time.time > time);
    }

    /// <summary>
    /// Play asks whether to skip the tutorial while timeScale is 0. Yes leads to Hub and No to
    /// Tutorial0, both through LoadingScreen, and timeScale is 1 again afterwards.
    /// </summary>
    [Theory]
    [InlineData("Yes", "Hub")]
    [InlineData("No", "Tutorial0")]
    public void TheYesNoWindowGoesToTheMainGameOrTheTutorial(string button, string scene)
    {
        Play.Boot("Menu");
        Do("press", "Play");
        Play.Frames(2);
        Assert.Equal("Skip the tutorial?", Play.Find<Text>("WindowText").text);
        Assert.Equal(0f, Time.timeScale);
        Do("press", button);
        Play.Until(() => Scene() == "LoadingScreen");
        Play.Until(() => Scene() == scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void APagedWindowStepsThroughItsPagesAndClosesAfterTheLast()
    {
        Play.Boot("Menu");
        Do("press", "Controls");
        Play.Frames(2);
        Text text = Play.Find<Text>("WindowText");
        Assert.Equal("A and D walk, W jumps", text.text);
        // On the first page Back is not interactable, and pressing it leaves the text unchanged.
        Assert.False(Play.Find<Button>("Back").interactable);
        Do("press", "Back");
        Play.Frames(1);
        Assert.Equal("A and D walk, W jumps", text.text);
        Do("press", "Next");
        Play.Frames(1);
        Assert.Equal("The mouse aims the mirror", text.text);
        Assert.True(Play.Find<Button>("Back").interactable);
        Do("press", "Back");
        Play.Frames(1);
        Assert.Equal("A and D walk, W jumps", text.text);
        // From page one, three Next presses close the window: two pages on and one past the last.
        // Time runs again afterwards.
        for (int i = 0; i < 3; i++) Do("press", "Next");
        Play.Frames(3);
        Assert.Null(GameObject.Find("ModalWindow(Clone)"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void OptionsShowAndSetTheVolumeScreenModeAndResolution()
    {
        Play.Boot("Menu");
        Assert.Equal(10f, Play.Find<Slider>("MusicVolume").value);
        // The saved volume keeps only the whole part of the slider value: 7.6 gives 7 and 4.9
        // gives 4.
        Do("set", "MusicVolume", "7.6");
        Assert.Equal(7, PrefManager.getPlayerPrefs().volume);
        Do("set", "SFXVolume", "4.9");
        Assert.Equal(4, PrefManager.getPlayerPrefs().volume);

        Assert.False(Play.Find<Toggle>("Fullscreen").isOn);
        Do("set", "Fullscreen", "1");
        Assert.True(Screen.fullScreen);

        Dropdown res = Play.Find<Dropdown>("Resolution");
        // The options compare as the listed resolutions. Index 2, 1920x1080, is the start value,
        // and index 1 takes effect after one engine step as 1600x900, still fullscreen.
        Assert.Equal(new[] { "1280x720", "1600x900", "1920x1080", "1920x1200", "2560x1080" }, res.options);
        Assert.Equal(2, res.value);
        Do("set", "Resolution", "1");
        Engine.Step();
        Assert.Equal((1600, 900, true), (Screen.width, Screen.height, Screen.fullScreen));
        Do("select", "Resolution");
        // Selecting the dropdown moves Duck to -2.7,-1.7.
        Assert.True(new Vector2(-2.7f, -1.7f) == (Vector2)GameObject.Find("Duck").transform.position);

        // After a reload, both sliders read the saved 4 and the music source plays at 4 / 10 =
        // 0.4.
        SceneManager.LoadScene("Menu");
        Play.Frames(2);
        Assert.Equal(4f, Play.Find<Slider>("MusicVolume").value);
        Assert.Equal(4f, Play.Find<Slider>("SFXVolume").value);
        Assert.Equal(0.4f, Play.Find<AudioSource>("MusicPlayer").volume);
    }

    [Fact]
    public void AMenuStartAtAnotherShapeSetsTheScreenTo16By9AndShowsTheWholeView()
    {
        Play.Boot("Menu");
        // Index 3 is 1920x1200, a 16:10 shape. After a reload the screen is 1920x1080 and the
        // camera rect spans the whole view, formatted to three places so float noise does not
        // matter.
        Do("set", "Resolution", "3");
        SceneManager.LoadScene("Menu");
        Play.Frames(2);
        Rect view = Camera.main.rect;
        Assert.Equal("0 0 1 1", $"{view.x:0.###} {view.y:0.###} {view.width:0.###} {view.height:0.###}");
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
    }

    [Fact]
    public void EscOrPPausesALevelWithTimeStillAndItsEntriesColourThePanel()
    {
        Play.Boot("Menu");
        GameObject pause = OverlayManager.instance.pause;
        // In the menu, Escape leaves the pause overlay hidden; it opens only in a level.
        Play.Tap(KeyCode.Escape);
        Assert.False(pause.activeSelf);

        Play.Go("Blueland");
        Play.Tap(KeyCode.Escape);
        Play.Frames(2);
        Assert.True(pause.activeSelf);
        // The overlay opens with Restart highlighted: red panel and red text at 60. Selecting Menu
        // turns the panel green and puts Restart back to white at 50.
        Tint(Red, "PausePanel");
        Assert.Equal((Red.ToString(), 60), (Play.Find<Text>("RestartText").color.ToString(), Size("RestartText")));
        Do("select", "Menu");
        Tint(Green, "PausePanel");
        Assert.Equal((Color.white.ToString(), 50), (Play.Find<Text>("RestartText").color.ToString(), Size("RestartText")));
        float time = Time.time;
        Play.Frames(10);
        Assert.Equal(time, Time.time);
        // P closes the overlay at once, and time advances again one frame later.
        Play.Tap(KeyCode.P);
        Assert.False(pause.activeSelf);
        Play.Frames(1);
        Assert.True(Time.time > time);
    }

    [Theory]
    [InlineData("Restart", "Blueland")]
    [InlineData("Menu", "Menu")]
    public void PauseEntriesRestartOrGoToTheMenuThroughTheTransition(string entry, string scene)
    {
        Play.Boot("Blueland");
        Play.Tap(KeyCode.P);
        Play.Frames(2);
        // Pressing an entry hides the overlay before the transition starts. Restart reloads
        // Blueland and Menu loads Menu, and timeScale is 1 afterwards.
        Do("press", entry);
        Assert.False(OverlayManager.instance.pause.activeSelf);
        Play.Until(() => Scene() == "LoadingScreen");
        Play.Until(() => Scene() == scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AClickOnTheVictoryScreenGoesToTheMenu()
    {
        Play.Boot("Victory");
        // One click suffices; Until fails if Menu is not reached within 2000 frames.
        Play.Click();
        Play.Until(() => Scene() == "Menu");
    }
}
