/*
 * Highlights a menu entry while it is hovered or selected: its text font grows from 50 to 60 in
 * steps of 10 and shrinks back afterwards. It also tints either the main menu Background or the
 * PauseScreen, and Awake fixes which one by whether a Background object exists. The pointer and
 * selection handlers share isSelected, and each running coroutine checks it, so a grow or shrink
 * stops as soon as the state flips. Clicking or submitting resets the font and clears the
 * EventSystem selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectionPointer : MonoBehaviour
    , ISelectHandler
    , IPointerEnterHandler
    , IPointerExitHandler
    , IPointerClickHandler
    , ISubmitHandler
    , IDeselectHandler
{

    Text text;
    EventSystem eventSystem;

    public float pointerXAdjustment, pointerYAdjustment;


    bool isSelected;
    public bool hasWrapper;


    Background background;
    PauseScreen pauseScreen;


    bool pause;

    public int color;
    /// <summary>
    /// Indexed by color, so in pause mode color must be 0, 1 or 2.
    /// </summary>
    Color[] colors = new Color[] { new Color(.5921569f, .09411765f, .09019608f), new Color(.48235294f, .85882354f, .27058825f), new Color(.0f, .6509804f, .6745098f) };

    void Awake()
    {
        if (hasWrapper)
        {
            // With a wrapper, the Text is found from the parent, so it may belong to a sibling
            // rather than to this object.
            text = this.gameObject.transform.parent.gameObject.GetComponentInChildren<Text>();
        }
        else
        {
            text = GetComponentInChildren<Text>();
        }
        
        eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();

        // No Background object means this entry sits on the pause screen, and a PauseScreen object
        // must then exist.
        if (GameObject.Find("Background") == null)
        {
            pauseScreen = GameObject.Find("PauseScreen").GetComponent<PauseScreen>();
            pause = true;
        }
        else
        {
            background = GameObject.Find("Background").GetComponent<Background>();
        }

        isSelected = false;

    }

    IEnumerator selected()
    {
        if (pause)
        {
            pauseScreen.colors(color);
            text.color = colors[color];
        }
        else
        {
            background.colors();
        }

        // Starting from 50 this takes one step to 60; a size that is not a multiple of 10, such as
        // 55, steps past 60 to 65.
        while (text.fontSize < 60)
        {
            if (!isSelected) break;
            text.fontSize += 10;
            yield return new WaitForSeconds(.01f);
        }
    }

    IEnumerator deselected()
    {
        if (pause)
        {
            pauseScreen.resetColor();
            text.color = Color.white;
        }
        else
        {
            background.lastColor = -1;
            background.resetColor();
        }

        while (text.fontSize > 50)
        {
            if (isSelected) break;
            text.fontSize -= 10;
            yield return new WaitForSeconds(.01f);
        }
    }

    IEnumerator black()
    {
        float i = 0f;
        Color old = text.color;
        while (!isSelected && text.color != Color.black)
        {
            // Lerp clamps i at 1, so after about ten steps of 0.01 s the color reaches black and
            // the loop ends.
            text.color = Color.Lerp(old, Color.black, i);
            yield return new WaitForSeconds(.01f);
            i += .1f;
        }
    }

    IEnumerator white()
    {

        float i = 0f;
        Color old = text.color;
        while (isSelected && text.color != Color.white)
        {
            text.color = Color.Lerp(old, Color.white, i);
            yield return new WaitForSeconds(.01f);
            i += .1f;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isSelected = true;

        StartCoroutine(selected());
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isSelected = false;

        StartCoroutine(deselected());
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        text.fontSize = 50;

        if (!pause)
        {
            background.resetColor();
        }

        // Clearing the selection raises OnDeselect on the selected entry, which starts the shrink
        // back.
        eventSystem.SetSelectedGameObject(null);
    }

    public void OnSubmit(BaseEventData eventData)
    {
        text.fontSize = 50;

        if (!pause)
        {
            background.resetColor();
        }

        eventSystem.SetSelectedGameObject(null);
    }

    public void OnSelect(BaseEventData eventData)
    {
        isSelected = true;

        StartCoroutine(selected());
    }

    public void OnDeselect(BaseEventData eventData)
    {
        isSelected = false;

        StartCoroutine(deselected());

    }
}
