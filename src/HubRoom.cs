/*
 * Each physics step, picks the hub sprite from the static current level: grey up to level 1, one
 * sprite each for levels 2 and 3, and the last for anything higher.
 */
using UnityEngine;

public class HubRoom : MonoBehaviour {

    public Sprite grey;
    public Sprite justBlue;
    public Sprite blueGreen;
    public Sprite blueGreenRed;

    private SpriteRenderer spr;
	// Use this for initialization
	void Start () {
        spr = GetComponent<SpriteRenderer>();
	}
	
	void FixedUpdate () {
        if (CameraController.curLevel <= 1)
        {
            spr.sprite = grey;
        }
        else if (CameraController.curLevel == 2)
        {
            spr.sprite = justBlue;
        }
        else if (CameraController.curLevel == 3)
        {
            spr.sprite = blueGreen;
        }
        else {
            spr.sprite = blueGreenRed;
        }
	}
}
