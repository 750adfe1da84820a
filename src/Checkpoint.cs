using UnityEngine;

public class Checkpoint : MonoBehaviour {
    //the player
    private GameObject player;
    //when the checkpoint is on
    public Color ison;
    //when the checkpoint is off
    public Color isoff;
    //if the checkpoint is activated
    private bool activated;

    //The checkpoint is activated when the player gets this close
    public float checkpointDist = 0.5f;
    //The sprite
    private SpriteRenderer spr;
    /// <summary>
    /// Saving happens once per approach: it is re-armed only after the player walks back out of
    /// range.
    /// </summary>
    private bool shouldSave = true;
    // Use this for initialization
    void Start() {

        player = GameObject.Find("Player");
        activated = false;
        spr = GetComponent<SpriteRenderer>();
    }

	void FixedUpdate () {
        if (player != null)
        {
            if (shouldSave && Vector2.Distance(transform.position, player.transform.position) < checkpointDist)
            {
                activated = true;
                // Saved one unit above the player, so a respawn does not start inside the ground.
                CameraController.lastCheckpoint = player.transform.position + Vector3.up;
                shouldSave = false;
            }
            else if (Vector2.Distance(transform.position, player.transform.position) >= checkpointDist)
            {
                shouldSave = true;
            }
        }
        else
        {
            player = GameObject.Find("Player");
        }
        if (activated)
        {
            spr.color = ison;
        }
        else {
            spr.color = isoff;
        }
    }
}
