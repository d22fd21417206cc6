/*
 * Checks the game's sounds and the scene switch on the desktop, then checks the path tools and the
 * input actions wrapper in an empty scene with no desktop. The sound test captures console output
 * across two waves and looks for one "Playing" line per clip. The path test builds one path and
 * reuses it for following, placing copies and spawning, so each step starts from the state the
 * step before left.
 */
using System;
using System.Linq;
using PathCreation;
using PathCreation.Examples;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static DesktopSteps;

// Jobs 17 and 18: the sounds the game plays and the scene switch
public class SoundAndSceneJobTests : DesktopTest
{
    [Fact]
    public void TowersMailWavesDamageAndDefeatPlayTheirClips()
    {
        StartGame("HardToggle");
        CommandConsole.Click("DarkTowerMarketIcon");
        CommandConsole.Wait(0.1f);
        DragTower("AllCryptoRig", Vector2.zero);
        // Output runs the steps and returns the text they wrote to the console.
        string output = Output(() =>
        {
            CommandConsole.Click("StartNextWaveButton");
            // Hard starts at round 3, so with the rig placed, waves 3 and 4 reach the wave, tower,
            // damage, mail and defeat clips.
            CommandConsole.Wait(32f);
            CommandConsole.Click("StartNextWaveButton");
            CommandConsole.Wait(15f);
        });
        foreach (string clip in new[] { "WaveStart", "CryptoRigSound", "TakeDamage", "WaveEnd", "MailNotification", "Defeat" })
        {
            Assert.True(output.Contains("Playing " + clip + Environment.NewLine), clip);
        }
    }

    [Fact]
    public void TheMKeyLoadsTheTargetScene()
    {
        TowerDefenseManager before = manager;
        CommandConsole.Key("m");
        // Unity's equality makes the old manager compare equal to null once the scene change
        // destroys it; manager then refers to the new scene's manager.
        Assert.True(before == null);
        Assert.NotNull(manager);
    }
}

// Jobs 19 and 20: the path tools and the input actions wrapper, outside the desktop
public class ToolJobTests
{
    public ToolJobTests()
    {
        // Registers and loads an empty scene, so that these tests run without the desktop.
        Player.RegisterScene("Empty", () => { });
        Player.LoadScene("Empty");
    }

    private static Transform Point(string name, float x, float y, Transform parent = null)
    {
        // Makes a named GameObject at (x, y, 0), optionally parented, for use as waypoints and
        // spawn points.
        Transform point = new GameObject(name).transform;
        point.SetParent(parent);
        point.position = new Vector3(x, y, 0f);
        return point;
    }

    [Fact]
    public void PathToolsBuildAPathFollowItPlaceCopiesAndSpawnFollowers()
    {
        // A path (0,0) -> (4,0) -> (4,3), 7 long, from waypoints
        GameObject pathObject = new GameObject("Path");
        GeneratePathExample generator = pathObject.AddComponent<GeneratePathExample>();
        generator.closedLoop = false;
        generator.waypoints = new[] { Point("A", 0f, 0f), Point("B", 4f, 0f), Point("C", 4f, 3f) };
        PathCreator creator = pathObject.GetComponent<PathCreator>();
        PathFollower follower = new GameObject("Follower").AddComponent<PathFollower>();
        follower.pathCreator = creator;
        follower.speed = 1f;
        CommandConsole.Wait(2f);
        Assert.Equal(7f, creator.path.length, 3);
        // At speed 1, 2 s moves the follower 2 along the first segment, to (2, 0).
        Assert.True(Vector3.Distance(new Vector3(2f, 0f, 0f), follower.transform.position) < 0.05f);

        // Past the end: stop at it, loop round, or come back
        follower.speed = 0f;
        foreach ((EndOfPathInstruction end, Vector3 expected) in new[] {
            (EndOfPathInstruction.Stop, new Vector3(4f, 3f, 0f)), (EndOfPathInstruction.Loop, new Vector3(1f, 0f, 0f)),
            (EndOfPathInstruction.Reverse, new Vector3(4f, 2f, 0f)) })
        {
            follower.endOfPathInstruction = end;
            // With 8 travelled on a path 7 long, Stop clamps at the end (4, 3), Loop wraps to 1
            // along at (1, 0), and Reverse turns back 1 from the end to (4, 2). Speed 0 keeps each
            // set distance.
            follower.distanceTravelled = 8f;
            CommandConsole.Wait(0.02f);
            Assert.True(expected == follower.transform.position, end + ": " + follower.transform.position);
        }

        // A new path keeps the follower where it was: (4,2) is 6 along (4,-4) -> (4,4)
        creator.bezierPath = new BezierPath(new[] { Point("D", 4f, -4f), Point("E", 4f, 4f) }, false, PathSpace.xyz);
        Assert.Equal(6f, follower.distanceTravelled, 3);

        // Copies every 3 along the 8 long path, made again on each update
        GameObject holder = new GameObject("Holder");
        PathPlacer placer = new GameObject("Placer").AddComponent<PathPlacer>();
        placer.pathCreator = creator;
        placer.prefab = new GameObject("Marker");
        placer.holder = holder;
        placer.TriggerUpdate();
        // A second TriggerUpdate still leaves three copies, at y = -4, -1 and 2 counting from (4,
        // -4), so each update replaces the copies it made before.
        placer.TriggerUpdate();
        Assert.Equal(new[] { -4f, -1f, 2f }, Enumerable.Range(0, holder.transform.childCount).Select(i => holder.transform.GetChild(i).position.y));

        // A path and its follower at each spawn point
        PathSpawner spawner = new GameObject("Spawner").AddComponent<PathSpawner>();
        spawner.pathPrefab = creator;
        spawner.followerPrefab = follower;
        spawner.spawnPoints = new[] { Point("S1", 10f, 0f), Point("S2", 20f, 0f) };
        CommandConsole.Wait(0.02f);
        foreach (Transform point in spawner.spawnPoints)
        {
            PathCreator spawned = point.GetComponentInChildren<PathCreator>();
            Assert.NotNull(spawned);
            // Each spawn point gets a path as a child, and exactly one follower uses that path.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<PathFollower>(), f => f.pathCreator == spawned);
        }
    }

    [Fact]
    public void PlayerActionsComeFromTheirJsonAndEnumerateContainEnableDisableAndDispose()
    {
        PlayerActions actions = new PlayerActions();
        Assert.Equal("PlayerActions", actions.asset.name);
        // The wrapper enumerates no actions and has no control schemes, so it contains no outside
        // action.
        Assert.Empty(actions);
        Assert.Empty(actions.controlSchemes);
        Assert.False(actions.Contains(new InputAction("Fire")));
        actions.Enable();
        actions.Disable();
        actions.Dispose();
        // Dispose destroys the asset; one frame later it compares equal to null.
        CommandConsole.Wait(0.02f);
        Assert.True(actions.asset == null);
    }
}
