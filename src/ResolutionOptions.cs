/*
 * Fills the Resolution dropdown with the resolutions the display reports and preselects the one
 * that matches the current screen size. A chosen entry is applied together with the Fullscreen
 * toggle's state. Selecting this element also moves a Duck image beside it to act as a pointer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ResolutionOptions : MonoBehaviour, ISelectHandler, IDeselectHandler {

    Dropdown resolution;
    Text title;

    Resolution[] resolutions;

    Image duck;

    void Start()
    {
        resolution = GameObject.Find("Resolution").GetComponent<Dropdown>();
        title = resolution.gameObject.GetComponentInChildren<Text>();

        List<string> options = new List<string>();
        resolutions = Screen.resolutions;

        foreach(Resolution r in resolutions)
        {
            options.Add(r.width + "x" + r.height);
        }

        resolution.ClearOptions();
        resolution.AddOptions(options);

        // If several entries share the current size, for example at different refresh rates, the
        // last match is kept.
        for (int i = 0; i < resolutions.Length; i++)
        {
            if(Screen.width == resolutions[i].width && Screen.height == resolutions[i].height)
            {
                resolution.value = i;
            }
        }

        duck = GameObject.Find("Duck").GetComponent<Image>();
    }


    public void OnSelect(BaseEventData eventData)
    {
        Debug.Log(this.gameObject.name + " was selected");
        // The two-argument Vector3 sets z to 0, which places the duck 2.7 units left of this
        // element and 0.3 units up.
        duck.transform.position = new Vector3(this.transform.position.x - 2.7f, this.transform.position.y + 0.3f);
        duck.transform.localScale = new Vector3(1, 1, 1);
    }
    public void OnDeselect(BaseEventData eventData)
    {
        title.canvasRenderer.SetColor(new Color(1, 1, 1));
        Debug.Log(this.gameObject.name + "was deselected");
    }


    public void changeResolution()
    {
        // Dropdown indices line up with the resolutions array because the options were added in
        // the same order.
        Resolution res = resolutions[resolution.value];
        Screen.SetResolution(res.width, res.height, GameObject.Find("Fullscreen").GetComponent<Toggle>().isOn);
    }
}
