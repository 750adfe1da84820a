/*
 * Moves along dir at speed and damages a player it collides with. reflect re-aims it, as a unit
 * vector, at the cursor. Once reflected, coming within 0.75 of its creator destroys both.
 */
using UnityEngine;

public class ShooterBaddieProjectile : MonoBehaviour {

	public float speed;
	public Vector2 dir;
	bool hasReflected;

	public GameObject creator;

	void Start() {
		// Layer 16 is left out of the player's ground and wall rays.
		gameObject.layer = 16;
		hasReflected = false;
	}

	void FixedUpdate () {
		// Translate works in local space by default, so dir is turned by the projectile's
		// rotation.
		transform.Translate (dir * speed * Time.fixedDeltaTime);
		if (hasReflected && creator != null && Vector2.Distance (transform.position, creator.transform.position) < 0.75f) {
			Destroy (creator);
			Destroy (gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D other) {
		if (other.gameObject.GetComponent<PlayerController> () != null) {
			other.gameObject.GetComponent<PlayerController> ().takeDamage (1);
		}
	}

	public void reflect() {
		Vector3 mposition = Input.mousePosition;
		Vector3 wposition = Camera.main.ScreenToWorldPoint(mposition);
		Vector2 vec = (Vector2)wposition - (Vector2)transform.position;
		vec /= vec.magnitude; //normalize vector
		dir = vec;
		hasReflected = true;
	}

}
