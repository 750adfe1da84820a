/*
 * Runs the player: keyboard walking and jumping, a mouse-aimed pulse, damage and death.
 * FixedUpdate handles the immunity blink, ground and wall raycasts, movement forces and sprites.
 * Update fires the pulse, which pushes the body away from the cursor, spawns pulseFX and sweeps
 * rays around the aim to trigger the first PulseEffect it finds. canPulse is a cooldown that
 * StaminaCrystal reads. It is set to 10, counts down to 1, and reaches 0 only on the ground. After
 * death, 50 physics steps pass before CameraController.reset is called.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public float movementSpeed;
	public float jumpSpeed;

	private Rigidbody2D rb;
	public bool canJump;
	public float pulseForce;
	public GameObject pulseFX;
	public int canPulse;
	public bool grounded;
	private float grav;

	public float distToGround=0.6f;
	public float maxLateralSpeed=4.0f;
	public float decel=10;

	public float spinRange;

	/// <summary>
	/// Ground and wall rays ignore layers 8, 9, 13, 14 and 16; projectiles put themselves on 16,
	/// and a dead player moves to 9.
	/// </summary>
	int layermask= ~(1 << 8 | 1 << 9 | 1 << 13 | 1 << 14 | 1 << 16);

	public float charWidth=0.35f;

	public PhysicsMaterial2D air;
	public PhysicsMaterial2D ground;

	public int state=0;//0 idle, 1 walking, 2 jumping
	public GameObject cape;
	public GameObject arm;
	public Sprite bodyIdle, capeIdle;
	public Sprite bodyMove, capeMove;
	public Sprite bodyJump, capeJump;
	public Sprite damage;

	public int HP;
	public bool dead;
	public int immunity;
	SpriteRenderer spr;
	int deathTimer;

	void Awake() {
		// Set in Awake so that other scripts calling GameObject.Find("Player") in their Start, or
		// comparing names, can find this object.
		name = "Player";
		spr = GetComponent<SpriteRenderer> ();
	}

	void Start () {
		canJump = false;
		rb=GetComponent<Rigidbody2D>();
		state = 0;
		HP = 3;
		immunity =  0;
		// The inspector gravity scale; onGround puts it back whenever its ray misses.
		grav=rb.gravityScale;
		deathTimer = 0;
	}

	void FixedUpdate() {
		//Immunity
		if (immunity > 0) {
			// Immunity from takeDamage is 100, so the sprite toggles at 100, 95, … 5, which is 20
			// times, and is forced visible once immunity reaches 0.
			if (immunity % 5 == 0)
				spr.enabled = !spr.enabled;
			immunity--;
		} else {
			spr.enabled = true;
		}

		if (!dead) {
			//Alive state
			if (rb != null) {
				grounded = onGround ();

				float moveForce = movementSpeed;
				// In the air the push is weaker; for example, a movementSpeed of 30 becomes 20.
				if (!grounded)
					moveForce = moveForce / 1.5f;

				// Stops the body once braking has slowed it below 0.2; decel only pushes and would
				// otherwise keep overshooting.
				if (Mathf.Abs (rb.velocity.x) < 0.2f) {
					rb.velocity = new Vector2 (0, rb.velocity.y);
				}
				// Force is added only while speed in that direction is within maxLateralSpeed, so
				// one step's push can still go slightly past it.
				if (rb.velocity.x >= -1f * maxLateralSpeed && Input.GetKey (KeyCode.A) && !leftWall()) { //left
					rb.AddForce (Vector2.left * moveForce);
					if (grounded == true) {
						state = 1;
					}
				}
				if (rb.velocity.x <= maxLateralSpeed && Input.GetKey (KeyCode.D) && !rightWall()) { //right
					rb.AddForce (Vector2.right * moveForce);
					if (grounded == true) {
						state = 1;
					}
				}

				// With no direction key held on the ground, a constant decel force opposes the
				// motion and the state becomes idle.
				if (!Input.GetKey (KeyCode.A) && !Input.GetKey (KeyCode.D) && grounded) {
					if (rb.velocity.x > 0 ) {
						rb.AddForce (Vector2.left * decel);
					} else if (rb.velocity.x < 0) {
						rb.AddForce (Vector2.right * decel);
					}
					state = 0;
				}


				if (grounded == true) {
					// A jump sets vertical velocity directly; the ≤ 1 check stops a second jump
					// while the body is still rising.
					if (rb.velocity.y <= 1 && Input.GetKey (KeyCode.W)) {//jump
						rb.velocity = new Vector2 (rb.velocity.x, jumpSpeed);
						state = 2;
					}
				}

				//Ground grip effect
				if (grounded)
				{

					// Runs after onGround, so in the air the 1.3 set here replaces the grav that
					// onGround restored.
					rb.sharedMaterial = ground;
					rb.gravityScale = 0;
				}
				else {

					rb.sharedMaterial = air;
					rb.gravityScale = 1.3f;
				}

				updateSprites ();


				// After a pulse, canPulse goes from 10 down to 1 over 9 steps and then waits at 1
				// until the player lands.
				if (canPulse > 1)
					canPulse--;
				if (canPulse == 1 && grounded)
					canPulse = 0;
			} else {
				
				rb=GetComponent<Rigidbody2D>();
			}
		}
		else {
			// A dead body drops with gravity 1 for 50 physics steps before the camera resets the
			// level.
			gameObject.layer = 9;
			rb.gravityScale = 1;
			deathTimer++;
			updateSprites ();
			if (deathTimer > 50) {
				Camera.main.GetComponent<CameraController> ().reset ();
			}
		}

	}

	void Update() {

		if (canPulse == 0 && Input.GetMouseButton (0)) {

			AudioManager.instance.playSound (1, 3);

			Vector3 mPosition = Input.mousePosition;
			Vector3 wPosition = Camera.main.ScreenToWorldPoint(mPosition);

			GameObject go;
			go = Instantiate (pulseFX);
			// The effect is rotated to point at the cursor; the +90 adds a quarter turn to the
			// sprite's angle.
			go.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, ((Mathf.Atan2 (wPosition.y - transform.position.y, wPosition.x - transform.position.x) * 180f / Mathf.PI) + 90)));
			Vector2 vec2;

			float dist = 1;
			// This is the angle from the player toward the cursor, so the effect appears 1 unit
			// that way, 0.2 lower.
			float degree = Mathf.Atan2 (transform.position.y - wPosition.y, transform.position.x - wPosition.x) + Mathf.PI;
			go.transform.position=new Vector2(transform.position.x+Mathf.Cos(degree)*dist,transform.position.y+Mathf.Sin(degree)*dist-0.2f);

			// The unit vector from the cursor to the player, so the push sends the player away
			// from the aim point.
			vec2 = transform.position - wPosition;
			vec2 /= vec2.magnitude; //normalize vector
			// The effect travels straight down whatever the aim.
			go.GetComponent<Pulse> ().movementDir = Vector2.down;

			// Rising speed is halved and every other velocity is cleared, so the push does not add
			// to an existing fall or drift.
			if (rb.velocity.y>0) {
				rb.velocity = new Vector2 (0, rb.velocity.y / 2.0f);
			} else {
				rb.velocity = Vector2.zero;
			}
			rb.AddForce (vec2 * pulseForce);

			canPulse = 10;


			//Check for Spin
			bool spunThisTurn = false;
			GameObject hitObject;
			RaycastHit2D hit;
			int spinMask = ~(1 << 8 | 1 << 10 | 1 << 12 | 1 << 13);
			vec2 = wPosition - transform.position;
			Vector2 rvec2;
			float startDeg = Mathf.Atan2(wPosition.y - transform.position.y, wPosition.x - transform.position.x);//in radians
			// Angles 0, 5, … 40 are tried on both sides of the aim, nine rounds. The first
			// PulseEffect hit receives that ray's direction, and i = 50 ends the loop, so at most
			// one object reacts per pulse.
			for (int i = 0; i < 45; i += 5) {
				spunThisTurn = false;
				vec2 = new Vector2 (Mathf.Cos (startDeg + i * Mathf.Deg2Rad), Mathf.Sin (startDeg + i * Mathf.Deg2Rad));
				rvec2 = new Vector2 (Mathf.Cos (startDeg - i * Mathf.Deg2Rad), Mathf.Sin (startDeg - i * Mathf.Deg2Rad));
				hit = Physics2D.Raycast (transform.position, vec2, spinRange, spinMask);
				if (hit.collider != null) {
					hitObject = hit.collider.gameObject;
					Debug.Log (hitObject.name);
					PulseEffect pe = hitObject.GetComponent<PulseEffect> ();
					if (pe != null) {
						pe.doSomething (vec2);
						spunThisTurn = true;
						i = 50;
					}
				}
				hit = Physics2D.Raycast (transform.position, rvec2, spinRange, spinMask);
				// spunThisTurn stops the mirrored ray from triggering a second object in the same
				// round; at i = 0 both rays are identical.
				if (!spunThisTurn && hit.collider != null) {
					hitObject = hit.collider.gameObject;
					PulseEffect pe = hitObject.GetComponent<PulseEffect> ();
					if (pe != null) {
						pe.doSomething (rvec2);
						spunThisTurn = true;
						i = 50;
					}
				}
			}



		}

	}

	void OnCollisionStay2D(Collision2D other) {
		if (other.gameObject.tag == "Spikes") {
			// Spikes deal 3, the whole starting HP, unless the player is immune.
			takeDamage (3);
		}
	}

	public bool onGround()
	{
		// A horizontal ray of length charWidth, centred under the player at distToGround. Spikes
		// never count as ground.
		RaycastHit2D hit=Physics2D.Raycast(new Vector2(transform.position.x-charWidth/2,transform.position.y-distToGround),Vector2.right,charWidth,layermask);

		if (hit.collider!=null && hit.collider.gameObject.tag != "Spikes"){
			if (hit.collider.gameObject.tag == "Spring") {
				// Landing on a Spring launches at jumpSpeed × springFactor and still reports
				// grounded.
				rb.velocity = new Vector2 (rb.velocity.x, jumpSpeed * hit.collider.gameObject.GetComponent<Spring> ().springFactor);
				state = 2;
			}
			return true;
		}
		rb.gravityScale = grav;

		return false;
	}

	public bool leftWall() {
		// A zero-length ray at the point charWidth left of centre; spikes there do not block
		// movement.
		RaycastHit2D hit=Physics2D.Raycast(new Vector2(transform.position.x-charWidth,transform.position.y),Vector2.right, 0, layermask);

		if (hit.collider!=null) {
			if (hit.collider.gameObject.tag == "Spikes") {
				return false;
			} else {
				return true;
			}
		}
		return false;
	}

	public bool rightWall() {
		RaycastHit2D hit=Physics2D.Raycast(new Vector2(transform.position.x+charWidth,transform.position.y),Vector2.right, 0, layermask);

		if (hit.collider!=null) {
			if (hit.collider.gameObject.tag == "Spikes") {
				return false;
			} else {
				return true;
			}
		}
		return false;
	}

	public void takeDamage(int amount) {
		Debug.Log ("Ouch?");
		// Hits during the 100-step immunity are ignored entirely.
		if (immunity == 0) {
			AudioManager.instance.playSound (11,2);
			immunity = 100;
			HP -= amount;
			if (HP <= 0) {
				// HP stops at 0, the empty crystal, and the death pause counts from 0 again.
				HP = 0;
				dead = true;
				deathTimer = 0;
			}
		}
	}

	private void updateSprites() {
		if (immunity > 0) {
			// While immune, only the damage body sprite is shown; cape and facing are left as they
			// were.
			GetComponent<SpriteRenderer> ().sprite = damage;
		} else {
			if (state == 0) {
				spr.sprite = bodyIdle;
				cape.GetComponent<SpriteRenderer> ().sprite = capeIdle;
			} else if (state == 1) {
				spr.sprite = bodyMove;
				cape.GetComponent<SpriteRenderer> ().sprite = capeMove;
			} else if (state == 2) {
				spr.sprite = bodyJump;
				cape.GetComponent<SpriteRenderer> ().sprite = capeJump;
			}

			// The 0.5 dead zone keeps the last facing when nearly still; flipX true faces right.
			if (rb.velocity.x > 0.5f) {
				spr.flipX = true;
				cape.GetComponent<SpriteRenderer> ().flipX = true;
				arm.GetComponent<SpriteRenderer> ().flipX = true;
			} else if (rb.velocity.x < -0.5f) {
				spr.flipX = false;
				cape.GetComponent<SpriteRenderer> ().flipX = false;
				arm.GetComponent<SpriteRenderer> ().flipX = false;
			}
		}
	}
}
