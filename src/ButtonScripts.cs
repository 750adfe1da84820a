using UnityEngine;

/// <summary>
/// The "ButtonManager" object's handlers for the menu's buttons.
/// </summary>
public class ButtonScripts : MonoBehaviour
{
    public void loadGame(string scene)
    {
        LoadManager.instance.changeScene(scene);
    }
}
