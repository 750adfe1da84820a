/*
 * Shows the player's health on a UI Image, using the current HP as an index into the levels
 * sprites; e.g. HP 3 shows levels[3].
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeCryal : MonoBehaviour {


    public GameObject player;
    public Sprite[] levels;
	// Use this for initialization
	void Start () {
        player = GameObject.Find("Player");
	}
	
	void FixedUpdate () {
        if (player != null)
        {

            gameObject.GetComponent<Image>().sprite = levels[player.GetComponent<PlayerController>().HP];
        }
        else {
            player = GameObject.Find("Player");
        }
	}
}
