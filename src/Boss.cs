/*
 * Runs a boss fight as a chain of coroutines. After the intro, Fight loops rounds of random dashes
 * between positionPoints and random attack patterns, and ends each round at point 4 with a slow
 * reflectable projectile. A reflected projectile calls smack(), which stops Fight, advances phase,
 * shakes and blinks the sprite, then restarts Fight; once phase passes 2 the sprite fades out and
 * the victory sequence starts. The attacks share the firing flag, which ends the open-ended
 * volleys, and set the player's tag to "Untagged" while lasers charge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss : MonoBehaviour
{
    public GameObject projectile;
    private GameObject player;
    public BossLaser laser;
    public GameObject shadow;
    public int spawnLocation;
    public float aimDelay;
    public float ringDelay;
    public float ringRapidfireDelay;
    public float machinegunSpeed;
    public float machinegunRate;
    private bool firing;
    public float mvmntSpd;
    /// <summary>
    /// Needs at least six entries, since Fight picks indices 0 to 5 and the intro and each round's
    /// end use index 4.
    /// </summary>
    public Vector3[] positionPoints;
    /// <summary>
    /// Counts hits taken; it selects the SpiritBomb color and ends the fight once it passes 2.
    /// </summary>
    private int phase = 0;

    //Sprites
    SpriteRenderer spr;
    public Sprite Roy;
    public Sprite RoyFloat;
    public Sprite RoyCharge;
    public Sprite RoyFire;
    public Sprite RoyHit;
    public Sprite RoyDead;

    /// <summary>
    /// Cleared while a hit plays, which turns further hits into no-ops and makes Fight quit at its
    /// next check.
    /// </summary>
    bool runRoutine = true;
    private void Awake()
    {
        player = GameObject.Find("Player");
        spr = gameObject.GetComponent<SpriteRenderer>();
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("welcome");
    }

    // Update is called once per frame
    void Update()
    {

        if (player == null)
        {
            player = GameObject.Find("Player");
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            // Set to 3 so the hit below raises it to 4 and goes straight to the fade-out and
            // victory branch.
            phase = 3;
            StartCoroutine("hit");
        }
    }

    IEnumerator welcome()
    {
        yield return new WaitForSeconds(2.0f);
        Vector3 temp = transform.localScale;
        temp.x *= -1;
        transform.localScale = temp;
        yield return new WaitForSeconds(1.0f);
        yield return StartCoroutine(dash(positionPoints[4]));
        yield return new WaitForSeconds(1.0f);
        StartCoroutine("Fight");
    }

    IEnumerator charging()
    {
        spr.sprite = RoyCharge;
        yield return null;
    }

    IEnumerator fire()
    {
        spr.sprite = RoyFire;
        // While firing is set, the fire sprite stays until move() swaps it after the volley;
        // otherwise it reverts to the float sprite after 0.5 s.
        if (!firing)
        {
            yield return new WaitForSeconds(0.5f);
            spr.sprite = RoyFloat;
        }
    }

    IEnumerator move()
    {
        spr.sprite = RoyFloat;
        yield return null;
    }

    public void smack()
    {
        StartCoroutine("hit");
    }

    /// <summary>
    /// runRoutine guards against overlapping hits. The running Fight loop is stopped, and Fight is
    /// started again when this hit finishes.
    /// </summary>
    IEnumerator hit()
    {
        if (runRoutine)
        {

            spr.sprite = RoyHit;
            runRoutine = false;
            StopCoroutine("Fight");
            phase++;

            // Only a hit that raises phase to 3 or more fades the boss out. idx steps 0.05 every
            // 0.05 s, so the fade takes about 20 ticks and one second. Execution then continues
            // into the shake below.
            if (phase > 2)
            {
                float idx = 0;

                while (idx < 1.0f)
                {
                    spr.color = Color.Lerp(Color.white, Color.clear, idx);
                    yield return new WaitForSeconds(0.05f);
                    idx += 0.05f;
                }

                LoadManager.instance.startVictory();
            }

            // The shake starts 0.1 to the left so the alternating ±0.2 steps swing around the
            // start point. The last step (i = 19) is odd and leaves the boss 0.1 left again, which
            // the step after the loop undoes.
            transform.position -= new Vector3(0.1f, 0.0f);
            for (int i = 0; i < 20; i++)
            {
                if (i % 2 == 0)
                    transform.position += new Vector3(0.2f, 0.0f);
                else
                    transform.position -= new Vector3(0.2f, 0.0f);

                // Blinks in groups of four ticks, hidden for two and shown for two, giving a 0.2 s
                // blink cycle over about one second.
                if (i % 4 == 0 || i % 4 == 1)
                    gameObject.GetComponent<SpriteRenderer>().color = Color.clear;
                else
                    gameObject.GetComponent<SpriteRenderer>().color = Color.white;

                yield return new WaitForSeconds(0.05f);
            }
            transform.position += new Vector3(0.1f, 0.0f);
            gameObject.GetComponent<SpriteRenderer>().color = Color.white;
            yield return new WaitForSeconds(2.0f);
            runRoutine = true;
            spr.sprite = RoyFloat;
            StartCoroutine("Fight");
        }
    }

    IEnumerator Fight()
    {
        Debug.Log("Fight called");

        while (runRoutine)
        {
            for (int i = 0; i < 4; i++)
            {
                // Random.Range with int arguments excludes the upper bound, so this gives a 1 in 4
                // chance of an extra dash before the attack.
                if (Random.Range(0, 4) < 1)
                {
                    // Casting Random.Range(0, 5.99) to int gives an index from 0 to 5.
                    yield return StartCoroutine(dash(positionPoints[(int)Random.Range(0.0f, 5.99f)]));
                }

                // Pattern indices 0 and 1 both run RingRapidfire; index 1 reaches it through the
                // default case.
                yield return StartCoroutine(runAttackPattern((int)Random.Range(0.0f, 5.99f)));
                yield return StartCoroutine(dash(positionPoints[(int)Random.Range(0.0f, 5.99f)]));
            }

            yield return StartCoroutine(dash(positionPoints[4]));
            yield return StartCoroutine(SpiritBomb());

            // Waits three seconds in 0.5 s slices, so a hit that clears runRoutine ends this loop
            // early instead of after the full pause.
            for (int i = 0; i < 6; i++)
            {
                yield return new WaitForSeconds(0.5f);

                if (!runRoutine)
                {
                    yield break;
                }
            }
        }

    }

    void FireProjectile()
    {
        // Fires from the next of the eight ring points in turn, wrapping from 7 back to 0.
        Instantiate(projectile, getSpawnLocation(spawnLocation), transform.rotation);

        spawnLocation++;
        if (spawnLocation > 7)
        {
            spawnLocation = 0;
        }
    }

    IEnumerator Ring()
    {
        Queue<BossProjectile> projectiles = new Queue<BossProjectile>();
        for (int i = 0; i < 8; i++)
        {
            BossProjectile temp = Instantiate(projectile, getSpawnLocation(i), transform.rotation).GetComponent<BossProjectile>();
            // Set right after Instantiate, before the projectile's Start runs, so its Spawn stops
            // after growing and waits for Attack below.
            temp.wait = true;
            projectiles.Enqueue(temp);

            yield return new WaitForSeconds(temp.growthTime);
        }


        yield return new WaitForSeconds(ringDelay);
        // The player's position is sampled once after ringDelay, and all eight shots fly at that
        // fixed point after aimDelay.
        Vector3 location = player.transform.position;
        yield return new WaitForSeconds(aimDelay);

        for (int a = 0; a < 8; a++)
        {
            BossProjectile b = projectiles.Dequeue();
            StartCoroutine(b.Attack(location));
        }

    }

    IEnumerator RingRapidfire()
    {
        StartCoroutine(charging());

        Queue<BossProjectile> projectiles = new Queue<BossProjectile>();
        for (int i = 0; i < 8; i++)
        {
            BossProjectile temp = Instantiate(projectile, getSpawnLocation(i), transform.rotation).GetComponent<BossProjectile>();
            temp.wait = true;
            projectiles.Enqueue(temp);
            // The same delay spaces both the spawning and the release, so the ring and the volley
            // each take about 8 × ringRapidfireDelay.
            yield return new WaitForSeconds(ringRapidfireDelay);
        }

        Vector3 location = player.transform.position;
        yield return new WaitForSeconds(aimDelay);

        StartCoroutine(fire());
        for (int i = 0; i < 8; i++)
        {
            BossProjectile temp = projectiles.Dequeue();
            yield return new WaitForSeconds(ringRapidfireDelay);
            StartCoroutine(temp.Attack(location));
        }
    }

    IEnumerator RingInfinite()
    {
        StartCoroutine(charging());
        firing = true;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(fire());
        // Runs until something else clears firing, firing a shot every 0.25 s and cycling through
        // all eight ring points.
        while (firing)
        {
            FireProjectile();
            yield return new WaitForSeconds(0.25f);
        }

        StartCoroutine(move());
    }

    IEnumerator MachinegunTemp()
    {
        StartCoroutine(charging());
        firing = true;
        // runAttackPattern case 2 clears firing 2 s after this starts, leaving about one second of
        // shooting. For example, with machinegunRate 4, growthTime is 0.25 s and roughly four
        // shots leave from the point below the boss.
        yield return new WaitForSeconds(1f);
        StartCoroutine(fire());

        while (firing)
        {

            BossProjectile temp = Instantiate(projectile, getSpawnLocation(6), transform.rotation).GetComponent<BossProjectile>();
            // Zero delay sends each shot at the player as soon as it has grown. A zero
            // machinegunSpeed or machinegunRate keeps the prefab's value.
            temp.delay = 0f;
            temp.growthTime = 0.5f;
            if (machinegunSpeed != 0)
            {
                temp.speed = machinegunSpeed;
            }

            if (machinegunRate != 0)
            {
                temp.growthTime = 1f / machinegunRate;
            }

            yield return new WaitForSeconds(temp.growthTime);
        }
        StartCoroutine(move());
    }

    IEnumerator SpiritBomb()
    {
        StartCoroutine(charging());

        // Spawned 2.5 above the boss and not set to wait, so it grows for 3 s and then flies at
        // the player.
        BossProjectile temp = Instantiate(projectile, new Vector3(transform.position.x, transform.position.y + 2.5f), transform.rotation).GetComponent<BossProjectile>();

        temp.size = 0.6f;
        temp.growthTime = 3f;
        temp.delay = 0.1f;
        temp.speed = 1.5f;
        temp.lifetime = 10f;
        // Phases 0, 1 and 2 give blue, green and red; later phases keep the prefab's color.
        switch (phase)
        {
            case 0:
                temp.gameObject.GetComponent<SpriteRenderer>().color = Color.blue;
                break;
            case 1:
                temp.gameObject.GetComponent<SpriteRenderer>().color = Color.green;
                break;
            case 2:
                temp.gameObject.GetComponent<SpriteRenderer>().color = Color.red;
                break;

        }

        temp.reflectable = true;

        yield return new WaitForSeconds(3f);
        StartCoroutine(fire());
        yield return new WaitForSeconds(2f);
    }

    IEnumerator Genesis()
    {
        StartCoroutine(charging());
        // The tag stays "Untagged" from the start of the charge until 0.2 s after the fire sprite
        // appears, then returns to "Reflect".
        player.tag = "Untagged";
        // Places five lasers at x = -10, -5, 0, 5 and 10 along y = 4.
        for (float x = -10.0f; x <= 10.0f; x += 5.0f)
        {
            BossLaser temp = Instantiate(laser, transform.position, transform.rotation);
            temp.location = new Vector3(x, 4.0f);
        }

        yield return new WaitForSeconds(1.5f);
        StartCoroutine(fire());
        yield return new WaitForSeconds(0.2f);
        player.tag = "Reflect";


    }

    IEnumerator Crosscut()
    {
        StartCoroutine(charging());
        player.tag = "Untagged";
        BossLaser temp = Instantiate(laser, transform.position, transform.rotation);
        temp.location = new Vector3(10.0f, 4.0f);
        // The two lasers sit at opposite positions with angles 205 and 335 degrees, which are
        // mirror images about 270.
        temp.angle = 205f;
        temp = Instantiate(laser, transform.position, transform.rotation);
        temp.location = new Vector3(-10.0f, 4.0f);
        temp.angle = 335f;
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(fire());
        yield return new WaitForSeconds(0.2f);
        player.tag = "Reflect";
        yield return null;
    }

    IEnumerator FiringMahLazers()
    {
        StartCoroutine(charging());
        player.tag = "Untagged";
        BossLaser temp = Instantiate(laser, transform.position, transform.rotation);
        temp.location = getSpawnLocation(2);
        // aimAtPlayer makes the laser turn toward the player before firing, and aimDelay is its
        // wait between charging and firing.
        temp.aimAtPlayer = true;
        temp.aimDelay = 0.5f;
        yield return new WaitForSeconds(2f);
        StartCoroutine(fire());
        yield return new WaitForSeconds(0.2f);
        player.tag = "Reflect";
    }

    /// <summary>
    /// Maps 0 to 7 to eight points about 1.4 from the boss, starting on the left and going
    /// clockwise (2 is above, 6 below). Any other index gives the boss's own position; z is always
    /// 0.
    /// </summary>
    Vector3 getSpawnLocation(int idx)
    {
        float x = 0;
        float y = 0;
        switch (idx)
        {
            case 0:
                x = -1.4f;
                break;
            case 1:
                x = -1.0f;
                y = 1.0f;
                break;
            case 2:
                y = 1.4f;
                break;
            case 3:
                x = 1.0f;
                y = 1.0f;
                break;
            case 4:
                x = 1.4f;
                break;
            case 5:
                x = 1.0f;
                y = -1.0f;
                break;
            case 6:
                y = -1.4f;
                break;
            case 7:
                x = -1.0f;
                y = -1.0f;
                break;
            default:
                break;
        }
        return new Vector3(transform.position.x + x, transform.position.y + y);
    }

    IEnumerator runAttackPattern(int idx)
    {
        switch (idx)
        {
            case 0:
                yield return StartCoroutine(RingRapidfire());
                break;
            case 2:
                StartCoroutine(MachinegunTemp());
                yield return new WaitForSeconds(2f);
                firing = false;
                break;
            case 3:
                yield return StartCoroutine(Genesis());
                break;
            case 4:
                yield return StartCoroutine(Crosscut());
                break;
            case 5:
                yield return StartCoroutine(FiringMahLazers());
                break;
            case 6:
                break;
            case 7:
                break;
            default:
                yield return StartCoroutine(RingRapidfire());
                break;
        }
        yield return null;
    }

    IEnumerator dash(Vector3 location)
    {
        // A zero mvmntSpd skips the dash entirely.
        if (mvmntSpd != 0)
        {
            StartCoroutine(move());
            Vector3 oldPos = transform.position;
            float i = 0;
            while (transform.position != location)
            {
                // i is the total distance from the start. MoveTowards lands exactly on location
                // once i reaches the full distance, which ends the loop.
                transform.position = Vector3.MoveTowards(oldPos, location, i);
                i += mvmntSpd / 1000.0f;

                float max = Vector3.Distance(oldPos, location);
                float cur = Vector3.Distance(transform.position, location);
                float distFactor = 0.0f;

                // Because distFactor is 0, this always resets the speed to 500, so after the first
                // tick each step adds 0.5 units. For example, a 5-unit dash starting at mvmntSpd
                // 500 takes eleven 0.01 s ticks.
                mvmntSpd = 500.0f + (max - Mathf.Abs(max / 2.0f - cur)) * distFactor;
                Instantiate(shadow, transform.position, transform.rotation);
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    /// <summary>
    /// Shuttles repetitions times between positionPoints[rallyPt] and the start point, running the
    /// same attack at each end.
    /// </summary>
    IEnumerator Patrol(int rallyPt, int repetitions, int attack)
    {
        Vector3 origPos = transform.position;
        for (int i = 0; i < repetitions; i++)
        {
            yield return StartCoroutine(dash(positionPoints[rallyPt]));
            yield return StartCoroutine(runAttackPattern(attack));
            yield return StartCoroutine(dash(origPos));
            yield return StartCoroutine(runAttackPattern(attack));
        }
    }

}
