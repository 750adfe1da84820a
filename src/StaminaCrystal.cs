/*
 * Shows the canPulse sprite while the player's canPulse is 0 and cantPulse otherwise. While the
 * player is missing, it searches for it again each step.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaminaCrystal : MonoBehaviour {
	public GameObject player;
	public Sprite canPulse;
	public Sprite cantPulse;

	void Start () {
		player = GameObject.Find ("Player");
	}
	
	void FixedUpdate () {
		if (player != null) {
			if (player.GetComponent<PlayerController> ().canPulse == 0) {
				GetComponent<Image>().sprite = canPulse;
			} else {
				GetComponent<Image>().sprite = cantPulse;
			}
		} else {
			player = GameObject.Find ("Player");
		}
	}
}
