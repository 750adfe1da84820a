/*
 * Holds the multiplier onGround applies to jumpSpeed when the player lands on a Spring-tagged
 * collider.
 */
using UnityEngine;

public class Spring : MonoBehaviour {

	public float springFactor;

}
