/*
 * Pins its object at its starting position by restoring that position at every physics step.
 */
using UnityEngine;

public class PulseThang : MonoBehaviour {

    private Vector3 pos;

    void Start()
    {
        pos = this.transform.position;
    }

    void FixedUpdate()
    {
        this.transform.position = pos;
    }
}
