/*
 * Gives LoadManager its prefabs, a player, a spin mirror, a slide mirror, a pushable mirror and a
 * two-point moving platform, built by the scene helpers on Engine.Prefab assets rather than scene
 * objects.
 */
using UnityEngine;

public static partial class Scenes
{
    // LoadManager's prefabs, which a load puts where the save says.
    static void SavePrefabs(LoadManager lm)
    {
        lm.player = Player(Engine.Prefab("Player"));
        lm.mirror = SpinMirror(Engine.Prefab("Mirror")).gameObject;
        lm.slidemirror = SlideMirror(Engine.Prefab("SlideMirror")).gameObject;
        lm.pushmirror = Mirror(Engine.Prefab("PushMirror"), 45f);
        lm.pushmirror.AddComponent<Rigidbody2D>();
        lm.pushmirror.AddComponent<BlockPush>().amount = 6f;
        lm.platform = Tagged(Shape(Engine.Prefab("Moving Platform"), 2f, 0.3f), "MovingPlatform");
        lm.platform.AddComponent<MovingPlatform>().waypoints = new[] { new Vector3(-2f, 0f), new Vector3(2f, 0f) };
        lm.platform.AddComponent<Saveable>();
    }
}
