/*
 * A modal dialog that pauses the game by setting Time.timeScale to 0 in Awake and every Update,
 * and keeps keyboard focus on one of its buttons. buttonType picks the layout: 1 shows one OK
 * button, 2 pages through texts with Back and Next, and any other value keeps the yes/no buttons,
 * which save preferences and load mainGame or tutorial through ButtonScripts. Every way of closing
 * ends in delayTime, which restores the time scale and destroys the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ModalWindow : MonoBehaviour
{
    GameObject window;
    /// <summary>
    /// Read in Start and in every Update, so callers set it right after instantiating, before Start
    /// runs.
    /// </summary>
    public int buttonType; 

    public GameObject yesNo;
    public GameObject ok;
    public GameObject backNext;

    public Button yes;
    public Button okButt;
    public Button next;
    public Button back;

    public string mainGame;
    public string tutorial;

    Text winText;
    ButtonScripts btnS;

    EventSystem eventSystem;

    /// <summary>
    /// Index of the shown page in texts; pages run 0 to maxWinIdx, and going past maxWinIdx closes
    /// the window.
    /// </summary>
    private int multWinIdx;
    public int maxWinIdx;

    public string[] texts;

    /// <summary>
    /// In paged mode, the button that gets focus back when the selection is lost.
    /// </summary>
    private GameObject last;

    // Awake is called when the script instance is loaded
    void Awake()
    {
        window = this.gameObject;

        winText = this.gameObject.GetComponentInChildren<Text>();

        // btnS is looked up only when a ButtonManager object exists in the scene.
        if (GameObject.Find("ButtonManager") != null) {
            btnS = GameObject.Find("ButtonManager").GetComponent<ButtonScripts>();
        }

        eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();

        // Pausing in Awake stops the game from the moment the window is instantiated, before
        // Start.
        Time.timeScale = 0f;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (buttonType == 1) {
            yesNo.SetActive(false);
            ok.SetActive(true);
            // Focus is set after a short realtime wait; a scaled WaitForSeconds would never end
            // while timeScale is 0.
            StartCoroutine("delayFocus", okButt.gameObject);
        } else if (buttonType == 2) {
            yesNo.SetActive(false);
            backNext.SetActive(true);

            multWinIdx = 0;

            StartCoroutine("delayFocus", next.gameObject);
        } else {
            StartCoroutine( delayFocus(yes.gameObject) );
        }
    }

        private IEnumerator delayFocus(GameObject o) {
        yield return new WaitForSecondsRealtime(0.01f);
        // The selection is cleared first so that setting it again counts as a new selection.
        eventSystem.SetSelectedGameObject(null);
        eventSystem.SetSelectedGameObject(o, new BaseEventData(eventSystem));
    }

    void Update() {
        // Applied again every frame, so anything that resets the time scale can't unpause the game
        // while the window is open.
        Time.timeScale = 0f;
        if (buttonType == 1) {
            if (EventSystem.current.currentSelectedGameObject == null) {
                if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.DownArrow)) {
                    eventSystem.SetSelectedGameObject(null);
                    eventSystem.SetSelectedGameObject(okButt.gameObject, new BaseEventData(eventSystem));
                }
            }
        }

        if (buttonType == 2) {

            // If the selection is lost, a navigation key or Space puts focus back on the last
            // button; otherwise the current selection is remembered.
            if (EventSystem.current.currentSelectedGameObject == null &&
                    (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.DownArrow))) {
                eventSystem.SetSelectedGameObject(null);
                eventSystem.SetSelectedGameObject(last, new BaseEventData(eventSystem));
            } else {
                last = EventSystem.current.currentSelectedGameObject;
            }

            // On the first page, focus is forced onto Next every frame and Back is disabled.
            if (multWinIdx == 0) {
                last = next.gameObject;
                eventSystem.SetSelectedGameObject(null);
                eventSystem.SetSelectedGameObject(next.gameObject, new BaseEventData(eventSystem));
                back.interactable = false;
            } else {
                back.interactable = true;
            }

            // With three texts, maxWinIdx is 2, so pressing Next on page 2 makes the index 3 and
            // closes the window.
            if (multWinIdx > maxWinIdx) {
                StartCoroutine("delayTime");
            } else {
                winText.text = texts[multWinIdx];
            }
        }
    }

    private void updatePPrefs() {
        PrefManager.SavePrefs();
    }

    // setter method that can be accessed by other scripts when this gameobject is instantiated
    public void setText(string txt) {
        winText.text = txt;
    }

    /// <summary>
    /// Saves preferences, restarts time and loads mainGame, then closes the window.
    /// </summary>
    public void PressYes() {
        updatePPrefs();
        Time.timeScale = 1f;
        btnS.loadGame(mainGame);
        // need to manually set time since scenes are resetting on load and timeScale seems to always get reset
        StartCoroutine("delayTime");
    }

    public void PressNo() {
        updatePPrefs();
        Time.timeScale = 1f;
        btnS.loadGame(tutorial);
        StartCoroutine("delayTime");
    }

    public void PressOk()
    {
        StartCoroutine("delayTime");
    }

    /// <summary>
    /// Uses a realtime wait because the scaled clock is stopped; it then restores time, clears the
    /// selection and destroys the window.
    /// </summary>
    private IEnumerator delayTime() {
        Debug.Log("delayTime started");
        yield return new WaitForSecondsRealtime(0.01f);
        Debug.Log("Wait over");
        Time.timeScale = 1f;
        eventSystem.SetSelectedGameObject(null);
        Destroy(window);
    }

    /// <summary>
    /// Back is disabled on page 0, so returning to it moves focus to Next; on any other page focus
    /// stays on Back.
    /// </summary>
    public void PressBack() {
        multWinIdx--;
        if (multWinIdx == 0) {
            last = next.gameObject;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.SetSelectedGameObject(next.gameObject, new BaseEventData(eventSystem));
        } else {
            eventSystem.SetSelectedGameObject(null);
            eventSystem.SetSelectedGameObject(back.gameObject, new BaseEventData(eventSystem));
        }
    }

    public void PressNext() {
        multWinIdx++;
        eventSystem.SetSelectedGameObject(null);
        eventSystem.SetSelectedGameObject(next.gameObject, new BaseEventData(eventSystem));
    }
}
