/*
 * Base for objects that react to being powered or depowered.
 */
using UnityEngine;

public abstract class PowerEffect : MonoBehaviour {

    public abstract void power();
    public abstract void depower();

}
