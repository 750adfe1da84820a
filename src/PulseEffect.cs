/*
 * Base for objects that respond to a pulse arriving from a direction.
 */
using UnityEngine;

public abstract class PulseEffect : MonoBehaviour {

    public abstract void doSomething(Vector3 direction);
}
