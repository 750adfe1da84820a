/*
 * When illuminated, recolours itself, then after two seconds records newLevel as the current level
 * and loads the named scene.
 */
using UnityEngine;

public class EndCrystal : MonoBehaviour {

    public string nextLevelName;
    public Color illuminationColor;
    public int newLevel;

    public void illuminate() {
        GetComponent<SpriteRenderer>().color = illuminationColor;
        Invoke("nextLevel", 2f);
    }

    void nextLevel() {
        CameraController.curLevel = newLevel;
        LoadManager.instance.changeScene(nextLevelName);
    }
}
