using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour {
    //Where the camera is taken to after the transition
    public Vector3 target;
    //Whether the camera may start a transition
    private bool canTransition;
    //A reference to the player. Technically, it takes an initial reference to a gameobject
    //called player, so it might matter what nodes are attached to the player, lol
    public GameObject player;
    //Screen height
    public static float screenHeight = 0;
    //Screen Width
    public static float screenWidth;

    //The current index of the camera
    public int curXRoom;
    public int curYRoom;

    //The very first position of the camera
    public static Vector3 originPoint;

    //The current checkpoint of the player
    public Vector3 curCheckPoint;

    //The Overall Manager
    public OverlayManager lM;

    private bool canReset;

    //This static reference is necessary for the scene-changing ending of level 3
    public static CameraController obj;

    //for player death when game wants to save
    public static Vector3 lastCheckpoint;
    //Tells the game what level number we're on. The hub is 0.
    public static int curLevel;

    //Transition time.
    public float transitionDuration = 2.5f;

    public bool abrupt;

    //Buffer distance past the room edge before a transition.
    public float xbuffer = 0.8f;
    public float ybuffer = 1.6f;



	// Use this for initialization
    void Awake() {
        originPoint = transform.position;

        Camera cam = Camera.main;
        Vector2 cornerPoint = new Vector2(1, 1);
        // The viewport corner (1,1) in world space; doubling it gives screen size only while the
        // camera sits at the world origin during Awake.
        Vector2 worldcornerPoint = cam.ViewportToWorldPoint(cornerPoint);
        screenHeight = worldcornerPoint.y * 2;
        screenWidth = worldcornerPoint.x * 2;
        lM = OverlayManager.instance;
        if (obj == null)
        {
            obj = GetComponent<CameraController>();
        }
        else {
            // Removes only this component, not the object, when a controller already exists.
            Destroy(this);
        }
    }
    void Start () {
        canTransition = true;
        player = GameObject.Find("Player");
        canReset = true;
        lastCheckpoint = player.transform.position;
        curCheckPoint = player.transform.position;
	}
	
	void FixedUpdate () {
        if(player != null)
        {
            checkTrans();
        }
        else
        {
            player = GameObject.Find("Player");
        }
	}

    //Pressing r will take the game back to the last checkpoint and reset all the objects in this level to their original positions.
    void Update()
    {
        if (canReset && Input.GetKeyDown("r"))
        {
            StartCoroutine(resetAll());
        }
    }
    //Sets player position to the last checkpoint and restores the player and the level.
    public void reset() {
        player.transform.position = lastCheckpoint;
        player.GetComponent<PlayerController>().dead = false;
        player.GetComponent<PlayerController>().HP = 3;
        player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        // Layer 13 is the layer the player is restored to after death.
        player.layer = 13; //back to default layer

        if (GameObject.Find("Wall of Flesh") != null)
        {
            GameObject.Find("Wall of Flesh").GetComponent<MovingPlatform>().curWaypoint = 0;
            GameObject.Find("Wall of Flesh").GetComponent<MovingPlatform>().t = 0;
        }

        //Reset every reflecting object in the level to its original position.
        GameObject[] allGameObjects = GameObject.FindGameObjectsWithTag("Reflect");
        for (int i = 0; i < allGameObjects.Length; i++)
        {
            ResetObject r = allGameObjects[i].GetComponent<ResetObject>();
            if (r != null)
            {
                r.reset(curXRoom, curYRoom);
            }
            Rigidbody2D rbody = allGameObjects[i].GetComponent<Rigidbody2D>();
            if (rbody != null) {
                rbody.velocity = Vector3.zero;
            }
        }

        GameObject boss = GameObject.Find("Boss");
        // A reset while a boss exists leaves the level and returns to the hub.
        if (boss != null) {
            LoadManager.instance.changeScene("Hub");
        }
    }

    //Checks if the player is leaving the room, and goes to a new one accordingly
    public void checkTrans() {
        if (!player.GetComponent<PlayerController>().dead)
        {
            float playerX = player.transform.position.x;
            float playerY = player.transform.position.y;
            if (playerX - xbuffer > originPoint.x + (screenWidth * curXRoom) + (screenWidth / 2))
            {
                curXRoom += 1;
                target = originPoint + (Vector3.right * screenWidth * curXRoom) + (Vector3.up * screenHeight * curYRoom);
                // Stores where the player crossed into the new room, used as the respawn point by
                // resetAll.
                updateCheckpoint(playerX, playerY);
                StartCoroutine(Transition());
                return;
            }
            if (playerX + xbuffer < originPoint.x + (screenWidth * curXRoom) - (screenWidth / 2))
            {
                curXRoom -= 1;
                target = originPoint + (Vector3.right * screenWidth * curXRoom) + (Vector3.up * screenHeight * curYRoom);
                updateCheckpoint(playerX, playerY);
                StartCoroutine(Transition());
                return;
            }
            if (playerY - ybuffer > originPoint.y + (screenHeight * curYRoom) + (screenHeight / 2))
            {
                curYRoom += 1;
                target = originPoint + (Vector3.right * screenWidth * curXRoom) + (Vector3.up * screenHeight * curYRoom);
                updateCheckpoint(playerX, playerY);
                StartCoroutine(Transition());
                return;
            }
            if (playerY + ybuffer < originPoint.y + (screenHeight * curYRoom) - (screenHeight / 2))
            {
                curYRoom -= 1;
                target = originPoint + (Vector3.right * screenWidth * curXRoom) + (Vector3.up * screenHeight * curYRoom);
                updateCheckpoint(playerX, playerY);
                StartCoroutine(Transition());
                return;
            }
        }
    }
    //The transition can be shortened or ended prematurely if abrupt becomes true.
    public void cutToPlayer() {
        Debug.Log("uh");
        transform.position = target;
        abrupt = false;
    }
    //Coroutine for smooth transition.
    IEnumerator Transition() {
        // When abrupt is set, the camera jumps straight to the target instead of sliding.
        if (abrupt) {
            cutToPlayer();
            yield break;
        }
        // A transition requested while one is running does not start a second slide; the room
        // index still changes.
        if (canTransition)
        {
            canTransition = false;
            var startingPos = transform.position;
            var t = 0f;

            while (t < 1f)
            {
                if (abrupt) {
                    break;
                }
                // Dividing by transitionDuration makes t reach 1 after that many seconds, scaled
                // by timeScale.
                t += Time.deltaTime * (Time.timeScale / transitionDuration);

                transform.position = Vector3.Lerp(startingPos, target, t);
                yield return 0;
            }
            canTransition = true;
        }
    }
    //Update a new checkpoint
    public void updateCheckpoint(float x, float y)
    {
        curCheckPoint = new Vector3(x, y, 0);
    }

    //reset all objects this level to their original state.
    public IEnumerator resetAll() {
        // Blocks further resets until this one has faded, reset objects and moved the player.
        canReset = false;
        // Waits for the fade to finish so the reset happens off screen.
        yield return StartCoroutine(lM.fadeIn());
        GameObject[] gs = FindObjectsOfType<GameObject>();
        for (int i = 0; i < gs.Length; i++)
        {
            ResetObject r = gs[i].GetComponent<ResetObject>();
            if (r != null)
            {
                r.reset(curXRoom, curYRoom);
            }
        }
        player.transform.position = curCheckPoint;
        StartCoroutine(lM.fadeOut());
        canReset = true;
    }
}
