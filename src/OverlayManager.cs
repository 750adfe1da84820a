using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// tracks player's current resources
// also tracks time of current level if in level
// controls fading between scenes
// as this is to be used by multiple other classes, it is accessed 
// through a singleton
// it should persist throughout the entire game
public class OverlayManager : MonoBehaviour
{
    /// <summary>
    /// Singleton that persists across scenes. Later copies destroy their whole object.
    /// </summary>
    public static OverlayManager instance;

    public Image fade;

    public Image life;
    public Image stam;

    public GameObject pause;

    void Awake()
    {
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad (this);
            // this.gameObject isolates the game object this monoscript is attached to
            // along with its children
            this.gameObject.GetComponent<Canvas>().worldCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

            // disable crystals in the menu / any scene
            if (LoadManager.getCurrentScene() == "Menu" || LoadManager.getCurrentScene() == "LoadingScreen" || 
                    LoadManager.getCurrentScene() == "Victory") {
                toggleCrystals(false);
            }
        }
        else if (this != instance) {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Escape or P toggles pause, but only in gameplay scenes.
    /// </summary>
    void Update() {
        if (LoadManager.getCurrentScene() != "Menu" && LoadManager.getCurrentScene() != "LoadingScreen" && LoadManager.getCurrentScene() != "Victory") {
            
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P)) {
                if (pause.activeSelf) {
                    pause.SetActive(false);
                } else {
                    pause.SetActive(true);
                }
            }
        }
    }

    // load screen uses this to kick things off
    public void init() {
        // Fades use a 0 to 255 alpha scale. This starts fully black and fades out.
        fade.canvasRenderer.SetAlpha(255f);
        StartCoroutine(fadeOut());
    }

    /// <summary>
    /// Crystals are hidden through renderer alpha, so they stay active.
    /// </summary>
    public void toggleCrystals(bool b) {
        if (b) {
            life.canvasRenderer.SetAlpha(1f);
            stam.canvasRenderer.SetAlpha(1f);
        } else {
            life.canvasRenderer.SetAlpha(0f);
            stam.canvasRenderer.SetAlpha(0f);
        }
    }

    public IEnumerator fadeIn() {
        // set camera to blackscreen whenever loading screen is used
        // in case fadeout got interrupted, which would set the camera to null
        if (fade.canvas.worldCamera == null) {
            fade.canvas.worldCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        }

        // Alpha is set to 0, 25, up to 250: 11 steps of 0.02 s real time, so it also runs while
        // paused.
        float idx = 0f;
        while (fade.canvasRenderer.GetAlpha() < 250f)
        {
            yield return new WaitForSecondsRealtime(0.02f);
            fade.canvasRenderer.SetAlpha(idx);
            idx += 25f;
        }
    }

    public IEnumerator fadeOut() {
        // set camera to blackscreen whenever loading screen is used
        // in case fadeout got interrupted, which would set the camera to null
        if (fade.canvas.worldCamera == null) {
            fade.canvas.worldCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        }

        // Alpha is set to 255, 230, down to 5 in 11 steps.
        float idx = 255f;
        while (fade.canvasRenderer.GetAlpha() > 5f)
        {
            yield return new WaitForSecondsRealtime(0.02f);
            fade.canvasRenderer.SetAlpha(idx);
            idx -= 25f;
        }
    } 

    public IEnumerator whiteIn() {
        // The fade image turns white before fading in.
        fade.color = new Color(1f, 1f, 1f, 0.01f);
        yield return StartCoroutine(fadeIn());
    }

    public IEnumerator whiteOut() {
        yield return StartCoroutine(fadeOut());
        // The fade image goes back to black so later transitions stay black.
        fade.color = new Color(0f, 0f, 0f, 0.01f);
    }
}
