/*
 * A projectile that grows from zero to size, then, unless wait is set, flies after delay toward
 * the player's position at that moment. Contact damages the player unless the shot was reflected.
 * A reflectable shot touching the mirror turns toward the mouse and can then smack the boss or
 * destroy Shooter-tagged objects. FixedUpdate handles shots linked to a creator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossProjectile : MonoBehaviour
{

    public float size;
    public float growthTime;
    public float delay;
    public bool wait;
    public float aimDelay;
    public float speed;
    public float lifetime;
    public GameObject creator;
    public bool reflectable = false;
    bool reflected;
    private bool stopAttack;
    public bool hasCreator = false;

    Vector3 direction;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("Spawn");
    }

    IEnumerator Spawn()
    {
        yield return StartCoroutine("SpawnProjectile");
        if (wait)
            yield break;

        yield return new WaitForSeconds(delay);
        yield return StartCoroutine(Attack(GameObject.Find("Player").transform.position));
    }

    public IEnumerator SpawnProjectile()
    {
        float grow = 0f;
        transform.localScale = new Vector3(0f, 0f);
        Vector3 startScale = transform.localScale;
        while (transform.localScale.x < size)
        {
            transform.localScale = Vector3.Lerp(startScale, new Vector3(size, size), grow);
            // Each 0.01 s tick adds 0.02/growthTime to t. For example, growthTime 0.5 adds 0.04
            // per tick and reaches full size after 25 ticks; Lerp clamps t, so the loop ends once
            // x reaches size.
            grow += 1f / growthTime * 0.02f;
            yield return new WaitForSeconds(0.01f);
        }
    }

    public IEnumerator Attack(Vector3 position)
    {
        // Lifetime counts from this call, so aimDelay uses part of it; direction is fixed from the
        // position passed in.
        float death = Time.time + lifetime;
        direction = position - transform.position;

        yield return new WaitForSeconds(aimDelay);
        while (Time.time < death)
        {
            if (stopAttack || reflected)
                yield break;
            // Moves speed/10 per tick; for example, speed 1.5 moves 0.15 units.
            transform.position = transform.position + direction.normalized * speed/10;
            yield return new WaitForSeconds(0.01f);
        }
        if (stopAttack)
            yield break;
        Destroy(gameObject);
    }

    IEnumerator NewAttack(Vector3 direction)
    {
        float death = Time.time + lifetime;

        while (Time.time < death)
        {
            if (stopAttack)
                yield break;
            transform.position = transform.position + direction;
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(gameObject);
    }


    void OnTriggerEnter2D(Collider2D collision)
    {
        // Matched by object name; once reflected, the shot no longer hurts the player.
        if (collision.gameObject.name == "Player" && !reflected)
        {
            collision.gameObject.GetComponent<PlayerController>().takeDamage(1);

            stopAttack = true;
            Destroy(gameObject);
        }

        if (reflectable && collision.gameObject.name == "Player Mirror")
        {
            // reflected ends the running Attack loop on its next tick; stopAttack is cleared again
            // before NewAttack starts, so the reflected flight isn't stopped.
            stopAttack = true;
            reflected = true;

            Vector2 mousePos2D = Input.mousePosition;
            Vector2 mouse = Camera.main.ScreenToWorldPoint(mousePos2D);
            Vector2 dir = mouse - (Vector2)transform.position;

            stopAttack = false;
            // Moves speed/5 per tick, twice the normal step, with a fresh lifetime in NewAttack.
            StartCoroutine(NewAttack(dir.normalized * speed / 5));

        }

        if (reflected && collision.gameObject.name == "Boss")
        {
            collision.gameObject.GetComponent<Boss>().smack();
            stopAttack = true;
            Destroy(gameObject);
        }

        if (reflected && collision.gameObject.tag == "Shooter")
        {
            Destroy(gameObject);
            Destroy(collision.gameObject);
        }
    }

    private void FixedUpdate()
    {
        // A reflected shot within one unit of the enemy that fired it destroys that enemy and
        // spawns its ShooterBaddie death particles.
        if (creator != null && reflected && Vector2.Distance(transform.position, creator.transform.position) < 1.0f)
        {
            GameObject splody = Instantiate(creator.GetComponent<ShooterBaddie>().deathParticles);
            splody.transform.position = transform.position;
            Destroy(creator);
            Destroy(gameObject);
        }

        // Shots linked to a creator vanish once the creator is gone.
        if (creator == null && hasCreator)
        {
            Destroy(gameObject);
        }
    }
}
