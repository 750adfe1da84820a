/*
 * Keeps a block in its on layer while a countdown timer, set by setTimer, runs, and moves it to
 * its off layer once the timer reaches zero. Non-gate blocks blink faster and faster as the timer
 * runs down; gate blocks keep the on colour until it expires.
 */
using UnityEngine;

public class CrystalBlock : MonoBehaviour {

	public bool on;
	int timer;

	public bool gate;
    public float onTime;

    public SpriteRenderer rend;
    public Color onCol;
    public Color offCol;

    private int onLayer;
    private int offLayer;

	void Start () {
		rend = GetComponent<SpriteRenderer>();
        // on picks which of layers 9 and 0 is used while the timer runs; the other layer is used
        // once it has expired.
        if (on)
        {
            onLayer = 9;
            offLayer = 0;
        }
        else {
            onLayer = 0;
            offLayer = 9;
        }
	}
	
	void FixedUpdate () {
		if(gate!=true){
			if (timer > 150) {
                timer--;
                rend.color = onCol;
                gameObject.layer = onLayer;
			} else if (timer > 80) {
                timer--;
                gameObject.layer = onLayer;
                // Above 80 the colour flips every 10 steps, above 40 every 5, and below that every
                // step; e.g. timer 94 gives 94/10 = 9, which is odd, so offCol.
                if ((timer/10) % 2 == 0)
                {
                    rend.color = onCol;
                }
                else {
                    rend.color = offCol;
                }
                
			}
			else if(timer > 40) {
				timer--;
                gameObject.layer = onLayer;
                if ((timer/5) % 2 == 0)
                {
                    rend.color = onCol;
                }
                else
                {
                    rend.color = offCol;
                }
			}
			else if(timer > 0) {
				timer--;
                gameObject.layer = onLayer;
                if ((timer) % 2 == 0)
                {
                    rend.color = onCol;
                }
                else
                {
                    rend.color = offCol;
                }
            }

            else
            {
                rend.color = offCol;
                gameObject.layer = offLayer;
            }
		} else if (timer > 0) {
            rend.color = onCol;
			timer--;
            gameObject.layer = onLayer;
		}
		else {
            rend.color = offCol;
            gameObject.layer = offLayer;
        }
	}
	
	public void setTimer(int c){
		timer = c;
	}
}
