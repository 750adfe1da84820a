/*
 * Renders a laser beam as a LineRenderer polyline, recomputed every frame while laserOn. drawLaser
 * raycasts from the source along startRot and adds a vertex at each hit. It reflects off objects
 * tagged Reflect and stops at other surfaces, on a miss or at the vertex limit. Hits also trigger
 * the player, power crystals, bats, end crystals and crystal blocks; the beam passes a crystal
 * block only while its on flag is set. FixedUpdate separately pulses the beam width up and down.
 */
using UnityEngine;

public class Laser : MonoBehaviour {

    public bool laserOn;
    public int maxDist;
    public LineRenderer lr;
    public string refTag = "Reflect";
    public float startRot;
    private bool iactive;
    private Vector2 currot;
    private Vector2 curpos;
    public int limit = 100;
    private int verti = 1;
    private Collider2D prevCol;

    private int prevLayer;

    public float startWidth;
    public float stretchAmount;
    public int stretchTimer;//number of frames each side is stretched away from starting value
    private float curStretch;
    private int curTime;
    private bool polarity;
    /// <summary>
    /// Raycast mask covering every layer except 8, 11, 12, 13 and 16.
    /// </summary>
    public int layermask = ~(1 << 8 | 1 << 11 | 1 << 12 | 1 << 13 | 1 << 16);
	// Use this for initialization
	void Start () {
        lr = GetComponent<LineRenderer>();
        // Starting at -stretchTimer with polarity true, the width grows for about 2*stretchTimer
        // steps and then shrinks back over a similar span.
        curTime = -stretchTimer;
        polarity = true;
	}
	
	// Update is called once per frame
	void Update () {
        if (laserOn)
        {
            drawLaser();
        }
	}

    void FixedUpdate() {
        lr.startWidth = startWidth + curStretch;
        lr.endWidth = startWidth + curStretch;
        if (polarity)
        {
            curStretch = curStretch + stretchAmount;
            curTime++;
            if (curTime > stretchTimer)
            {
                polarity = false;
            }
        }
        else
        {
            curStretch = curStretch - stretchAmount;
            curTime--;
            if (curTime < -1 * stretchTimer)
            {
                polarity = true;
            }
        }

    }

    //Traces the laser path, reflecting it off mirrors and triggering whatever it hits
    public void drawLaser()
    {
        verti = 1;
        iactive = true;
        // The initial direction and position of the laser ray
        currot = new Vector2(Mathf.Cos(startRot * Mathf.PI / 180), Mathf.Sin(startRot * Mathf.PI / 180));
        curpos = new Vector2(transform.position.x, transform.position.y);

        // Initially there is one node, the source of the laser
        lr.numPositions = 1;
        lr.SetPosition(0, transform.position);
        lr.useWorldSpace = true;
        // Cast a ray until we hit a proper non-reflecting surface
        while (iactive == true)
        {
            verti += 1;
            lr.numPositions = verti;



            RaycastHit2D hit = Physics2D.Raycast(curpos, currot, maxDist, layermask);
            if (hit.collider != null)
            {
                curpos = hit.point;
                lr.SetPosition(verti - 1, curpos);
                
                if (hit.transform.gameObject.tag != refTag)
                {
                    iactive = false;
                }
                if (prevCol != null) {
                    prevCol.gameObject.layer = prevLayer;
                }
                prevCol = hit.collider;
                prevLayer = hit.collider.gameObject.layer;
                // Layer 8 is excluded by layermask, so the next ray in this trace ignores the
                // surface it just left instead of hitting it again at the same point; the previous
                // one is restored first.
                hit.collider.gameObject.layer = 8;

                if (hit.collider.gameObject.name == "Player")
                {
                    Debug.Log("PLAYER GOT REKT");
                    hit.collider.gameObject.GetComponent<BossLaserEffect>().playerHit();
                }

                if (hit.collider.gameObject.tag == "PowerCrystal")
                {
                    hit.collider.gameObject.GetComponent<CrystalTarget>().turnOn();
                }

                if (hit.collider.gameObject.tag == "Bat")
                {
                    if (hit.collider.gameObject.GetComponent<Bat>().dead == false) {
                        hit.collider.gameObject.GetComponent<Bat>().die();
                    }
                }
                if (hit.collider.gameObject.tag == "EndCrystal") {
                    hit.collider.gameObject.GetComponent<EndCrystal>().illuminate();
                }

                // Any surface not tagged Reflect ends the beam, except a Crystal block whose on
                // flag is set. Hitting a crystal also sets its timer to onTime times 50 ticks;
                // e.g. onTime 2 gives 100.
                if (hit.collider.gameObject.tag != "Reflect" || hit.collider.gameObject.tag == "PushMirror")
                {
                    if (hit.collider.gameObject.tag == "Crystal")
                    {
                        hit.collider.gameObject.GetComponent<CrystalBlock>().setTimer((int)(hit.collider.gameObject.GetComponent<CrystalBlock>().onTime * 50f));
                        if (hit.collider.gameObject.GetComponent<CrystalBlock>().on) {
                            iactive = true;
                        }
                        else {
                            iactive = false;
                        }
                    }
                    else {
                        iactive = false;
                    }
                }

                if (hit.collider.gameObject.tag == "Reflect")
                {
                    // Only a Reflect surface bends the beam; the next ray starts at the hit point
                    // along the mirrored direction.
                    currot = Vector2.Reflect(currot, hit.normal);
                }
            }    
            else
            {
                // On a miss, the final segment is drawn out to maxDist along the current
                // direction.
                lr.SetPosition(verti - 1, curpos + currot * maxDist);
                iactive = false;
            }
            // Caps the polyline at limit vertices, so a beam bouncing between mirrors cannot loop
            // forever.
            if (verti > limit - 1)
            {
                iactive = false;
            }
        }
        // Puts the last hit object back on its original layer once tracing is done.
        if (prevCol != null)
        {
            prevCol.gameObject.layer = prevLayer;
        }
    }

    public void turnOn()
    {
        laserOn = true;
    }

    public void turnOff()
    {
        laserOn = false;
    }
}
