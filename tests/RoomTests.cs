/*
 * Covers crossing into the next room, the checkpoint, the R reset and the reset after a death, the
 * moving platform, the lift and the hub door, all in scenes built by Play.Boot. Room state is held
 * by CameraController: curXRoom and curYRoom, curCheckPoint, and the static lastCheckpoint and
 * curLevel. Boot sets curLevel to 0, and some tests set it by hand to choose a branch. Put and
 * Near come from PlayerTests.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static PlayerTests;

// The second room, reset, platforms and the hub (the rooms: example/Scenes.Rooms.cs).
public class RoomTests
{
    static Transform At(string name) { return GameObject.Find(name).transform; }
    static CameraController Cam { get { return Play.Find<CameraController>("Main Camera"); } }

    [Fact]
    public void PastTheEdgeTheCameraSlidesToTheNextRoomOrCutsAndTheCrossingIsTheCheckpoint()
    {
        Play.Boot("Blueland");
        CameraController cc = Cam;
        // screenWidth is the room width: the next room's camera rests at x = w.
        float w = CameraController.screenWidth;
        Put("Player", 9.6f, -2f);
        Play.Frames(1);
        Assert.Equal(0, cc.curXRoom);
        // At 9.6 the room is unchanged. At 9.8 it becomes room 1,0, and the crossing point becomes
        // the checkpoint.
        Put("Player", 9.8f, -2f);
        Play.Frames(63);
        Assert.Equal((1, 0), (cc.curXRoom, cc.curYRoom));
        Near(new Vector3(9.8f, -2f), cc.curCheckPoint);
        // 63 frames into the slide the camera is near the middle, at 0.504 × w. After 126 frames
        // it is at w.
        Assert.Equal(w * 0.504f, cc.transform.position.x, 1);
        Play.Frames(63);
        Near(new Vector3(w, 0f, -10f), cc.transform.position);

        // With abrupt set, crossing back cuts to room 0 in one frame, and abrupt clears itself.
        cc.abrupt = true;
        Put("Player", 7.9f, -2f);
        Play.Frames(1);
        Near(new Vector3(0f, 0f, -10f), cc.transform.position);
        Near(new Vector3(7.9f, -2f), cc.curCheckPoint);
        Assert.False(cc.abrupt);
    }

    [Fact]
    public void TheCheckpointSavesAboveThePlayerLightsAndSavesAgainOnlyAfterLeaving()
    {
        Play.Boot("Blueland");
        SpriteRenderer spr = Play.Find<SpriteRenderer>("Checkpoint");
        Assert.Equal(Color.white, spr.color);
        // Each pair is a player x and the saved x expected one frame later. -1.8 saves. -2.2
        // straight after it keeps -1.8. -1 is off the checkpoint. The second -2.2 comes back after
        // leaving and saves. The saved y is -1 each time.
        foreach (var (x, saved) in new[] { (-1.8f, -1.8f), (-2.2f, -1.8f), (-1f, -1.8f), (-2.2f, -2.2f) })
        {
            Put("Player", x, -2f);
            Play.Frames(1);
            Near(new Vector3(saved, -1f), CameraController.lastCheckpoint);
        }
        Assert.Equal(Color.green, spr.color);
    }

    [Fact]
    public void RFadesOutResetsTheRoomsObjectsAndThePlayerThenFadesIn()
    {
        Play.Boot("Blueland");
        CanvasRenderer fade = Play.Find<UnityEngine.UI.Image>("Fade").canvasRenderer;
        Put("Box", 16f, -2f);
        Play.Tap(KeyCode.R);
        // Alpha is on a 0–255 scale: R fades to 250 or more, then back to 5 or less. The box moved
        // to 16 belongs to room 1, so resetting room 0 leaves it there while the player returns to
        // 0,-2.
        Play.Until(() => fade.GetAlpha() >= 250f);
        Play.Until(() => fade.GetAlpha() <= 5f);
        Assert.Equal(16f, At("Box").position.x, 2);
        Near(new Vector3(0f, -2f), At("Player").position);

        // Entering room 1 at 10 sets the checkpoint. R then restores the box to 13 and the cube to
        // 15,0.45 and puts the player at 10, all while the fade holds at 250.
        Put("Player", 10f, -2f);
        Play.Frames(1);
        Put("Player", 18f, -2f);
        Put("Mirror Cube", 12f, 3f);
        Play.Tap(KeyCode.R);
        Play.Until(() => At("Box").position.x < 15f);
        Assert.Equal(250f, fade.GetAlpha());
        Near(new Vector3(13f, -2f), At("Box").position);
        Near(new Vector3(15f, 0.45f), At("Mirror Cube").position);
        Near(new Vector3(10f, -2f), At("Player").position);
        Play.Until(() => fade.GetAlpha() <= 5f);
    }

    [Fact]
    public void AfterADeathReflectObjectsGoBackAndStopAndABossLevelGoesToTheHub()
    {
        Play.Boot("Blueland");
        Put("Player", 10f, -2f);
        Play.Frames(1);
        Put("Box", 16f, -2f);
        Put("Mirror Cube", 12f, 3f);
        Rigidbody2D cube = Play.Find<Rigidbody2D>("Mirror Cube");
        cube.velocity = new Vector2(3f, 5f);
        // The death reset puts the cube back at 15,0.45 with zero velocity. The box stays at 16
        // and the player ends at 0,-2.
        Cam.reset();
        Near(new Vector3(15f, 0.45f), cube.transform.position);
        Assert.Equal((Vector2.zero, 16f), (cube.velocity, At("Box").position.x));
        Near(new Vector3(0f, -2f), At("Player").position);

        // In BossLevel the same reset leads to the Hub scene.
        Play.Boot("BossLevel");
        Cam.reset();
        Play.Until(() => SceneManager.GetActiveScene().name == "Hub");
    }

    [Fact]
    public void ThePlatformRunsItsWaypointsBackAndForthCarryingItsRider()
    {
        Play.Boot("Blueland");
        MovingPlatform mp = Play.Find<MovingPlatform>("Moving Platform");
        Transform cube = At("Mirror Cube");
        string seen = "";
        // For 500 frames, records each waypoint index the platform sits on, skipping repeats. The
        // riding cube must stay within 0.1 of it in x, and 01210 in the record shows a run to the
        // end and back.
        for (int i = 0; i < 500; i++)
        {
            Play.Frames(1);
            int at = Array.FindIndex(mp.waypoints, p => p == mp.transform.position);
            if (at >= 0 && !seen.EndsWith(at.ToString())) seen += at;
            Assert.True(Mathf.Abs(cube.position.x - mp.transform.position.x) < 0.1f, "the rider fell behind at " + i);
        }
        Assert.Contains("01210", seen);

        // The cube set on the box at 13,-1.2 goes with it when the box is pushed right past 15,
        // staying within 0.15.
        Put("Mirror Cube", 13f, -1.2f);
        Play.Frames(5);
        Play.Find<BlockPush>("Box").doSomething(Vector3.right);
        Play.Frames(20);
        Assert.True(At("Box").position.x > 15f);
        Assert.True(Mathf.Abs(cube.position.x - At("Box").position.x) < 0.15f);
    }

    [Fact]
    public void TheOneWayLiftStartsNearThePlayerFromItsLevelAndJumpsBackAtTheEnd()
    {
        Play.Boot("Blueland");
        Transform lift = At("Lift");
        // At curLevel 0 the lift stays at -1 with the player nearby. At curLevel 2 it waits at -1
        // until the player comes, rises to 3, and one frame later is back below -0.9.
        Put("Player", 5f, -2f);
        Play.Frames(30);
        Assert.Equal(-1f, lift.position.y);

        Play.Boot("Blueland");
        lift = At("Lift");
        CameraController.curLevel = 2;
        Play.Frames(30);
        Assert.Equal(-1f, lift.position.y);
        Put("Player", 5f, -2f);
        Play.Until(() => lift.position.y >= 3f);
        Play.Frames(1);
        Assert.True(lift.position.y < -0.9f);
    }

    [Fact]
    public void TheHubShowsTheLevelsDoneAndItsDoorLeadsOnOnlyUpToItsLevel()
    {
        Play.Boot("Hub");
        SpriteRenderer hub = Play.Find<SpriteRenderer>("Hub Room");
        // Each curLevel from 1 to 4 gives the hub its own sprite after one frame.
        foreach (var (level, sprite) in new[] { (1, "grey"), (2, "blue"), (3, "blueGreen"), (4, "blueGreenRed") })
        {
            CameraController.curLevel = level;
            Play.Frames(1);
            Assert.Equal(sprite, hub.sprite.name);
        }

        // With curLevel still 4, standing on the door at 17 keeps the Hub scene. At curLevel 0,
        // stepping to 15 and back onto 17 loads Blueland and raises the saved level by one.
        int was = ((SaveState)SaveManager.save).level;
        Put("Player", 17f, -2f);
        Play.Frames(60);
        Assert.Equal("Hub", SceneManager.GetActiveScene().name);
        CameraController.curLevel = 0;
        Put("Player", 15f, -2f);
        Play.Frames(1);
        Put("Player", 17f, -2f);
        Play.Until(() => SceneManager.GetActiveScene().name == "Blueland");
        Assert.Equal(was + 1, ((SaveState)SaveManager.save).level);
    }
}
