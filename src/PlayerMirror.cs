/*
 * Each physics step, places this object dist units from the player toward the cursor (0.2 lower)
 * and rotates it to face the cursor, using the same math as the pulse effect. A
 * ShooterBaddieProjectile that touches it is sent toward the cursor by reflect.
 */
using UnityEngine;

public class PlayerMirror : MonoBehaviour {

	public GameObject player;
	public float dist;

	public Vector3 mouse;

	void Start() {
		player = GameObject.Find ("Player");
	}

	void FixedUpdate () {
		Vector3 mposition = Input.mousePosition;
		Vector3 wposition = Camera.main.ScreenToWorldPoint(mposition);
		if (player == null)
			player = GameObject.Find ("Player");
		Vector2 p = player.transform.position;
		float degree = Mathf.Atan2 (p.y - wposition.y, p.x - wposition.x) + Mathf.PI;
		transform.position=new Vector2(p.x+Mathf.Cos(degree)*dist,p.y+Mathf.Sin(degree)*dist-0.2f);

		transform.rotation =  Quaternion.Euler(new Vector3(0, 0,((Mathf.Atan2 (wposition.y-p.y,wposition.x-p.x)*180f/Mathf.PI)+90)));
	}

	void OnCollisionEnter2D(Collision2D other) {
		if (other.gameObject.GetComponent<ShooterBaddieProjectile> () != null) {
			other.gameObject.GetComponent<ShooterBaddieProjectile> ().reflect ();
		}
	}

}
