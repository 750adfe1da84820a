/*
 * Drives its affected objects every physics step. While active, it powers each object that has a
 * PowerEffect or else activates the object; while inactive, it depowers or deactivates them.
 * turnOn sets the state opposite to startEnabled, and it must be called again within five steps to
 * hold it, because the counter then reverts the state. The sprite shows defaultColor whenever the
 * state equals startEnabled.
 */
using UnityEngine;

public class CrystalTarget : MonoBehaviour {

    public GameObject[] affectedObjs;
    private bool active;
    public bool startEnabled;
    private int offCounter;
    public Color defaultColor;
    public Color poweredColor;
	// Use this for initialization
	void Start () {
        active = startEnabled;
	}
	
	void FixedUpdate () {
        if (offCounter > 0)
        {
            offCounter--;
            if (offCounter == 0)
            {
                turnOff();
            }
        }
        for (int i = 0; i < affectedObjs.Length; i++)
        {
            if (affectedObjs[i] != null)
            {
                if (active) {
                    PowerEffect p = affectedObjs[i].GetComponent<PowerEffect>();
                    if (p == null)
                    {
                        affectedObjs[i].SetActive(true);
                    }
                    else
                    {
                        p.power();
                    }
                }
                else {
                    PowerEffect p = affectedObjs[i].GetComponent<PowerEffect>();
                    if (p == null)
                    {
                        affectedObjs[i].SetActive(false);
                    }
                    else
                    {
                        p.depower();
                    }
                }
            }
        }
        if (active == startEnabled)
        {
            GetComponent<SpriteRenderer>().color = defaultColor;
        }
        else {
            GetComponent<SpriteRenderer>().color = poweredColor;
        }
	}

    public void turnOn() {
        active = !startEnabled;
        // Five steps of grace; each repeated call restarts the count, so continual laser hits keep
        // the target on.
        offCounter = 5;
    }

    public void turnOff()
    {
        active = startEnabled;
    }
}
