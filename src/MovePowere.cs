/*
 * Moves an object between two positions as its power changes: power sends it to position0 and
 * depower to position1, interpolating at transitionSpeed per second. canPower makes repeated calls
 * of the same kind do nothing, while firstTime lets the first call of either kind through.
 */
using UnityEngine;

public class MovePowere : PowerEffect {
    public Vector3 position0;
    public Vector3 position1;
    private Vector3 targetPosition;
    private float t;
    public float transitionSpeed = 2f;
    private LineRenderer lr;
    private bool firstTime;
    private bool canPower = true;
    void Start()
    {
        firstTime = true;
        transform.position = position0;
        targetPosition = position0;
    }

    void FixedUpdate()
    {
        if (t < 1)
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
                transform.position = Vector3.Lerp(position0, position1, Mathf.Min(1f, t));
            }
            else
            {
                transform.position = Vector3.Lerp(position1, position0, Mathf.Min(1f, t));
            }
        }
    }

    public override void power()
    {
        if (canPower || firstTime)
        {
            if (transform.position == targetPosition)
            {
                t = 0;
            }
            else {
                // Reversing mid-move continues from the same point, because the lerp now runs from
                // the other end; e.g. t 0.3 toward position1 becomes t 0.7 toward position0.
                t = 1 - t;
            }
            targetPosition = position0;
            canPower = false;
            firstTime = false;
        }
    }

    public override void depower()
    {
        if (!canPower || firstTime)
        {
            if (transform.position == targetPosition)
            {
                t = 0;
            }
            else
            {
                t = 1 - t;
            }
            targetPosition = position1;
            canPower = true;
            firstTime = false;
        }
    }
}
