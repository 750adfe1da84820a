/*
 * Destroys its game object the given number of seconds after Start.
 */
using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour {

    public float seconds;
	// Use this for initialization
	void Start () {
        Invoke("Explotar", seconds);
    }
	
	void Explotar () {
        Destroy(this.gameObject);
	}
}
