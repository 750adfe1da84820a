/*
 * Casts the same foot ray as PlayerController. When that ray finds a MovingPlatform-tagged
 * collider whose centre is below this object, the object is moved by the platform's last-step
 * displacement. That displacement comes from a MovingPlatform in the collider's parents, or else
 * from its MPOther.
 */
using UnityEngine;

public class StayOnMovingPlatform : MonoBehaviour {

	public float charWidth;
	public float distToGround;

	/// <summary>
	/// Unlike the player's mask, this one does not skip layers 14 and 16.
	/// </summary>
	int layermask = ~(1 << 8 | 1 << 9 | 1 << 13);

	void FixedUpdate() {
		RaycastHit2D hit = Physics2D.Raycast (new Vector2 (transform.position.x - charWidth / 2f, transform.position.y - distToGround), Vector2.right, charWidth, layermask);

		if (hit.collider != null && hit.collider.gameObject.tag == "MovingPlatform") {
			if (transform.position.y > hit.collider.gameObject.transform.position.y) {
				MovingPlatform mp = hit.collider.gameObject.GetComponentInParent<MovingPlatform> ();
				Vector2 spd = Vector2.zero;
				if (mp == null) {
					MPOther mpo = hit.collider.gameObject.GetComponent<MPOther> ();
					spd = mpo.getSpeed ();
				} else {
					spd = mp.getSpeed ();
				}
				transform.position = new Vector3 (transform.position.x + spd.x, transform.position.y + spd.y, 0);
			}
		}
	}

}
