/*
 * Plays the clip on this object's AudioSource. A looping sound plays on; any other sound's object
 * is destroyed after destroySecs.
 */
using UnityEngine;

public class SFX : MonoBehaviour {

	public AudioClip sound;
	public bool loop;
	public float destroySecs;

	AudioSource aud;

	void Start () {
		aud = GetComponent<AudioSource> ();
		aud.clip = sound;
		if (!loop) {
			Invoke ("selfDestroy", destroySecs);
		} else {
			aud.loop = true;
		}
		aud.Play ();
	}

	public void selfDestroy () {
		Destroy (gameObject);
	}

}
