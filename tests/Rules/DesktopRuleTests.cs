/*
 * Checks how mouse positions over the desktop's game view become game coordinates in the manager,
 * from corner to corner and off the view.
 */
using UnityEngine;
using Xunit;
using static RulesHelper;

// The desktop-to-game mouse mapping (GameViewPort and TowerDefenseManager.SetLocalMousePosition)
public class DesktopRuleTests : DesktopTest
{
    [Fact]
    public void MouseOverTheGameViewMapsOntoTheCameraView()
    {
        StartGame();
        CommandConsole.Enter("GameViewPort");
        // Rows hold the desktop x and y, then the expected game x and y. The view is 1160 by 622.5
        // px, spanning 160/9 by 10 units, so its centre (740, 711.25) maps to (0, 0).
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
        // The position stays zero once the mouse leaves the view.
        Assert.Equal(Vector2.zero, manager.GetLocalMousePosition());
    }
}
