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
        for (int i = 0; i < 4; i++)
        {
            Play.Frames(24);
            Assert.Equal(seen.Last(), text.text);
            Play.Frames(1);
            seen.Add(text.text);
        }
        Assert.Equal(new[] { "Loading", "Loading.", "Loading..", "Loading...", "Loading" }, seen);
    }
}
