/*
 * A pulse pushes the block sideways, adding amount times the pulse direction's x to its velocity
 * and playing a sound; reset puts it back at its starting position.
 */
using UnityEngine;

public class BlockPush : PulseEffect {

    public float amount;
    public Vector3 startPosition;

    void Start()
    {
        startPosition = transform.position;
    }
	public override void doSomething (Vector3 direction) {
        Rigidbody2D r = GetComponent<Rigidbody2D>();
        r.velocity = new Vector3(direction.x * amount + r.velocity.x, r.velocity.y);
        AudioManager.instance.playSound(8, 5f, false);
	}

    public void reset() {
        transform.position = startPosition;
    }
}
