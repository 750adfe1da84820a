/*
 * Drives the boss level frame by frame through the Play and Engine helpers, and checks the boss's
 * entrance, each attack pattern, the spirit-bomb hits and the change to the victory scene. Most
 * tests first call Calm, then start one pattern by its coroutine name, step a known number of
 * frames or wait on a condition, and read the outcome from positions, sprite names, colours, the
 * player's HP and the active scene's name. Positions are compared as printed Vector2 strings.
 * Beams prints every line with at least two points as start-end pairs, so a whole volley is
 * checked in one string.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The boss level: the opening, the attack patterns, the spirit bombs and the victory.
public class BossTests
{
    static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

    static PlayerController Player() { return Play.Find<PlayerController>("Player"); }

    /// <summary>
    /// Gives an empty string while no line has two points, which the tests use as a wait condition;
    /// otherwise it lists the first and last point of each line, separated by spaces.
    /// </summary>
    static string Beams()
    {
        return string.Join(" ", All<LineRenderer>().Where(l => l.numPositions > 1)
            .Select(l => (Vector2)l.GetPosition(0) + "-" + (Vector2)l.GetPosition(l.numPositions - 1)));
    }

    // The boss at point 4 with its own loop stopped, so that a test runs one pattern at a time
    // (the fight picks them at random); what the loop had just made goes.
    static Boss Calm(Boss boss = null)
    {
        if (boss == null)
        {
            Play.Boot("BossLevel");
            boss = Play.Find<Boss>("Boss");
            Play.Until(() => boss.transform.position == boss.positionPoints[4]);
        }
        boss.StopAllCoroutines();
        foreach (BossLaser l in All<BossLaser>()) Object.Destroy(l.gameObject);
        foreach (BossProjectile p in All<BossProjectile>()) Object.Destroy(p.gameObject);
        // Unity's Destroy takes effect at the end of a frame, so this step lets the removals
        // happen before the caller starts a pattern.
        Engine.Step();
        return boss;
    }

    [Fact]
    public void TheBossTurnsAfterTwoSecondsThenDashesToPointFourLeavingShortAfterimagesAndFights()
    {
        Play.Boot("BossLevel");
        Boss boss = Play.Find<Boss>("Boss");
        Play.Frames(35);
        Assert.Equal(new Vector3(1f, 1f, 1f), boss.transform.localScale);
        Play.Frames(10);
        Assert.Equal(new Vector3(-1f, 1f, 1f), boss.transform.localScale);
        Play.Until(() => boss.transform.position == boss.positionPoints[4]);
        // The last afterimage is left exactly where the dash ended, and the dash leaves more than
        // five of them.
        BossShadow last = All<BossShadow>().Last();
        Assert.Equal(boss.transform.position, last.transform.position);
        Assert.True(All<BossShadow>().Length > 5);
        Play.Frames(4);
        // A destroyed Unity object compares equal to null, so this checks that the afterimage
        // still exists four frames after the arrival; two frames later none are left.
        Assert.True(last != null);
        Play.Frames(2);
        Assert.Empty(All<BossShadow>());
        Play.Until(() => boss.GetComponent<SpriteRenderer>().sprite.name == "RoyCharge", 120);
    }

    [Fact]
    public void GenesisSlidesFiveLasersAlongYFourThatFireForAFifthOfASecondAndCostThePlayerOneHp()
    {
        Boss boss = Calm();
        PlayerController player = Player();
        boss.StartCoroutine("Genesis");
        // The tag is checked before and after the pattern; it reads Reflect once the pattern is
        // over.
        Assert.Equal("Untagged", player.tag);
        Play.Frames(22);
        Assert.Equal("(-10.00, 4.00) (-5.00, 4.00) (0.00, 4.00) (5.00, 4.00) (10.00, 4.00)",
            string.Join(" ", All<BossLaser>().Select(l => (Vector2)l.transform.position)));
        Assert.All(All<BossLaser>(), l => Assert.Equal("laserCharge", l.spr.sprite.name));
        Play.Until(() => Beams() != "");
        // Four beams reach y -2.5, but the one at x 0 ends a unit higher, at -1.5; the HP checks
        // below show that the player loses one point.
        Assert.Equal("(-10.00, 4.00)-(-10.00, -2.50) (-5.00, 4.00)-(-5.00, -2.50) (0.00, 4.00)-(0.00, -1.50) " +
            "(5.00, 4.00)-(5.00, -2.50) (10.00, 4.00)-(10.00, -2.50)", Beams());
        Play.Frames(4);
        // The damage lands on the fifth frame after the beams appear, not the fourth; four frames
        // later the lines and the emitters are gone.
        Assert.Equal(3, player.HP);
        Play.Frames(1);
        Assert.Equal(2, player.HP);
        Play.Frames(4);
        Assert.Empty(All<LineRenderer>());
        Assert.Empty(All<BossLaser>());
        Play.Frames(3);
        Assert.Equal("Reflect", player.tag);
    }

    // The player steps aside once the emitters are in place: the crossing beams reach there, and
    // the following beam turns after the player.
    [Theory]
    [InlineData("Crosscut", "(10.00, 4.00)-(-3.70, -2.39) (-10.00, 4.00)-(3.94, -2.50)")]
    [InlineData("FiringMahLazers", "(0.00, 3.40)-(-3.70, -1.59)")]
    public void CrossingAndFollowingLasersHitThePlayerWhereItStands(string pattern, string beams)
    {
        Boss boss = Calm();
        boss.StartCoroutine(pattern);
        Play.Frames(25);
        // The player moves only after 25 frames, so the crossing beams and the following beam must
        // aim at the new spot (-4, -2), and their ends land near it.
        Player().transform.position = new Vector3(-4f, -2f);
        Play.Until(() => Beams() != "");
        Assert.Equal(beams, Beams());
        Play.Frames(6);
        Assert.Equal(2, Player().HP);
    }

    [Fact]
    public void RingRapidfireGrowsEightShotsRoundTheBossThenFiresThemOneByOneAtWhereThePlayerWas()
    {
        Boss boss = Calm();
        boss.StartCoroutine("RingRapidfire");
        Play.Frames(45); // the ring is out and the player's place taken: the player steps aside
        Player().transform.position = new Vector3(-4f, -2f);
        Play.Frames(17);
        BossProjectile[] shots = All<BossProjectile>();
        Vector2[] ring = shots.Select(s => (Vector2)s.transform.position).ToArray();
        // Eight shots sit round (0, 2): 1.4 away along the axes and one unit on each axis at the
        // diagonals, starting on the left and going over the top.
        Assert.Equal("(-1.40, 2.00) (-1.00, 3.00) (0.00, 3.40) (1.00, 3.00) " +
            "(1.40, 2.00) (1.00, 1.00) (0.00, 0.60) (-1.00, 1.00)", string.Join(" ", ring));
        Assert.All(shots, s => Assert.Equal(0.3f, s.transform.localScale.x));
        Play.Frames(10);
        // Ten frames later exactly one shot has left its place, which shows that they are fired
        // one at a time rather than together.
        Assert.Equal(1, Enumerable.Range(0, 8).Count(i => (Vector2)shots[i].transform.position != ring[i]));
        Play.Frames(40);
        for (int i = 0; i < 8; i++)
        {
            Vector2 flown = (Vector2)shots[i].transform.position - ring[i], aim = new Vector2(0f, -2f) - ring[i];
            // Each shot has moved more than 0.3 and along the line from its ring place to (0, -2),
            // the player's spot before it stepped aside; the cross product is near zero when the
            // two are parallel. For the shot at (-1.4, 2) the aim is (1.4, -4), so flown.x * -4 -
            // flown.y * 1.4 must be about 0.
            Assert.True(flown.magnitude > 0.3f && Mathf.Abs(flown.x * aim.y - flown.y * aim.x) < 1e-3f);
        }
        // The player is no longer on that spot, so no shot hits it and HP stays at 3.
        Assert.Equal(3, Player().HP);
    }

    [Fact]
    public void TheMachineGunShootsFromBelowTheBossForTwoSecondsAndAShotThatReachesThePlayerCostsOneHp()
    {
        Boss boss = Calm();
        Play.MouseAt(0f, 2f); // the mirror stands in the way, but these shots are not reflectable
        // runAttackPattern is given the number 2, which selects the machine gun here.
        boss.StartCoroutine("runAttackPattern", 2);
        var starts = new Dictionary<BossProjectile, Vector2>();
        for (int i = 0; i < 150; i++)
        {
            Engine.Step();
            // Each shot's position is recorded only when it is first seen, so the dictionary holds
            // spawn points.
            foreach (BossProjectile p in All<BossProjectile>()) if (!starts.ContainsKey(p)) starts[p] = p.transform.position;
        }
        Assert.Equal(5, starts.Count);
        // All five shots spawn at the same point, (0, 0.6); after 150 steps none are left and one
        // of them has cost a point of HP.
        Assert.All(starts.Values, v => Assert.Equal(new Vector2(0f, 0.6f), v));
        Assert.Empty(All<BossProjectile>());
        Assert.Equal(2, Player().HP);
    }

    // From the side, with the mouse on the boss: the mirror sends each bomb there; two hits make
    // it blink and shake, the third fades it out and the victory follows.
    [Fact]
    public void SpiritBombsTakeThePhaseColourAndTheMirrorSendsThemAtTheBossTillTheThirdHitWins()
    {
        Boss boss = Calm();
        SpriteRenderer look = boss.GetComponent<SpriteRenderer>();
        Player().transform.position = new Vector3(-6f, -2f);
        Play.MouseAt(0f, 2f);
        Color[] colours = { Color.blue, Color.green, Color.red };
        for (int hit = 0; hit < 3; hit++)
        {
            if (hit > 0)
            {
                Play.Until(() => look.sprite.name != "RoyHit");
                // Calm is given the existing boss, so the level is not booted again and the hits
                // so far are kept.
                Calm(boss);
            }
            boss.StartCoroutine("SpiritBomb");
            BossProjectile bomb = All<BossProjectile>().Single();
            Assert.Equal(new Vector2(0f, 4.5f), (Vector2)bomb.transform.position);
            // The colour follows the number of hits so far: blue, then green, then red.
            Assert.Equal(colours[hit], bomb.GetComponent<SpriteRenderer>().color);
            Play.Frames(155);
            Assert.Equal(0.6f, bomb.transform.localScale.x);
            Play.Until(() => bomb == null, 200);
            Assert.Equal("RoyHit", look.sprite.name);
            if (hit == 2) break;
            var seen = new List<string>();
            // The increment part runs Play.Frames(3) after each sample, so the samples are three
            // frames apart and a last three-frame wait follows the third. The boss shakes between
            // x 0.1 and -0.1 while its alpha goes 0, 0, 1.
            for (int i = 0; i < 3; i++, Play.Frames(3)) seen.Add($"{boss.transform.position.x:0.0}/{look.color.a}");
            Assert.Equal(new[] { "0.1/0", "-0.1/0", "0.1/1" }, seen);
        }
        // The bombs only ever strike the boss, so the player ends at full HP.
        Assert.Equal(3, Player().HP);
        Play.Frames(25);
        // Twenty-five frames after the third hit the boss is partway faded, and the Victory scene
        // comes later.
        Assert.InRange(look.color.a, 0.4f, 0.6f);
        Play.Until(() => SceneManager.GetActiveScene().name == "Victory", 100);
    }

    // The hit lands while the boss attacks; after it one fight goes on, so its round still ends
    // with the bomb and a still pause.
    [Fact]
    public void AHitDuringTheAttacksLeavesOneFightWhoseRoundEndsInAStillPause()
    {
        Play.Boot("BossLevel");
        // A fixed seed makes the fight's random choice of patterns the same on every run.
        Random.InitState(1);
        Boss boss = Play.Find<Boss>("Boss");
        Play.Until(() => boss.GetComponent<SpriteRenderer>().sprite.name == "RoyCharge", 400);
        Player().immunity = 100000;
        boss.smack();
        // The wait ends when a reflectable projectile appears, that is the spirit bomb that closes
        // the round.
        Play.Until(() => All<BossProjectile>().Any(p => p.reflectable), 3000);
        // The check runs before each step, so the first check sees the state at the moment the
        // bomb appears. For all 380 checks the boss stays on point 4 with no lasers, so no second
        // fight starts a pattern during the pause.
        for (int i = 0; i < 380; i++, Engine.Step())
        {
            Assert.Equal(boss.positionPoints[4], boss.transform.position);
            Assert.Empty(All<BossLaser>());
        }
    }

    [Fact]
    public void TheIKeyEndsTheFightAtOnceAndTheVictoryFadesInThroughWhite()
    {
        Play.Boot("BossLevel");
        SpriteRenderer look = Play.Find<SpriteRenderer>("Boss");
        Image fade = OverlayManager.instance.fade;
        Play.Tap(KeyCode.I);
        Assert.Equal("RoyHit", look.sprite.name);
        Play.Frames(25);
        Assert.InRange(look.color.a, 0.4f, 0.6f);
        // The fade image turns white with alpha 0.01 while BossLevel is still the active scene.
        Play.Until(() => fade.color == new Color(1f, 1f, 1f, 0.01f), 50);
        Assert.Equal("BossLevel", SceneManager.GetActiveScene().name);
        Play.Until(() => SceneManager.GetActiveScene().name == "Victory", 50);
        // The canvas alpha is on the 0 to 255 scale that the overlay uses, so 250 is about fully
        // opaque when Victory loads. It then falls to 5 or below, and one frame later the image
        // colour is black with alpha 0.01.
        Assert.True(fade.canvasRenderer.GetAlpha() >= 250f);
        Play.Until(() => fade.canvasRenderer.GetAlpha() <= 5f, 50);
        Play.Frames(1);
        Assert.Equal(new Color(0f, 0f, 0f, 0.01f), fade.color);
        Assert.Equal("Victory", Play.Find<Text>("VictoryScreen").text);

        // The boss level's Saveables went with it.
        Play.Tap(KeyCode.Equals);
        Assert.Empty(((SaveState)SaveManager.LoadSave()).objects);
    }
}
