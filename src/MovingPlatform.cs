/*
 * Moves this object along its waypoints in a coroutine, blending from each point to the next, and
 * records how far it moved in each physics step so riders can follow it. Two-way platforms start
 * moving in Start. One-way platforms start the first time the player comes within 10 units.
 * Transition moves the platform only when CameraController.curLevel is at least reqLevel;
 * otherwise it ends after one frame.
 */
using UnityEngine;
using System.Collections;

public class MovingPlatform : MonoBehaviour {
	public Vector3[] waypoints;
	public bool oneWay = false;
	public int numWaypoints=0;
	GameObject player;
	public float transitionDurationPerUnit = 1f;
	private Vector3 prevPos = Vector3.zero;
	private Vector3 spd;
	private bool up=true;
	bool triggered;
	public int curWaypoint=0;
	public float t;
	public int reqLevel;

	void Awake() {
		// Seeding prevPos here makes the first spd zero rather than the whole starting position.
		prevPos = transform.position;
	}

	void Start () {
		player = GameObject.Find ("Player");

		triggered = false;

		// With fewer than two waypoints the platform never moves, and numWaypoints keeps its
		// inspector value.
		if (waypoints.Length > 1) {
			numWaypoints = waypoints.Length;
			if (!oneWay)
				StartCoroutine (Transition ());
		}
	}
	
	void FixedUpdate() {
		// Displacement over the last physics step; getSpeed hands it to StayOnMovingPlatform.
		spd = transform.position - prevPos;
		prevPos = transform.position;

		if (player == null) {
			player = GameObject.Find ("Player");
		} else {
			if (!triggered && oneWay) {
				if (Vector2.Distance (transform.position, player.transform.position) < 10) {
					triggered = true;
					curWaypoint = 0;
					StartCoroutine (Transition ());
				}
			}
		}
	}


	IEnumerator Transition() {
		if (CameraController.curLevel >= reqLevel) {
			t = 0;
			curWaypoint = 0;

			up = true;
			while (true) {
				Vector3 cur;
				Vector3 next;
				if (up == true) {
					cur = waypoints [curWaypoint];
					next = waypoints [curWaypoint + 1];
				} else {
					cur = waypoints [curWaypoint];
					next = waypoints [curWaypoint - 1];
				}
				// Each segment takes transitionDurationPerUnit × its length in seconds at time
				// scale 1. For example, with 1 second per unit and points 4 apart, t grows by
				// deltaTime/4.
				t += (Time.deltaTime)*(Time.timeScale/(this.transitionDurationPerUnit*Vector3.Distance(cur, next)));	
				if(t>1.0f){
					t = 1.0f;
				}
				transform.position = Vector3.Lerp(cur, next, t);
				if(t>=1.0f){
					t = 0.0f;
					if (up == true)
						curWaypoint++;
					else
						curWaypoint--;
				// Reaching the last index turns the platform back, and reaching index 0 turns it
				// forward again.
				if (curWaypoint == numWaypoints - 1)
					up = false;
				if (curWaypoint == 0)
					up = true;
			}
				// A one-way platform does not travel back: it resets to index 0, so on the next
				// frame it is placed at the first waypoint again.
				if (up == false && oneWay) {
					up = true;
					curWaypoint = 0;
				}
				yield return 0;
			}
		} else
			yield return 0;
	}

	public Vector2 getSpeed(){
		return new Vector2(spd.x, spd.y);
	}
}
