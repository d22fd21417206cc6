/*
 * Calls TowerDefenseManager directly to test where a tower may be placed, what placing costs, and
 * what each difficulty starts with. MouseAt moves the mouse to game coordinates, and TowerType and
 * Place build on the manager's own placement calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static DesktopSteps;
using static RulesHelper;

// TowerDefenseManager: placement rules, paying for a tower, difficulty presets (Hard is the miner job's test)
public class ManagerRuleTests : DesktopTest
{
    [Fact]
    public void PlacementIsValidOnlyOnAFreeSpotUnderTheMouse()
    {
        StartGame();
        manager.SetPlacementTowerType(TowerType("Firewall"));
        MouseAt(0f, -0.8f);
        Assert.True(manager.IsValidTowerPlacementLocation());

        // The mouse not over the game view
        CommandConsole.Exit("GameViewPort");
        Assert.False(manager.IsValidTowerPlacementLocation());

        // On the path (y = -2), in the invalid zone around (0, 3.2)
        MouseAt(0f, -2.3f);
        // -2.3 is 0.3 off the path's line, which still counts as on the path.
        Assert.False(manager.IsValidTowerPlacementLocation());
        MouseAt(0f, 3f);
        Assert.False(manager.IsValidTowerPlacementLocation());

        // On another tower
        MouseAt(0f, -0.8f);
        Assert.True(manager.PlaceTower());
        manager.SetPlacementTowerType(TowerType("Firewall"));
        // 0.5 from the placed tower's centre is less than two 0.4 footprints, so the towers would
        // overlap.
        MouseAt(0.5f, -0.8f);
        Assert.False(manager.IsValidTowerPlacementLocation());

        // No tower type to place
        manager.SetPlacementTowerType(null);
        MouseAt(0f, 0.8f);
        Assert.False(manager.IsValidTowerPlacementLocation());
    }

    // A tower whose footprint (0.4) would reach past an edge of the view (x in +-8.89, y in +-5)
    [Theory]
    [InlineData(8.7f, -3f)]
    [InlineData(-8.7f, -3f)]
    [InlineData(6f, 4.8f)]
    [InlineData(6f, -4.8f)]
    public void PlacementAtAnEdgeOfTheViewIsInvalid(float x, float y)
    {
        // Each case sits within 0.4 of an edge, so the footprint would cross it.
        StartGame();
        manager.SetPlacementTowerType(TowerType("Firewall"));
        MouseAt(x, y);
        Assert.False(manager.IsValidTowerPlacementLocation());
    }

    [Fact]
    public void PlacingATowerTakesItsCostAndNeedsEnoughCash()
    {
        StartGame();
        int cost = TowerType("Firewall").towerCost;
        // Adjusts cash by the difference, which leaves exactly the cost plus 1.
        manager.AdjustPlayerCash(cost + 1 - manager.playerCash);
        Assert.NotNull(Place<AttackTower>("Firewall", 0f, -0.8f));
        Assert.Equal(1, manager.playerCash);
        Assert.Equal("ByteCoins: 1", Text("PlayerCashText"));

        manager.SetPlacementTowerType(TowerType("Firewall"));
        MouseAt(2f, 0.5f);
        Assert.True(manager.IsValidTowerPlacementLocation());
        // On a valid spot with 1 coin left, PlaceTower returns false, places nothing and charges
        // nothing.
        bool placed = manager.PlaceTower();
        Assert.Single(Object.FindObjectsOfType<Tower>());
        Assert.Equal(1, manager.playerCash);
        Assert.False(placed);
    }

    [Theory]
    [InlineData("EasyToggle", "850", "200", "1")]
    [InlineData("MediumToggle", "750", "150", "1")]
    public void DifficultySetsTheStartingCashHealthAndRound(string toggle, string cash, string health, string round)
    {
        StartGame(toggle);
        Assert.Equal("ByteCoins: " + cash, Text("PlayerCashText"));
        Assert.Equal("Mining Integrity: " + health, Text("PlayerHealthText"));
        Assert.Equal("Mining Round: " + round + " / " + manager.GetTotalWaves(), Text("RoundText"));
        // The mail holds the subject of the starting round's wave tip, read through the zero-based
        // waveData index round - 1.
        Assert.Contains(manager.waveData[int.Parse(round) - 1].waveTipMessage.subjectText, ReadMail());
    }
}
