using UnityEngine;

// used for moving platforms to convey speed because add force SUCKS
public class MPOther : MonoBehaviour
{
    private Vector3 spd; // speed = distance / time, speed = pos - prevPos
    private Vector3 prevPos;

    // Awake is called when the script instance is loaded
    void Awake()
    {
        prevPos = transform.position;
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        // spd is displacement per physics step, not per second. A platform moving 0.1 units per
        // step reports 0.1.
        spd = transform.position - prevPos;
        prevPos = transform.position;
    }

    public Vector2 getSpeed() {
        // z is dropped.
        return new Vector2(spd.x, spd.y);
    }
}
