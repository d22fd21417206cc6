using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static RulesHelper;

// AttackTower's target orders and stealth rule, AttackTowerSO's aim types (map one's track runs along y = -2 for x in -3..3)
public class TowerRuleTests : DesktopTest
{
    // A Firewall above the track (range 2.5) tracks a worm behind, a trojan below it and a worm ahead; a worm further on is out of range
    [Theory]
    [InlineData(AttackTowerStats.TargetType.First, 2)]
    [InlineData(AttackTowerStats.TargetType.Last, 0)]
    [InlineData(AttackTowerStats.TargetType.Close, 1)]
    [InlineData(AttackTowerStats.TargetType.Strong, 1)]
    public void TargetOrderPicksItsEnemyAmongThoseInRange(AttackTowerStats.TargetType order, int expected)
    {
        StartGame();
        AttackTower tower = Place<AttackTower>("Firewall", 0f, -0.8f);
        Enemy[] enemies =
        {
            Spawn(EnemyType("Worm"), 10f), Spawn(EnemyType("Trojan"), 12f), Spawn(EnemyType("Worm"), 13.5f)
        };
        // This fourth worm lies past the range, so three enemies are tracked, not four.
        Spawn(EnemyType("Worm"), 17f);
        // Gives the towers a moment to register the spawned enemies before the asserts.
        CommandConsole.Wait(0.05f);
        Assert.Equal(3, tower.enemiesInRange.Count);

        tower.SetTowerTargetType(order);
        Assert.Same(enemies[expected], tower.GetTargetedEnemy());
    }

    [Fact]
    public void StealthEnemyIsSkippedUnlessTheTowerHasTheStealthAttribute()
    {
        StartGame();
        AttackTower firewall = Place<AttackTower>("Firewall", 0f, -0.8f);
        AttackTower scanner = Place<AttackTower>("Antivirus Scanner", 1.5f, -0.8f);
        Enemy worm = Spawn(EnemyType("Worm"), 11f);
        Enemy rootkit = Spawn(EnemyType("Rootkit"), 13f);
        CommandConsole.Wait(0.05f);

        // Both track the rootkit ahead, first in order; only the scanner sees it
        Assert.Contains(rootkit, firewall.enemiesInRange);
        Assert.Same(worm, firewall.GetTargetedEnemy());
        Assert.Same(rootkit, scanner.GetTargetedEnemy());

        // With only the rootkit left the Firewall has no target
        worm.DestroyEnemy();
        Assert.Null(firewall.GetTargetedEnemy());
    }

    // Every attack tower around one worm right below (0, -0.8): the projectiles each shot makes and where they head
    [Fact]
    public void EachAimTypeSendsItsProjectilesItsWay()
    {
        StartGame();
        manager.AdjustPlayerCash(1500);
        Enemy worm = Spawn(EnemyType("Worm"), 12f);

        // At the enemy: damaged at once, no projectile
        AttackTower scanner = Place<AttackTower>("Antivirus Scanner", 1.5f, -3.2f);
        Assert.Empty(Shoot(scanner));
        // The scanner strikes at once, so health has already fallen by one projectile's damage.
        Assert.Equal(EnemyType("Worm").health - scanner.towerData.currentStats.projectileType.damage, worm.enemyData.currentStats.health);

        // Towards the enemy: three spread over 90 degrees around the direction to it (straight down)
        AttackTower firewall = Place<AttackTower>("Firewall", 0f, -0.8f);
        firewall.towerData.currentStats.numProjectiles = 3;
        firewall.towerData.currentStats.multipleProjectileSpreadAngle = 90f;
        // Straight down is -90, so three projectiles over 90 degrees sit 45 apart.
        Assert.Equal(new[] { -135f, -90f, -45f }, Shoot(firewall));

        // Radial: six evenly round the tower
        AttackTower storm = Place<AttackTower>("Packet Storm", -1.5f, -0.8f);
        storm.towerData.currentStats.numProjectiles = 6;
        // 360 / 6 puts them 60 degrees apart, starting at -150.
        Assert.Equal(new[] { -150f, -90f, -30f, 30f, 90f, 150f }, Shoot(storm));

        // At its location, set by numpad minus at the mouse (to its right)
        AttackTower bomb = Place<AttackTower>("Logic Bomb", 1.5f, -0.8f);
        MouseAt(4.5f, -0.8f);
        CommandConsole.Key("numpadMinus");
        // The mouse at (4.5, -0.8) is level with the bomb at (1.5, -0.8), giving heading 0.
        Assert.Equal(new[] { 0f }, Shoot(bomb));

        // At the mouse position (above it)
        AttackTower cannon = Place<AttackTower>("Cursor Cannon", -1.5f, 0.8f);
        MouseAt(-1.5f, 4f);
        // The mouse at (-1.5, 4) is straight above the cannon at (-1.5, 0.8), giving heading 90.
        Assert.Equal(new[] { 90f }, Shoot(cannon));

    }

    // One shot: the headings of the new projectiles, sorted and rounded
    private static float[] Shoot(AttackTower tower)
    {
        CommandConsole.Wait(0.05f);
        // Projectiles already present are excluded, so only this shot's are measured.
        List<Projectile> before = Projectiles();
        tower.towerData.TowerAction(tower);
        // Rounding to whole degrees absorbs float error, and sorting makes the result independent
        // of spawn order.
        return Projectiles().Where(p => !before.Contains(p)).Select(p => (float)System.Math.Round(Heading(p.transform.up))).OrderBy(h => h).ToArray();
    }
}
