/*
 * Each physics step, turns this object about z to face the mirror object, adding a half turn
 * unless its sprite is flipped horizontally.
 */
using UnityEngine;

public class Arm : MonoBehaviour {

    public GameObject mirror;

	void FixedUpdate () {
        int angleOffset = 180;
        if (GetComponent<SpriteRenderer>().flipX == true) {
            angleOffset = 0;
        }
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2((mirror.transform.position.y - transform.position.y), (mirror.transform.position.x - transform.position.x)) * (180/Mathf.PI) + angleOffset);
	}

}
