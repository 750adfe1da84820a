/*
 * Drives a flying enemy. While alive, it swaps between two sprites every fourth physics step. It
 * chases the player when close, with a clear line of sight and the player's immunity at zero, and
 * otherwise bobs up and down in place. Contact while alive calls takeDamage(1) on the player.
 * die() turns it upside down, drops it with growing speed, disables its collider and destroys it
 * two seconds later.
 */
using UnityEngine;

public class Bat : MonoBehaviour {

    /// <summary>
    /// Raycast mask that includes every layer except 8, 9, 10, 11, 13 and 14.
    /// </summary>
    int layermask = ~(1 << 8 | 1 << 9 | 1 << 10 | 1 << 11 | 1 << 13 | 1 << 14);
    public float chaseDistance;
    public float chaseSpeed;
    public float idleSpeed;
    public float idleDistance;
    public float idleSecs;
    public Sprite anim1;
    public Sprite anim2;
    public Sprite deadSpr;
    private SpriteRenderer spr;
    private Vector2 idleDest;
    public GameObject player;
    public float hoverAmnt;
    private float hoverVal;
    private float realChaseDist;
    private bool up;
    private bool chasing;
    public bool dead;
    private float deadVel;

    private int counter;

    void Awake() {
        spr = GetComponent<SpriteRenderer>();
    }
	void Start () {
        dead = false;
        deadVel = -2;
        // Once a chase has started, it continues until the player is twice chaseDistance away;
        // e.g. chaseDistance 3 starts a chase under 3 and keeps it going until 6.
        realChaseDist = chaseDistance * 2;
        idleDest = transform.position;
        player = GameObject.Find("Player");
        counter = 0;
	}
	
	void FixedUpdate () {
        if (dead == false)
        {
            counter++;
            if (counter % 4 == 0)
            {
                if (spr.sprite == anim1)
                {
                    spr.sprite = anim2;
                }
                else
                {
                    spr.sprite = anim1;
                }
            }

            if (player == null)
            {
                player = GameObject.Find("Player");
            }
            else
            {
                // The ray runs from the bat toward the player and is only as long as the gap
                // between them, so any collider it hits blocks the line of sight.
                RaycastHit2D hit = Physics2D.Raycast(transform.position, -1 * (Vector2)transform.position + (Vector2)player.transform.position, Vector2.Distance(player.transform.position, transform.position), layermask);
                if (player.GetComponent<PlayerController>().immunity == 0 && ((Vector2.Distance(transform.position, player.transform.position) < chaseDistance) || (Vector2.Distance(transform.position, player.transform.position) < realChaseDist && chasing)) && hit.collider == null)
                {
                    Vector2 difference = transform.position - player.transform.position;
                    // Negated and normalised, difference becomes a unit vector pointing at the
                    // player, so chase speed does not depend on distance.
                    difference = -1 * difference / difference.magnitude;
                    transform.Translate(difference * chaseSpeed * Time.fixedDeltaTime);
                    chasing = true;
                }
                else
                {
                    chasing = false;
                    if (up)
                    {
                        hoverVal += idleSpeed * Time.fixedDeltaTime;
                        // hoverVal changes at idleSpeed, but the body moves only a quarter as
                        // fast, so the visible bob is a quarter of hoverVal's range.
                        transform.Translate(0, idleSpeed / 4 * Time.fixedDeltaTime, 0);
                        if (hoverVal > hoverAmnt)
                        {
                            up = false;
                        }
                    }
                    else
                    {
                        hoverVal -= idleSpeed * Time.fixedDeltaTime;
                        transform.Translate(0, -1 * idleSpeed / 4 * Time.fixedDeltaTime, 0);
                        if (hoverVal < -1 * hoverAmnt)
                        {
                            up = true;
                        }
                    }
                }
                
            }
        }
        else
        {
            // deadVel starts at -2, so the corpse first rises briefly, then falls faster as 0.2 is
            // added each step.
            deadVel += 0.2f;
            GetComponent<PolygonCollider2D>().enabled = false;
            transform.position = new Vector3(transform.position.x, transform.position.y - (deadVel * Time.fixedDeltaTime), transform.position.z);
            spr.sprite = deadSpr;
        }
	}


    void OnCollisionStay2D(Collision2D other)
    {
        if (dead == false && other.gameObject.name == "Player")
        {
            other.gameObject.GetComponent<PlayerController>().takeDamage(1);
        }
    }

    public void die() {
        transform.Rotate(0, 0, 180);
        dead = true;
        Invoke("dest", 2f);
    }

    void dest() {
        Destroy(gameObject);
    }

}
