/*
 * Holds a reflective flag and a normal angle in degrees, which getRadians converts to radians.
 */
using UnityEngine;

public class Reflective : MonoBehaviour {

	public bool isReflective;
	public float normal;

	public float getRadians () {
		return Mathf.Deg2Rad * normal;
	}

}
