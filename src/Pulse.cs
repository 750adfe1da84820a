/*
 * Plays the frames, moving one frame on every 3 physics steps and holding on the last, while
 * drifting along movementDir. Past the halfway frame, alpha drops by 0.12 each step; starting from
 * 1 it is below zero after 9 steps, and the object is destroyed on the 10th.
 */
using UnityEngine;

public class Pulse : MonoBehaviour {
	public Sprite[] frames;

	SpriteRenderer spr;

	int counter;
	public int frame;

	public Vector2 movementDir;

	float moveSpd = 6f;

	void Start () {
		frame = 0;
		counter = 3;
		// Replaces the field's starting value of 6.
		moveSpd = 9;
		spr=GetComponent<SpriteRenderer> ();
	}
	
	void FixedUpdate () {
		transform.Translate (movementDir * moveSpd * Time.fixedDeltaTime);
		counter--;
		spr.sprite = frames [frame];
		if (counter == 0) {
			counter = 3;
			if(frame<frames.Length-1)
				frame++;
		}
		if (frame > frames.Length / 2) {
			Color clr = spr.color;
			if (clr.a > 0f) {
				clr.a -= 0.12f;
				spr.color = clr;
			} else {
				Destroy (gameObject);
			}
		}
	}
}
