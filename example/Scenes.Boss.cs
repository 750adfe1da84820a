/*
 * Builds the boss level: the same camera, player and ground as the other levels, then a boss whose
 * sprites, six hover positions and attack settings are filled in, with a shot prefab from
 * BossShot, a laser emitter from BossLaser and a shadow prefab. These come from Engine.Prefab, so
 * they are assets rather than scene objects.
 */
using UnityEngine;

public static partial class Scenes
{
    // The boss level: the camera, the player and its mirror, the ground, and the boss with its
    // shot, laser and afterimage prefabs.
    static void BossLevel()
    {
        MainCamera().gameObject.AddComponent<CameraController>();
        Player(Make("Player", null, 0f, -2f));
        Block("Ground", 0f, -3f, 40f, 1f);

        GameObject go = Make("Boss", null, 6f, 2f);
        go.layer = 10;
        go.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 2f);
        Boss boss = go.AddComponent<Boss>();
        // The chained assignment makes Roy both the boss's starting sprite and its Roy field.
        go.AddComponent<SpriteRenderer>().sprite = boss.Roy = Art("Roy");
        boss.RoyFloat = Art("RoyFloat"); boss.RoyCharge = Art("RoyCharge");
        boss.RoyFire = Art("RoyFire"); boss.RoyHit = Art("RoyHit");
        boss.positionPoints = new Vector3[] {
            new Vector3(-6f, 1.5f), new Vector3(-3f, 3f), new Vector3(3f, 3f),
            new Vector3(6f, 1.5f), new Vector3(0f, 2f), new Vector3(0f, 3.5f) };
        boss.mvmntSpd = 500f;
        boss.aimDelay = 0.5f;
        boss.ringRapidfireDelay = 0.1f;
        boss.machinegunRate = 5f;
        boss.machinegunSpeed = 1.5f;
        boss.projectile = BossShot();
        boss.laser = BossLaser();
        boss.shadow = Engine.Prefab("Shadow");
        boss.shadow.AddComponent<SpriteRenderer>().sprite = Art("RoyShadow");
        boss.shadow.AddComponent<BossShadow>();
    }

    // The boss's shot: grows, then flies at the player; a trigger.
    static GameObject BossShot()
    {
        GameObject shot = Engine.Prefab("BossProjectile");
        // Layer 16 is also the layer of the shooter's shot in the level scene.
        shot.layer = 16;
        shot.AddComponent<SpriteRenderer>().sprite = Art("shot");
        shot.AddComponent<BoxCollider2D>().isTrigger = true;
        BossProjectile p = shot.AddComponent<BossProjectile>();
        p.size = 0.3f;
        p.growthTime = 0.5f;
        p.delay = 0.5f;
        p.speed = 1f;
        p.lifetime = 4f;
        return shot;
    }

    // The laser emitter: slides into place pointing down, charges, then fires its beam.
    static BossLaser BossLaser()
    {
        GameObject go = Engine.Prefab("BossLaser");
        BossLaser bl = go.AddComponent<BossLaser>();
        bl.spr = go.AddComponent<SpriteRenderer>();
        bl.move = Art("laserMove"); bl.charge = Art("laserCharge"); bl.fire = Art("laserFire");
        bl.angle = 270f;
        bl.delay = 1f;
        bl.growthTime = 0.4f;
        bl.laserSize = 0.3f;
        // The beam is its own prefab, not a child of the emitter; the emitter reaches it only
        // through its laser field.
        GameObject beam = Engine.Prefab("Laser");
        beam.AddComponent<LineRenderer>();
        bl.laser = beam.AddComponent<Laser>();
        bl.laser.laserOn = true;
        bl.laser.maxDist = 30;
        return bl;
    }
}
