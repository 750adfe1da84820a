/*
 * Checks the player in the Blueland level: walking and jumping, the spring, spike deaths and the
 * checkpoint, damage and immunity blinking, pulses with their stamina, and the mirror that follows
 * the mouse. Each test boots a fresh game, moves the player with Put or with keys held through
 * Input, steps frames, and asserts on the Rigidbody2D, sprite names and positions. Pc, Near and
 * Put are internal so that LaserTests and RoomTests reuse them through static imports. Pc and Rb
 * look the player up again on every read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The player in the level scene as the example builds it (the room: example/Scenes.Puzzles.cs).
public class PlayerTests
{
    internal static PlayerController Pc { get { return Play.Find<PlayerController>("Player"); } }
    static Rigidbody2D Rb { get { return Play.Find<Rigidbody2D>("Player"); } }
    static string Art(GameObject go) { return go.GetComponent<SpriteRenderer>().sprite.name; }
    /// <summary>
    /// Passes when the points are less than 0.01 apart, and otherwise reports both in the message.
    /// </summary>
    internal static void Near(Vector3 want, Vector3 got) { Assert.True(Vector3.Distance(want, got) < 0.01f, want + " but " + got); }
    internal static void Put(string name, float x, float y) { GameObject.Find(name).transform.position = new Vector3(x, y); }

    [Fact]
    public void WalksToTheCrateJumpsOnlyFromTheGroundAndFacesItsWay()
    {
        Play.Boot("Blueland");
        PlayerController pc = Pc;
        SpriteRenderer cape = pc.cape.GetComponent<SpriteRenderer>();
        // Gravity scale is 0 while the player stands and 1.3 during the jump below.
        Assert.Equal(0f, Rb.gravityScale);
        Input.Press(KeyCode.D);
        Play.Frames(10);
        Assert.Equal(("bodyMove", "capeMove", true), (Art(pc.gameObject), cape.sprite.name, cape.flipX));
        Play.Frames(100);
        Input.Release(KeyCode.D);
        Play.Frames(30);
        // After 110 frames of D, the player has stopped against a right wall short of x 2.21. The
        // crate is still at 3, so walking does not push it.
        Assert.True(pc.rightWall() && pc.transform.position.x < 2.21f);
        Assert.Equal(("bodyIdle", "capeIdle", 3f), (Art(pc.gameObject), cape.sprite.name, GameObject.Find("Crate").transform.position.x));

        // A tap on the ground sets upward speed to 7. A second tap five frames later, in the air,
        // does not reset it, so the speed is below 6.
        Play.Tap(KeyCode.W);
        Assert.Equal(7f, Rb.velocity.y, 3);
        Play.Frames(5);
        Play.Tap(KeyCode.W);
        Assert.True(Rb.velocity.y < 6f);
        Assert.Equal(("bodyJump", "capeJump", 1.3f), (Art(pc.gameObject), cape.sprite.name, Rb.gravityScale));
        Input.Press(KeyCode.A);
        Play.Frames(10);
        Input.Release(KeyCode.A);
        // The cape's flipX is true while moving right and false after moving left.
        Assert.False(cape.flipX);
    }

    [Fact]
    public void TheSpringSendsThePlayerUpAtJumpSpeedTimesItsFactor()
    {
        Play.Boot("Blueland");
        // Dropped on the spring at 5.5,0, the player's first upward speed is 7 × 1.3 = 9.1.
        Put("Player", 5.5f, 0f);
        Play.Until(() => Rb.velocity.y > 0f);
        Assert.Equal(7f * 1.3f, Rb.velocity.y, 3);
    }

    [Fact]
    public void SpikesKillThenTheCheckpointRestoresFoesTakeOneThenImmunity()
    {
        Play.Boot("Blueland");
        PlayerController pc = Pc;
        Image life = Play.Find<Image>("Life");
        // One frame at -2,-2 touches the checkpoint, so after the spike death at -4.5,-1.9 the
        // player respawns at -2,-1, one unit above the touched point.
        Put("Player", -2f, -2f);
        Play.Frames(1);
        Put("Player", -4.5f, -1.9f);
        Play.Until(() => pc.dead);
        // The player stays dead with 0 HP and the life0 sprite for 50 frames, and on frame 51
        // comes back with 3 HP on layer 13.
        Play.Frames(50);
        Assert.Equal((true, 0, "life0"), (pc.dead, pc.HP, life.sprite.name));
        Play.Frames(1);
        Assert.Equal((false, 3, 13), (pc.dead, pc.HP, pc.gameObject.layer));
        Near(new Vector3(-2f, -1f), pc.transform.position);

        Play.Until(() => pc.immunity == 0);
        Put("Bat", -1.4f, -2f);
        Play.Until(() => pc.HP < 3);
        // Over 99 frames after the bat's hit, the sprite is hidden more than 40 times and shown
        // more than 40 times, so the player blinks while immune.
        var shown = Enumerable.Range(0, 99).Select(i => { Play.Frames(1); return pc.GetComponent<SpriteRenderer>().enabled; }).ToList();
        Assert.Equal((2, "life2"), (pc.HP, life.sprite.name));
        Assert.True(shown.Count(v => !v) > 40 && shown.Count(v => v) > 40);
        GameObject.Find("Bat").SetActive(false);
        // A shooter placed 0.8 to the right takes one more HP, leaving 1.
        Put("Shooter", pc.transform.position.x + 0.8f, -2f);
        Play.Until(() => pc.HP < 2);
        Assert.Equal(1, pc.HP);

        // A second death, at 1 HP: HP stops at 0 and the death pause is as long again.
        GameObject.Find("Shooter").SetActive(false);
        // Waits for immunity to reach 0 before the spikes, as before the first hit.
        Play.Until(() => pc.immunity == 0);
        Put("Player", -4.5f, -1.9f);
        Play.Until(() => pc.dead);
        Play.Frames(50);
        Assert.Equal((true, 0, "life0"), (pc.dead, pc.HP, life.sprite.name));
    }

    [Fact]
    public void APulseFliesFadesRecoilsSoundsSpinsAndIsReadyAfterLanding()
    {
        Play.Boot("Blueland");
        GameObject spin = GameObject.Find("Mirror");
        Image stam = Play.Find<Image>("Stam");
        // A click with the mouse at 1,1 fires a pulse and pushes the player left faster than 1.
        Play.MouseAt(1f, 1f);
        Play.Click();
        Assert.Equal("Untagged", spin.tag);
        Assert.True(Rb.velocity.x < -1f);
        // The pulse sound, clip1, plays at the camera's position.
        Assert.Equal(Camera.main.transform.position, Object.FindObjectsOfType<SFX>().Single(s => s.sound.name == "clip1").transform.position);
        Pulse pulse = Object.FindObjectsOfType<Pulse>().Single();
        Vector3 from = pulse.transform.position;
        Play.Frames(10);
        Assert.Equal("pulse3", Art(pulse.gameObject));
        // The pulse moves along (1,3), the step from the player's start at 0,-2 to the mouse at
        // 1,1. After 10 frames it shows pulse3 and has begun to fade; 15 frames later it is gone.
        Assert.True(Vector3.Dot(pulse.transform.position - from, new Vector3(1f, 3f)) > 0f && pulse.GetComponent<SpriteRenderer>().color.a < 1f);
        Play.Frames(15);
        Assert.True(pulse == null);
        // The spin mirror that was hit turns to 315 degrees and is tagged Reflect when it stops.
        Play.Until(() => spin.tag == "Reflect");
        Assert.Equal(315f, spin.transform.rotation.eulerAngles.z, 2);

        Play.Tap(KeyCode.W);
        Play.Frames(2);
        Play.MouseAt(0f, -5f);
        Play.Click();
        Play.Frames(12);
        Play.Click();
        // A pulse fired downward after a jump, then a click 12 frames later, leaves one pulse and
        // cantPulse showing. Stamina returns to canPulse later.
        Assert.Equal(("cantPulse", 1), (stam.sprite.name, Object.FindObjectsOfType<Pulse>().Length));
        Play.Until(() => stam.sprite.name == "canPulse");
    }

    [Fact]
    public void PulsesSlideTheMirrorToItsOtherEndAndPushTheCrate()
    {
        Play.Boot("Blueland");
        Transform slide = GameObject.Find("SlideMirror").transform;
        // From -1,-2, a pulse aimed at -3,1 slides the mirror to its upper end at -3,2.6 within 55
        // frames.
        Put("Player", -1f, -2f);
        Play.Frames(1);
        Play.MouseAt(-3f, 1f);
        Play.Click();
        Play.Frames(55);
        Near(new Vector3(-3f, 2.6f), slide.position);
        // A pulse up and to the left at the raised mirror leaves it up.
        Play.Until(() => Pc.canPulse == 0);
        Put("Player", -1.5f, 0f);
        Play.MouseAt(-3f, 2.6f);
        Play.Click();
        Play.Frames(55);
        Near(new Vector3(-3f, 2.6f), slide.position);

        // From 2.2,-2, a pulse to the right moves the crate from 3 to 4.5.
        Put("Player", 2.2f, -2f);
        Play.MouseAt(3f, -2f);
        Play.Until(() => Pc.canPulse == 0);
        Play.Click();
        Play.Frames(50);
        Assert.Equal(4.5f, GameObject.Find("Crate").transform.position.x, 2);
    }

    [Fact]
    public void TheMirrorFollowsTheMouseTheArmPointsAtItTheLampStays()
    {
        Play.Boot("Blueland");
        // With the mouse straight above the player, the mirror sits at 0,-0.7 and the arm's z
        // rotation is 270. The platform (-1) and the lamp (0.9) do not move.
        Play.MouseAt(0f, 3f);
        Play.Frames(2);
        Near(new Vector3(0f, -0.7f), GameObject.Find("Player Mirror").transform.position);
        Assert.Equal(270f, GameObject.Find("Arm").transform.rotation.eulerAngles.z, 2);
        Assert.Equal((-1f, 0.9f), (GameObject.Find("Platform").transform.position.y, GameObject.Find("Lamp").transform.position.y));
    }
}
