/*
 * Builds the ordinary level scene and the player rig. Level places a following camera, the player
 * at (0, -2), the ground and a left wall, then adds Puzzles and Rooms; Block and Shape give a
 * named object a box collider and a sprite of the same name. Player and PlayerMirror only add
 * components and children, so they work on a scene object or an Engine.Prefab alike, as the save
 * prefabs use them.
 */
using UnityEngine;

public static partial class Scenes
{
    static Sprite Art(string name) { return new Sprite(name); }

    // The level scene, registered for every level name: the camera, the player with its mirror, and
    // the room's ground and wall.
    static void Level()
    {
        MainCamera().gameObject.AddComponent<CameraController>();
        Player(Make("Player", null, 0f, -2f));
        Block("Ground", 0f, -3f, 40f, 1f);
        Block("Wall", -8f, 0f, 1f, 10f);
        Puzzles();
        Rooms();
    }

    public static GameObject Block(string name, float x, float y, float w, float h)
    {
        return Shape(Make(name, null, x, y), w, h);
    }

    static GameObject Shape(GameObject go, float w, float h)
    {
        go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        // The sprite is named after the object, so the "Ground" block gets Art("Ground").
        go.AddComponent<SpriteRenderer>().sprite = Art(go.name);
        return go;
    }

    // The player with its mirror, on a scene object or a prefab (whose arm can only point at a
    // mirror inside it).
    public static GameObject Player(GameObject go)
    {
        go.layer = 13;
        go.tag = "Reflect";
        Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
        rb.gravityScale = 1.3f;
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 1f);
        go.AddComponent<SpriteRenderer>();
        PlayerController pc = go.AddComponent<PlayerController>();
        pc.movementSpeed = 20f;
        pc.jumpSpeed = 7f;
        pc.pulseForce = 300f;
        pc.spinRange = 4f;
        pc.air = new PhysicsMaterial2D("air");
        pc.ground = new PhysicsMaterial2D("ground");
        pc.bodyIdle = Art("bodyIdle"); pc.capeIdle = Art("capeIdle");
        pc.bodyMove = Art("bodyMove"); pc.capeMove = Art("capeMove");
        pc.bodyJump = Art("bodyJump"); pc.capeJump = Art("capeJump");
        pc.damage = Art("damage");
        // Cape, arm and mirror are children placed in world terms at the player's position, the
        // mirror 1.5 to the right, matching its dist of 1.5.
        pc.cape = Make("Cape", go, go.transform.position.x, go.transform.position.y);
        pc.cape.AddComponent<SpriteRenderer>();
        pc.arm = Make("Arm", go, go.transform.position.x, go.transform.position.y);
        pc.arm.AddComponent<SpriteRenderer>().sprite = Art("arm");
        pc.arm.AddComponent<Arm>().mirror = PlayerMirror(Make("Player Mirror", go, go.transform.position.x + 1.5f, go.transform.position.y));
        // Each Player call makes its own Pulse prefab with four frames.
        GameObject pulse = Engine.Prefab("Pulse");
        pulse.AddComponent<SpriteRenderer>();
        Pulse p = pulse.AddComponent<Pulse>();
        p.frames = new[] { Art("pulse0"), Art("pulse1"), Art("pulse2"), Art("pulse3") };
        pc.pulseFX = pulse;
        go.AddComponent<BossLaserEffect>();
        go.AddComponent<Saveable>();
        return go;
    }

    public static GameObject PlayerMirror(GameObject go)
    {
        go.layer = 12;
        go.AddComponent<Rigidbody2D>().gravityScale = 0f;
        go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.2f);
        go.AddComponent<SpriteRenderer>().sprite = Art("mirror");
        go.AddComponent<PlayerMirror>().dist = 1.5f;
        return go;
    }
}
