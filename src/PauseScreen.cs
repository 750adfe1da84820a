/*
 * Pause panel that stops time while enabled and restarts it when disabled, keeping keyboard focus
 * on the last control used. Restart and Menu restart time, start a scene change through
 * LoadManager and hide the panel; colors and resetColor tint the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PauseScreen : MonoBehaviour
{
    public GameObject lastselect;

    private EventSystem eventSystem;
    private GameObject lastthing;

    public Image panel;
    /// <summary>
    /// Channels are given as 0–255 values divided by 255, since Color takes values from 0 to 1.
    /// </summary>
    private Color betterRed = new Color(151f/255f,24f/255f,23f/255f);
    private Color betterGreen = new Color(123f/255f,219f/255f,69f/255f);
    private Color betterBlue = new Color(0f,166f/255f,172f/255f);

    /// <summary>
    /// Awake runs before the first OnEnable, so eventSystem is already set here; the selection at
    /// the moment of pausing is kept in lastthing.
    /// </summary>
    void OnEnable() {
        Time.timeScale = 0f;
        lastthing = EventSystem.current.currentSelectedGameObject;
        eventSystem.SetSelectedGameObject(null);
        eventSystem.SetSelectedGameObject(lastselect, new BaseEventData(eventSystem));
        // Selection is set now and again after 0.01 realtime seconds.
        StartCoroutine("delaySelect");
    }

    void OnDisable() {
        Time.timeScale = 1f;
        eventSystem.SetSelectedGameObject(null);
    }

    void Awake() {
        eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
    }

    private IEnumerator delaySelect() {
        yield return new WaitForSecondsRealtime(0.01f);
        eventSystem.SetSelectedGameObject(null);
        eventSystem.SetSelectedGameObject(lastselect, new BaseEventData(eventSystem));
    }

    void Update() {

        // Pauses again each frame while the panel is open.
        if (Time.timeScale > 0) {
            Time.timeScale = 0f;
        }

        if (EventSystem.current.currentSelectedGameObject == null) {
            // If the selection is lost, any arrow, WASD, Space or Return key, or a held vertical
            // axis, restores it; otherwise lastselect keeps following the current selection.
            if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || 
                    Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) ||
                    Input.GetAxisRaw("Vertical") != 0 || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.A) ||
                    Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D))
            {
                eventSystem.SetSelectedGameObject(null);
                eventSystem.SetSelectedGameObject(lastselect, new BaseEventData(eventSystem));
            }
        } else {
            lastselect = EventSystem.current.currentSelectedGameObject;
        }
    }

    public void PressRestart() {
        Time.timeScale = 1f;
        // Restarts the current scene by name; hiding the panel also runs OnDisable.
        LoadManager.instance.changeScene(LoadManager.getCurrentScene());
        this.gameObject.SetActive(false);
    }

    public void PressMenu() {
        Time.timeScale = 1f;
        LoadManager.instance.changeScene("Menu");
        this.gameObject.SetActive(false);
    }

    public void colors(int color) {
        switch (color) {
            case 0: // red
                panel.canvasRenderer.SetColor(betterRed);
                break;
            case 1: // green
                panel.canvasRenderer.SetColor(betterGreen);
                break;
            case 2:
                panel.canvasRenderer.SetColor(betterBlue);
                break;
            // Any other value falls back to blue, as case 2 does.
            default: // should never reach default. default to blue if need be
                panel.canvasRenderer.SetColor(betterBlue);
                break;
        }


    }
    // on disable, reset it's color
    public void resetColor() {
        panel.canvasRenderer.SetColor(Color.white);
    }
}
