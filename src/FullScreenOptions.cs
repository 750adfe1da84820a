/*
 * Shows the window's current fullscreen state on the UI toggle named "Fullscreen" at start, and
 * applies the toggle's value back to the screen whenever fullscreenToggle is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullScreenOptions : MonoBehaviour
{
    Toggle fullscreen;

    // Start is called before the first frame update
    void Start()
    {
        fullscreen = GameObject.Find("Fullscreen").GetComponent<Toggle>();
        fullscreen.isOn = Screen.fullScreen;
    }

    public void fullscreenToggle() {
        if (fullscreen.isOn) {
            Screen.fullScreen = true;
            Debug.Log("fullscreen on");
        } else {
            Screen.fullScreen = false;
            Debug.Log("fullscreen off");
        }
    }
}
