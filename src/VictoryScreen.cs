/*
 * Goes back to the Menu scene on any left mouse click.
 */
using UnityEngine;

public class VictoryScreen : MonoBehaviour {

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            LoadManager.instance.changeScene("Menu");
        }
    }
}
