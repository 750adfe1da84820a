/*
 * Exercises the laser puzzle and the foes of the Blueland level. Each test boots a fresh game
 * through Play, moves objects with Put or calls their actions directly, steps a fixed number of
 * frames, and then asserts positions, colours, layers and scene changes. BeamIs reads the laser's
 * LineRenderer as x,y pairs. Near, Put and Pc come from PlayerTests through the static import.
 * Boot resets CameraController.curLevel and the save and preference data, so no test depends on
 * another. The frame counts are tied to the game's speeds and delays, so a change there shifts
 * these numbers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static PlayerTests;

// The laser puzzle and the foes of the level scene (the room: example/Scenes.Puzzles.cs).
public class LaserTests
{
    /// <summary>
    /// Takes a flat list x0,y0,x1,y1 and so on, and the vertex count must be half its length.
    /// BeamIs(-7,1,-3.14,1,-3.14,-2.5) expects three vertices, and each is compared within 0.01 by
    /// Near with z taken as 0.
    /// </summary>
    static void BeamIs(params float[] xy)
    {
        LineRenderer lr = Play.Find<LineRenderer>("Laser");
        Assert.Equal(xy.Length / 2, lr.numPositions);
        for (int i = 0; i < lr.numPositions; i++) Near(new Vector3(xy[2 * i], xy[2 * i + 1]), lr.GetPosition(i));
    }

    /// <summary>
    /// Pushes the slide mirror upward through its own action, then waits 55 frames, the time
    /// PlayerTests also gives the mirror to reach its upper end.
    /// </summary>
    static void SlideMirrorUp()
    {
        Play.Find<MirrorSlide>("SlideMirror").doSomething(Vector3.up);
        Play.Frames(55);
    }

    [Fact]
    public void TheBeamReflectsPassesOnBlocksAndPowersTheTarget()
    {
        Play.Boot("Blueland");
        CrystalBlock cb = Play.Find<CrystalBlock>("Crystal Block");
        SpriteRenderer cbr = cb.GetComponent<SpriteRenderer>();
        Transform platform = GameObject.Find("Platform").transform;
        // With the mirror down, the beam turns once and ends at y -2.5. The platform stays at -1,
        // no Secret object exists and the crystal block is black.
        BeamIs(-7f, 1f, -3.14f, 1f, -3.14f, -2.5f);
        Assert.Equal((-1f, null, Color.black), (platform.position.y, GameObject.Find("Secret"), cbr.color));

        SlideMirrorUp();
        // With the mirror raised, the beam goes up through the crystal block at y 2.6 and on to 4,
        // so a lit block passes the beam on.
        BeamIs(-7f, 1f, 0.86f, 1f, 0.86f, 2.6f, 0.86f, 4f);
        // The lit target raises the platform to 0.5, and the block turns green and moves to layer
        // 9.
        Assert.Equal((0.5f, Color.blue, Color.green, 9), (platform.position.y, Play.Find<SpriteRenderer>("Crystal Target").color, cbr.color, cb.gameObject.layer));
        Assert.NotNull(GameObject.Find("Secret"));

        // Switching the block off stops the beam at 2.6; within 30 frames the platform is back at
        // -1 and Secret is gone.
        cb.on = false;
        Play.Frames(30);
        BeamIs(-7f, 1f, 0.86f, 1f, 0.86f, 2.6f);
        Assert.Equal((-1f, null), (platform.position.y, GameObject.Find("Secret")));
        Play.Find<Laser>("Laser").turnOff();
        Play.Frames(80);
        // Samples one colour per frame for 60 frames once the laser is off. Both black and green
        // must appear, so the block alternates in that window rather than switching once.
        var colours = Enumerable.Range(0, 60).Select(i => { Play.Frames(1); return cbr.color; }).ToList();
        Assert.True(colours.Contains(Color.black) && colours.Contains(Color.green));
        // After 61 more frames the block has settled on black and on layer 0.
        Play.Frames(61);
        Assert.Equal((Color.black, 0), (cbr.color, cb.gameObject.layer));
    }

    [Fact]
    public void TheLitEndCrystalMovesOnTwoSecondsLater()
    {
        Play.Boot("Blueland");
        SlideMirrorUp();
        Play.Find<MirrorSpin>("Mirror").doSomething(Vector3.up);
        // Waits on the tag rather than a frame count, since the mirror is tagged Reflect only when
        // its turn ends. The extra frame lets the laser redraw.
        Play.Until(() => GameObject.Find("Mirror").tag == "Reflect");
        Play.Frames(1);
        BeamIs(-7f, 1f, 0.86f, 1f, 0.86f, -0.3f);
        Assert.Equal(Color.red, Play.Find<SpriteRenderer>("End Crystal").color);
        // The level is still 0 after 99 frames and 1 after 101, which pins the two-second delay at
        // 100 frames.
        Play.Frames(98);
        Assert.Equal(0, CameraController.curLevel);
        Play.Frames(2);
        Assert.Equal(1, CameraController.curLevel);
        Play.Until(() => SceneManager.GetActiveScene().name == "Hub");
    }

    [Fact]
    public void TheBatChasesOnlyInSightInRangeWithoutImmunityAndTheBeamKillsIt()
    {
        Play.Boot("Blueland");
        Transform bat = GameObject.Find("Bat").transform;
        // From 4.5,-2 the bat keeps its x to three places while its y moves off -2, so it does not
        // chase sideways from there.
        Put("Bat", 4.5f, -2f);
        Play.Frames(20);
        Assert.Equal(4.5f, bat.position.x, 3);
        Assert.NotEqual(-2f, bat.position.y, 2);
        Put("Bat", 2f, -0.5f);
        // While the player is immune, the bat holds x 2 for 20 frames. Twenty frames later it has
        // moved left of 1.9.
        Pc.immunity = 30;
        Play.Frames(20);
        Assert.Equal(2f, bat.position.x, 3);
        Play.Frames(20);
        Assert.True(bat.position.x < 1.9f);

        // At -5,1 the bat sits on the beam's first leg (x from -7, y 1). After 42 frames it is
        // dead, shows batDead, has its collider off and is below 0. After 60 more frames it is
        // destroyed, so it compares equal to null.
        Put("Bat", -5f, 1f);
        Play.Frames(42);
        Bat b = bat.GetComponent<Bat>();
        Assert.Equal((true, "batDead", false), (b.dead, b.GetComponent<SpriteRenderer>().sprite.name, b.GetComponent<Collider2D>().enabled));
        Assert.True(bat.position.y < 0f);
        Play.Frames(60);
        Assert.True(b == null);
    }

    [Fact]
    public void TheShooterFiresInRangeAndTurnedShotsAndDartsDestroyIt()
    {
        Play.Boot("Blueland");
        ShooterBaddie shooter = Play.Find<ShooterBaddie>("Shooter");
        SpriteRenderer look = shooter.GetComponent<SpriteRenderer>();
        // With the mouse aimed away and the player out of range, nothing fires for 30 frames.
        Play.MouseAt(5f, 3f);
        Play.Frames(30);
        Assert.Empty(Object.FindObjectsOfType<BossProjectile>());
        // Moving the player to -2.4,-2 brings it in range. Within two frames exactly one shot
        // exists; its creator is the shooter, and the shooter shows shooterFires, flipped.
        Put("Player", -2.4f, -2f);
        Play.Frames(2);
        BossProjectile shot = Object.FindObjectsOfType<BossProjectile>().Single();
        Assert.Equal((shooter.gameObject, "shooterFires", true), (shot.creator, look.sprite.name, look.flipX));
        Play.Frames(15);
        // Aiming at -7,2 turns the shot back. The shot and the shooter are both destroyed, the
        // player keeps 3 HP, and one Splode clone remains that lives more than 49 frames and less
        // than 52.
        Play.MouseAt(-7f, 2f);
        Play.Until(() => shooter == null);
        Assert.True(shot == null);
        GameObject splode = Object.FindObjectsOfType<GameObject>().Single(g => g.name == "Splode(Clone)");
        Assert.Equal(3, Pc.HP);
        Play.Frames(49);
        Assert.True(splode != null);
        Play.Frames(2);
        Assert.True(splode == null);

        // A second boot covers the dart. Sent straight down at 0,-1, it costs the player HP.
        // Parked beside the player and then turned by a pulse toward -7,2, it gets a unit
        // direction with positive y, and once the dart is gone the shooter is gone too.
        Play.Boot("Blueland");
        ShooterBaddieProjectile dart = Play.Find<ShooterBaddieProjectile>("Dart");
        dart.dir = Vector2.down;
        Put("Dart", 0f, -1f);
        Play.Until(() => Pc.HP < 3);
        dart.dir = Vector2.zero;
        Put("Dart", -2.75f, -1.2f);
        Put("Player", -1.5f, -2f);
        Play.Frames(1);
        Play.MouseAt(-7f, 2f);
        Play.Until(() => dart.dir.y > 0f);
        Assert.Equal(1f, dart.dir.magnitude, 3);
        Play.Until(() => dart == null);
        Assert.Null(GameObject.Find("Shooter"));
    }
}
