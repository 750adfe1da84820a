using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    // The second room, to the right of the first (x 8.9 to 26.7), closed by a wall at x 20: a
    // pushable box that a reset sends back (riders are carried when it moves), a platform running
    // three waypoints with a mirror cube riding it, and a lift that starts when the player comes
    // near from level 2 on. In the hub: the room's picture of the levels done and a door to Blueland.
    static void Rooms()
    {
        Block("Wall 2", 20f, 0f, 1f, 10f);
        GameObject box = Tagged(Block("Box", 13f, -2f, 1f, 1f), "MovingPlatform");
        box.AddComponent<Rigidbody2D>();
        box.AddComponent<BlockPush>().amount = 6f;
        box.AddComponent<ResetObject>();
        box.AddComponent<MPOther>();

        MovingPlatform mp = Tagged(Block("Moving Platform", 15f, 0f, 1.5f, 0.3f), "MovingPlatform").AddComponent<MovingPlatform>();
        mp.waypoints = new[] { new Vector3(15f, 0f), new Vector3(18f, 0f), new Vector3(18f, 2f) };
        mp.transitionDurationPerUnit = 0.5f;
        GameObject cube = Tagged(Block("Mirror Cube", 15f, 0.45f, 0.6f, 0.6f), "Reflect");
        cube.AddComponent<Rigidbody2D>();
        cube.AddComponent<ResetObject>();
        StayOnMovingPlatform rider = cube.AddComponent<StayOnMovingPlatform>();
        rider.charWidth = 0.6f;
        rider.distToGround = 0.4f;

        MovingPlatform lift = Block("Lift", 11f, -1f, 1.5f, 0.3f).AddComponent<MovingPlatform>();
        lift.waypoints = new[] { new Vector3(11f, -1f), new Vector3(11f, 3f) };
        lift.oneWay = true;
        lift.reqLevel = 2;

        if (SceneManager.GetActiveScene().name != "Hub") return;
        HubRoom hub = Add<HubRoom>("Hub Room", null, 4f, 3.5f);
        hub.gameObject.AddComponent<SpriteRenderer>();
        hub.grey = Art("grey"); hub.justBlue = Art("blue"); hub.blueGreen = Art("blueGreen"); hub.blueGreenRed = Art("blueGreenRed");
        GameObject door = Make("Door", null, 17f, -2f);
        door.AddComponent<BoxCollider2D>().isTrigger = true;
        door.AddComponent<SpriteRenderer>().sprite = Art("door");
        SceneTrans st = door.AddComponent<SceneTrans>();
        st.toLoad = "Blueland";
        st.reqLevel = 0;
    }
}
