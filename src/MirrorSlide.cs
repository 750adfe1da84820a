/*
 * Slides a mirror between two end positions and draws the track between them with a LineRenderer.
 * A pulse restarts the interpolation. If the pulse's normalised direction leans more than 0.3 from
 * the current end toward the other on an axis where the ends differ, the far end becomes the
 * target. FixedUpdate advances t at transitionSpeed per second, clamped at 1, and lerps from the
 * opposite end to the target.
 */
using UnityEngine;

public class MirrorSlide : PulseEffect {

    public Vector3 position0;
    public Vector3 position1;
    private Vector3 targetPosition;
    private float t;
	public float transitionSpeed = 0.1f;
    private LineRenderer lr;
	void Start () {
        // A mirror that a load put at its second end stays there; any other starts at the first.
        if (transform.position != position1)
            transform.position = position0;
        targetPosition = transform.position;
        lr = GetComponent<LineRenderer>();
        lr.numPositions = 2;
        lr.SetPosition(0, position0);
        lr.SetPosition(1, position1);

	}
	
	void FixedUpdate () {
        if (t < 1f)
        {
            t += transitionSpeed * Time.fixedDeltaTime;
        }
        if (t > 1)
        {
            t = 1;
        }
        if (transform.position != targetPosition)
        {

            if (targetPosition == position1)
            {
                // Because t restarts at 0 on each pulse, a slide takes 1/transitionSpeed seconds;
                // e.g. 0.1 gives ten seconds, and t 0.5 between (0,0,0) and (4,0,0) gives (2,0,0).
                transform.position = Vector3.Lerp(position0, position1, t);
            }
            else {
                transform.position = Vector3.Lerp(position1, position0, t);
            }
        }
	}
    public override void doSomething(Vector3 direction)
    {

        t = 0f;
        // Normalising makes the 0.3 thresholds depend on the pulse's angle, not its strength; e.g.
        // (3,1) becomes about (0.95, 0.32), which passes both tests.
        direction = direction / direction.magnitude;
        // From position0 the push must lean toward position1; from position1 it must lean back
        // toward position0. An axis on which both ends match is ignored.
        if (targetPosition == position0)
        {
            if (position0.x > position1.x)
            {
                if (direction.x < -0.3f)
                {
                    targetPosition = position1;
                }
            }
            else if (position0.x < position1.x) {
                if (direction.x > 0.3f) {
                    targetPosition = position1;
                }
            }
            if (position0.y > position1.y)
            {
                if (direction.y < -0.3f)
                {
                    targetPosition = position1;
                }
            }
            else if (position0.y < position1.y)
            {
                if (direction.y > 0.3f)
                {
                    targetPosition = position1;
                }
            }
        }
        else
        {
            if (position0.x > position1.x)
            {
                if (direction.x > 0.3f)
                {
                    targetPosition = position0;
                }
            }
            else if (position0.x < position1.x)
            {
                if (direction.x < -0.3f)
                {
                    targetPosition = position0;
                }
            }
            if (position0.y > position1.y)
            {
                if (direction.y > 0.3f)
                {
                    targetPosition = position0;
                }
            }
            else if (position0.y < position1.y)
            {
                if (direction.y < -0.3f)
                {
                    targetPosition = position0;
                }
            }
        }
    }
}
