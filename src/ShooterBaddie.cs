/*
 * Enemy that fires a projectile when its cooldown is 0, the player is within shootDist and nothing
 * blocks the line of sight. The cooldown counts physics steps; the shooty sprite stays for the
 * first half of it. Facing follows the player's side when canFlip is set, and backWardsFlip
 * mirrors both the facing and the spawn offset.
 */
using UnityEngine;

public class ShooterBaddie : MonoBehaviour {
	public bool dead = false;
	int cooldown;
	public int maxCooldown;

	public GameObject player;

	public bool canFlip;
	public Sprite idle;
	public Sprite shooty;
	public bool backWardsFlip;
	public GameObject deathParticles;
	public GameObject projectile;
	public float shootDist;

	SpriteRenderer spr;

	int layermask = ~(1 << 8 | 1 << 9 | 1 << 10 | 1 << 11 | 1 << 13 | 1 << 14);

	void Start() {
		player = GameObject.Find ("Player");
		cooldown = 0;
		spr = GetComponent<SpriteRenderer> ();
	}

	void FixedUpdate() {

		if (cooldown > 0) {
			cooldown--;
			// For example, with maxCooldown 60 the shooty sprite stays while cooldown is 30 or
			// more and switches to idle below 30.
			if (cooldown < maxCooldown / 2) {
				spr.sprite = idle;
			}
		} else if (player == null) {
			player = GameObject.Find ("Player");
		} else {
			// The ray runs from the enemy to the player and is exactly as long as the gap between
			// them; any hit outside the masked layers blocks the shot.
			RaycastHit2D hit = Physics2D.Raycast (transform.position, (-1.0f * transform.position) + player.transform.position, Vector2.Distance(player.transform.position, transform.position), layermask);
			if (!hit && Vector2.Distance(player.transform.position, transform.position) < shootDist) {

				GameObject go = Instantiate (projectile);
				int m = 1;
				if (backWardsFlip)
					m = -1;
				if (canFlip) {
					if (spr.flipX) {
						// The projectile starts 0.45 up and 0.7 to the side; m = −1 flips both
						// offsets.
						go.transform.position = transform.position + (Vector3.up * 0.45f * m) + (Vector3.right * 0.7f * m);
					} else {
						go.transform.position = transform.position + (Vector3.up * 0.45f * m) + (Vector3.right * -1f * 0.7f * m);
					}
				} else {
					go.transform.position = transform.position + (Vector3.up * 0.3f);
				}
				// Records which enemy fired, on the projectile's BossProjectile component.
				go.GetComponent<BossProjectile> ().creator = this.gameObject;
				go.GetComponent<BossProjectile> ().hasCreator = true;
				cooldown = maxCooldown;
				spr.sprite = shooty;
			}
		}

		if (canFlip && player != null) {
			if (player.transform.position.x < transform.position.x) {
				// With backWardsFlip false, flipX is false when the player is to the left and true
				// when to the right.
				spr.flipX = backWardsFlip;
			} else {
				spr.flipX = !backWardsFlip;
			}
		}
	}

	void OnCollisionStay2D(Collision2D other) {
		if (other.gameObject.name == "Player") {
			// Deals 1 damage on every contact step; the player's immunity limits how often it
			// lands.
			other.gameObject.GetComponent<PlayerController> ().takeDamage (1);
		}
	}

}
