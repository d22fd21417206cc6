using System;
using System.IO;
using System.Linq;
using PathCreation;
using PathCreation.Examples;
using UnityEngine;
using Xunit;
using static RulesHelper;

// MailWindow's traversal, the desktop-to-game mouse mapping, PathFollower's end-of-path instructions
public class DesktopRuleTests : DesktopTest
{
    [Fact]
    public void MailTraversalWrapsBothWaysAndAllReadTurnsTheIconToNoMail()
    {
        CommandConsole.Wait(12.5f);
        string[] intro = ReadMail().ToArray();
        Assert.Equal(3, intro.Length);
        Assert.Equal("NoMail", Find<UnityEngine.UI.Image>("MailIconImage").sprite.name);

        // Right from the last came round to the first; left from the first goes round to the last
        Assert.Equal("Subject: " + intro[0], Text("SubjectText"));
        CommandConsole.Click("MailApplication/TraverseLeft");
        Assert.Equal("Subject: " + intro[2], Text("SubjectText"));
        CommandConsole.Click("MailApplication/TraverseLeft");
        Assert.Equal("Subject: " + intro[1], Text("SubjectText"));
    }

    [Fact]
    public void MouseOverTheGameViewMapsOntoTheCameraView()
    {
        StartGame();
        CommandConsole.Enter("GameViewPort");
        float[][] desktopToGame =
        {
            new[] { 160f, 400f, -80f / 9f, -5f }, new[] { 1320f, 1022.5f, 80f / 9f, 5f }, new[] { 740f, 711.25f, 0f, 0f }
        };
        foreach (float[] point in desktopToGame)
        {
            CommandConsole.Mouse(point[0], point[1]);
            CommandConsole.Wait(0.02f);
            Assert.Equal(point[2], manager.GetLocalMousePosition().x, 3);
            Assert.Equal(point[3], manager.GetLocalMousePosition().y, 3);
        }

        // Off the game view the mouse is not followed
        CommandConsole.Exit("GameViewPort");
        CommandConsole.Mouse(160f, 400f);
        CommandConsole.Wait(0.02f);
        Assert.Equal(Vector2.zero, manager.GetLocalMousePosition());
    }

    // A follower at speed 1 along (0, 0) - (4, 0) for 5 s
    [Theory]
    [InlineData(EndOfPathInstruction.Loop, 1f)]
    [InlineData(EndOfPathInstruction.Reverse, 3f)]
    [InlineData(EndOfPathInstruction.Stop, 4f)]
    public void FollowerPastTheEndOfItsPathLoopsReversesOrStops(EndOfPathInstruction instruction, float x)
    {
        PathFollower follower = Follower(instruction, 1f);
        CommandConsole.Wait(5f);
        Assert.Equal(x, follower.transform.position.x, 2);
        Assert.Equal(0f, follower.transform.position.y, 2);
    }

    [Fact]
    public void FollowerKeepsItsPlaceWhenThePathChanges()
    {
        PathFollower follower = Follower(EndOfPathInstruction.Stop, 0f);
        follower.distanceTravelled = 2f;
        CommandConsole.Wait(0.05f);

        // (2, 0) is closest to (2, 1) on the new path from (-2, 1), 4 along it
        follower.pathCreator.bezierPath = new BezierPath(new[] { Point(-2f, 1f), Point(4f, 1f) }, false, PathSpace.xy);
        Assert.Equal(4f, follower.distanceTravelled, 3);
    }

    private static PathFollower Follower(EndOfPathInstruction instruction, float speed)
    {
        PathCreator path = new GameObject("Path").AddComponent<PathCreator>();
        path.bezierPath = new BezierPath(new[] { Point(0f, 0f), Point(4f, 0f) }, false, PathSpace.xy);
        PathFollower follower = new GameObject("Follower").AddComponent<PathFollower>();
        follower.pathCreator = path;
        follower.endOfPathInstruction = instruction;
        follower.speed = speed;
        return follower;
    }

    private static Transform Point(float x, float y)
    {
        Transform point = new GameObject("Point").transform;
        point.position = new Vector3(x, y, 0f);
        return point;
    }
}
