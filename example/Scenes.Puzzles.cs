using UnityEngine;

public static partial class Scenes
{
    // The level's puzzles and foes, clear of the player's start at (0, -2). The laser's beam runs
    // right along y = 1 into the slide mirror, which turns it down; pushed up, the mirror lets it on
    // to the spin mirror, which turns it up through the crystal block to the target (which raises
    // the platform, whose lamp stays put, and shows the secret), or, a quarter turn on, down to the
    // end crystal. On the ground: a crate and a spring to the right, a checkpoint and spikes to the
    // left, below the shooter on the left wall and a dart that the mirror can turn to it; a bat above.
    static void Puzzles()
    {
        Laser laser = Add<Laser>("Laser", null, -7f, 1f);
        laser.gameObject.AddComponent<LineRenderer>();
        laser.laserOn = true;
        laser.maxDist = 30;
        laser.startWidth = 0.1f;

        MirrorSlide ms = SlideMirror(Make("SlideMirror", null, -3f, 1f));
        ms.position0 = new Vector3(-3f, 1f);
        ms.position1 = new Vector3(-3f, 2.6f);
        SpinMirror(Make("Mirror", null, 1f, 1f));

        CrystalBlock cb = Tagged(Block("Crystal Block", 1f, 2.8f, 0.8f, 0.4f), "Crystal").AddComponent<CrystalBlock>();
        cb.on = true;
        cb.onTime = 4f;
        cb.onCol = Color.green;
        cb.offCol = Color.black;

        GameObject platform = Block("Platform", 7f, 0.5f, 1.5f, 0.3f);
        MovePowere mp = platform.AddComponent<MovePowere>();
        mp.position0 = new Vector3(7f, 0.5f);
        mp.position1 = new Vector3(7f, -1f);
        GameObject lamp = Make("Lamp", platform, 7f, 0.9f);
        lamp.AddComponent<SpriteRenderer>().sprite = Art("lamp");
        lamp.AddComponent<PulseThang>();
        GameObject secret = Make("Secret", null, 3f, 4.3f);
        secret.AddComponent<SpriteRenderer>().sprite = Art("secret");
        secret.SetActive(false);
        CrystalTarget target = Tagged(Block("Crystal Target", 1f, 4.3f, 0.6f, 0.6f), "PowerCrystal").AddComponent<CrystalTarget>();
        target.affectedObjs = new[] { platform, secret };
        target.defaultColor = Color.white;
        target.poweredColor = Color.blue;

        EndCrystal end = Tagged(Block("End Crystal", 1f, -0.6f, 0.6f, 0.6f), "EndCrystal").AddComponent<EndCrystal>();
        end.nextLevelName = "Hub";
        end.newLevel = 1;
        end.illuminationColor = Color.red;

        GameObject crate = Block("Crate", 3f, -2f, 1f, 1f);
        crate.AddComponent<Rigidbody2D>();
        crate.AddComponent<BlockPush>().amount = 6f;
        Tagged(Block("Spring", 5.5f, -2.2f, 1f, 0.6f), "Spring").AddComponent<Spring>().springFactor = 1.3f;
        Tagged(Block("Spikes", -4.5f, -2.45f, 1.5f, 0.1f), "Spikes");
        Checkpoint cp = Add<Checkpoint>("Checkpoint", null, -2f, -2f);
        cp.gameObject.AddComponent<SpriteRenderer>().sprite = Art("checkpoint");
        cp.ison = Color.green;
        cp.isoff = Color.white;

        GameObject batGo = Make("Bat", null, -1f, 3f);
        Tagged(batGo, "Bat").layer = 14;
        batGo.AddComponent<PolygonCollider2D>().size = new Vector2(0.6f, 0.6f);
        batGo.AddComponent<SpriteRenderer>();
        Bat bat = batGo.AddComponent<Bat>();
        bat.chaseDistance = 4f;
        bat.chaseSpeed = 2f;
        bat.idleSpeed = 1f;
        bat.hoverAmnt = 0.3f;
        bat.anim1 = Art("bat0"); bat.anim2 = Art("bat1"); bat.deadSpr = Art("batDead");

        GameObject shooter = Block("Shooter", -7f, 2f, 1f, 1f);
        shooter.layer = 14;
        ShooterBaddie sb = shooter.AddComponent<ShooterBaddie>();
        sb.maxCooldown = 100;
        sb.canFlip = true;
        sb.shootDist = 6.5f;
        sb.idle = Art("shooter"); sb.shooty = Art("shooterFires");
        sb.deathParticles = Engine.Prefab("Splode");
        sb.deathParticles.AddComponent<SpriteRenderer>().sprite = Art("splode");
        sb.deathParticles.AddComponent<DestroyAfterSeconds>().seconds = 1f;
        sb.projectile = Engine.Prefab("Shot");
        sb.projectile.layer = 16;
        sb.projectile.AddComponent<BoxCollider2D>().isTrigger = true;
        sb.projectile.AddComponent<SpriteRenderer>().sprite = Art("shot");
        BossProjectile shot = sb.projectile.AddComponent<BossProjectile>();
        shot.size = 0.4f;
        shot.growthTime = 0.2f;
        shot.delay = 0.2f;
        shot.speed = 1f;
        shot.lifetime = 3f;
        shot.reflectable = true;

        // A dart hovering where the player's mirror meets it, from the checkpoint, aimed at the shooter.
        GameObject dart = Make("Dart", null, -2.75f, -1.2f);
        dart.AddComponent<Rigidbody2D>().gravityScale = 0f;
        dart.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        dart.AddComponent<SpriteRenderer>().sprite = Art("dart");
        ShooterBaddieProjectile sbp = dart.AddComponent<ShooterBaddieProjectile>();
        sbp.speed = 4f;
        sbp.creator = shooter;
    }

    static GameObject Tagged(GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    // A mirror, on a scene object or a prefab.
    static GameObject Mirror(GameObject go, float angle)
    {
        Tagged(Shape(go, 1f, 0.2f), "Reflect").transform.rotation = Quaternion.Euler(0f, 0f, angle);
        go.AddComponent<Saveable>();
        return go;
    }

    static MirrorSlide SlideMirror(GameObject go)
    {
        Mirror(go, -45f).AddComponent<LineRenderer>();
        MirrorSlide ms = go.AddComponent<MirrorSlide>();
        ms.transitionSpeed = 1f;
        return ms;
    }

    static MirrorSpin SpinMirror(GameObject go)
    {
        MirrorSpin spin = Mirror(go, 45f).AddComponent<MirrorSpin>();
        spin.spinSpeed = 1000f;
        spin.deccel = 10f;
        return spin;
    }
}
