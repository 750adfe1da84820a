/*
 * A laser emitter that slides to location, optionally turning to track the player. After aimDelay
 * it spawns a Laser beam for 0.2 s and then destroys both. Setting wait stops it after the slide,
 * so another caller must start Attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossLaser : MonoBehaviour
{

    public float size;
    public float laserSize;
    public float growthTime;
    public float delay;
    public bool wait;
    public bool aimAtPlayer;
    public float aimDelay;
    public float angle;
    public Vector3 location;
    public Laser laser;

    public Sprite move;
    public Sprite charge;
    public Sprite fire;
    public SpriteRenderer spr;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("Spawn");
    }

    IEnumerator Spawn()
    {
        if (aimAtPlayer)
        {
            StartCoroutine("Aim");
        }
        yield return StartCoroutine("SpawnProjectile");
        if (wait)
            yield break;

        yield return new WaitForSeconds(delay);

        yield return StartCoroutine("Attack");
    }

    IEnumerator Aim()
    {
        // Tracking lasts delay + growthTime seconds from spawn and overlaps the slide.
        float targetTime = Time.time + delay + growthTime;
        GameObject player = GameObject.Find("Player");

        while (Time.time < targetTime)
        {

            Vector3 thisPos = transform.position;
            Vector3 playerPos = player.transform.position;
            thisPos.z = 0.0f;
            playerPos.z = 0.0f;
            Vector3 normal = (thisPos - playerPos).normalized;
            // normal points from the player to the emitter, so adding 180 degrees turns the angle
            // toward the player.
            angle = Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg + 180f;

            // The +90 matches the rotation SpawnProjectile applies for the same angle.
            transform.rotation = Quaternion.AngleAxis(angle + 90.0f, Vector3.forward);

            yield return new WaitForSeconds(0.01f);
        }
    }
    public IEnumerator SpawnProjectile()
    {
        spr.sprite = move;
        transform.rotation = Quaternion.AngleAxis(angle + 90.0f, Vector3.forward);
        Vector3 old = transform.position;

        // Twenty steps of 0.05 move the emitter to location in about 0.4 s; the float sum ends a
        // hair over 1.0, so the bound sits above it.
        for (float i = 0.05f; i <= 1.01f; i += 0.05f)
        {
            transform.position = Vector3.Lerp(old, location, i);

            yield return new WaitForSeconds(0.02f);
        }
        spr.sprite = charge;
    }

    public IEnumerator Attack()
    {
        // The beam direction is taken before aimDelay, so Aim updates during that wait don't move
        // the beam.
        float lockedOn = angle;
        yield return new WaitForSeconds(aimDelay);
        spr.sprite = fire;
        Laser temp = Instantiate(laser, transform.position, transform.rotation);
        // The OR sets layer bit 13 and the AND-NOT clears bit 10, whatever the prefab's mask held.
        temp.layermask = (temp.layermask | (1 << 13)) & ~(1 << 10);
        temp.startRot = lockedOn;
        temp.startWidth = laserSize;
        temp.stretchAmount = 0.0f;
        temp.gameObject.GetComponent<LineRenderer>().endColor = Color.black;

        yield return new WaitForSeconds(0.2f);

        Destroy(temp.gameObject);
        Destroy(gameObject);

    }
}
