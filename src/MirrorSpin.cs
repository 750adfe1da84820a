/*
 * A pulse plays a sound, sets the mirror spinning and lowers its rest angle by 90 degrees. While
 * rotAmnt remains, it spins with decreasing speed and is untagged, so it does not reflect lasers.
 * After that it snaps to targetRot and is tagged Reflect again.
 */
using UnityEngine;

public class MirrorSpin : PulseEffect {

    public float spinSpeed;
    private float curSpinSpeed;
    public float deccel;
    public float rotAmnt;
    public float targetRot;
    public float targetRotation;

	void Start () {
	    rotAmnt = 0;
        targetRot = transform.rotation.eulerAngles.z;
	}
	
	void FixedUpdate () {
        if (rotAmnt > 0)
        {
            transform.Rotate(0, 0, curSpinSpeed * Time.fixedDeltaTime, Space.Self);
            rotAmnt -= Mathf.Abs(curSpinSpeed) * Time.fixedDeltaTime;
            curSpinSpeed -= deccel;
            gameObject.tag = "Untagged";
        }
        else {
            transform.rotation = Quaternion.AngleAxis(targetRot, Vector3.forward);
            gameObject.tag = "Reflect";
        }
	}

    public override void doSomething(Vector3 direction)
    {
        AudioManager.instance.playSound(10, 4f, false);
        rotAmnt = 810;
        targetRot = (targetRot - 90) % (360);
        curSpinSpeed = spinSpeed;
        gameObject.tag = "Untagged";
    }
}
