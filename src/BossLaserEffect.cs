/*
 * playerHit waits 0.1 s, then deals one damage to the object named "Player" through its
 * PlayerController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossLaserEffect : MonoBehaviour
{

    public void playerHit()
    {
        StartCoroutine("dead");
    }

    IEnumerator dead()
    {
        Debug.Log("HItt");
        yield return new WaitForSeconds(0.1f);
        GameObject.Find("Player").GetComponent<PlayerController>().takeDamage(1);
    }
}
