/*
 * Drives a started game through RulesHelper to check projectile and enemy rules. Each test places
 * towers and spawns enemies at track distances, then fires one shot by calling
 * towerData.TowerAction directly. It advances time with CommandConsole.Wait and asserts on enemy
 * health, the live projectiles and the manager's state. Stats are changed on the projectile or
 * enemy types read from the game before the shot, so each change must come before TowerAction.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static DesktopSteps;
using static RulesHelper;

// Projectile's pierce, AOE, child projectiles and lifespan; Enemy's defeat, children and damage to the player.
// Shots go up from (-3, -3.5) along map one's track, which runs down x = -3 (distance 6 at y = 1, 8 at y = -1)
public class ProjectileEnemyRuleTests : DesktopTest
{
    [Fact]
    public void ProjectileDespawnsAfterItsPierceAmountOfHits()
    {
        StartGame();
        AttackTower firewall = Place<AttackTower>("Firewall", -3f, -3.5f);
        ProjectileStatsSO bit = firewall.towerData.currentStats.projectileType;
        bit.pierceAmount = 2;
        bit.lifeSpan = 2f;
        int hp = EnemyType("Worm").health;
        // Distance 8 sits at y = -1, nearest the tower, and 7 at y = 0. With pierce 2 the bit hits
        // those two worms and despawns, so the worm at 6 (y = 1) keeps full health.
        Enemy[] worms = { Spawn(EnemyType("Worm"), 8f), Spawn(EnemyType("Worm"), 7f), Spawn(EnemyType("Worm"), 6f) };
        CommandConsole.Wait(0.05f);

        firewall.towerData.TowerAction(firewall);
        CommandConsole.Wait(1f);
        Assert.Equal(new[] { hp - bit.damage, hp - bit.damage, hp }, worms.Select(w => w.enemyData.currentStats.health));
        // The spent bit is left in manager.inactiveProjectiles, not among the active Projectile
        // objects.
        Assert.Empty(Projectiles());
        Assert.Single(manager.inactiveProjectiles);
    }

    [Fact]
    public void AoeProjectileDamagesEveryEnemyInItsRangeOnce()
    {
        StartGame();
        AttackTower bomb = Place<AttackTower>("Logic Bomb", -3f, -3.5f);
        // Aiming at (-3, 0), which is distance 7 on the track.
        bomb.SetTowerAimLocation(new Vector2(-3f, 0f));
        ProjectileStatsSO blast = bomb.towerData.currentStats.projectileType;
        blast.aoeDamageRange = 1.2f;
        int hp = EnemyType("Worm").health;
        // The first worm is at y = -1. The worm at 7.2 is at y = -0.2, 0.8 away and inside 1.2.
        // The worm at 5.5 is at y = 1.5, 2.5 away.
        Enemy[] worms = { Spawn(EnemyType("Worm"), 8f), Spawn(EnemyType("Worm"), 7.2f), Spawn(EnemyType("Worm"), 5.5f) };
        CommandConsole.Wait(0.05f);

        // The blast hits the first worm, the second is within its range, the third is not
        bomb.towerData.TowerAction(bomb);
        CommandConsole.Wait(1.5f);
        Assert.Equal(new[] { hp - blast.damage, hp - blast.damage, hp }, worms.Select(w => w.enemyData.currentStats.health));
    }

    [Fact]
    public void ExpiredProjectileReleasesItsChildProjectilesThenTheyExpire()
    {
        StartGame();
        AttackTower cannon = Place<AttackTower>("Cursor Cannon", -1.5f, 0.8f);
        // The mouse is straight above the cannon, so it fires at heading 90.
        MouseAt(-1.5f, 4f);
        ProjectileStatsSO cluster = cannon.towerData.currentStats.projectileType;
        cluster.lifeSpan = 0.8f;
        cluster.multipleProjectileSpreadAngle = 90f;
        cluster.childProjectiles[0].lifeSpan = 0.6f;

        // The cluster flies up for 0.8 s, then bursts into three bits spread over 90 degrees, flying 0.6 s
        cannon.towerData.TowerAction(cannon);
        CommandConsole.Wait(0.5f);
        Assert.Single(Projectiles());
        // At 0.9 s the 0.8 s lifespan is over, and the children fan out at 90 ± 45. At 1.5 s they
        // have flown 0.7 s, past their 0.6 s.
        CommandConsole.Wait(0.4f);
        Assert.Equal(new[] { 45f, 90f, 135f }, Headings());
        CommandConsole.Wait(0.6f);
        Assert.Empty(Projectiles());

        // A single child flies on straight
        cluster.childProjectiles = new List<ProjectileStatsSO> { cluster.childProjectiles[0] };
        cannon.towerData.TowerAction(cannon);
        CommandConsole.Wait(0.9f);
        Assert.Equal(new[] { 90f }, Headings());
    }

    /// <summary>
    /// Headings are rounded so float angles compare exactly, and sorted so the order
    /// FindObjectsOfType returns does not matter.
    /// </summary>
    private static float[] Headings() => Projectiles().Select(p => (float)System.Math.Round(Heading(p.transform.up))).OrderBy(h => h).ToArray();

    [Fact]
    public void DefeatedEnemyReleasesItsChildrenInItsPlaceAndCreditsTheTower()
    {
        StartGame();
        AttackTower scanner = Place<AttackTower>("Antivirus Scanner", 0f, -0.8f);
        ProjectileStatsSO zap = scanner.towerData.currentStats.projectileType;
        EnemyStatsSO trojanType = EnemyType("Trojan");
        // Damage equal to the trojan's full health defeats it in one hit.
        zap.damage = trojanType.health;
        Enemy trojan = Spawn(trojanType, 12f);
        CommandConsole.Wait(0.05f);

        // The scanner damages its target at once, with no projectile, so the checks below need no
        // wait.
        scanner.towerData.TowerAction(scanner);
        List<Enemy> worms = Enemies();
        Assert.False(trojan.gameObject.activeSelf);
        Assert.Equal(trojanType.childEnemies.Select(c => c.health), worms.Select(w => w.enemyData.currentStats.health));
        Assert.All(worms, w => Assert.Equal(trojan.enemyPathFollower.distanceTravelled, w.enemyPathFollower.distanceTravelled));
        Assert.Equal(1, scanner.GetNumEnemiesDefeated());

        // The defeated trojan takes no more damage: no more worms, no more kills
        trojan.ReceiveAttack(zap, scanner);
        Assert.Equal(worms.Count, Enemies().Count);
        Assert.Equal(1, scanner.GetNumEnemiesDefeated());
        CommandConsole.Wait(0.02f);
        // Distance 12 is (0, -2), just below the scanner, where the children were released.
        Assert.All(worms, w => Assert.True(Vector3.Distance(new Vector3(0f, -2f, 0f), w.transform.position) < 0.1f));
    }

    [Fact]
    public void EnemyReachingTheEndDamagesThePlayerByItsWholeHierarchy()
    {
        StartGame();
        // 5, its child's 4, that one's two children's 2 each and a grandchild's 1
        Enemy enemy = Spawn(NewEnemy(5, NewEnemy(4, NewEnemy(2, NewEnemy(1)), NewEnemy(2))), 23.8f, 2f);
        Assert.Equal(14, enemy.GetTotalHealthOfHierarchy());
        CommandConsole.Wait(0.5f);
        // Starting at 200, the whole hierarchy's 14 (5 + 4 + 2 + 1 + 2) is taken off.
        Assert.Equal(186, manager.playerHealth);
        Assert.Equal("Mining Integrity: 186", Text("PlayerHealthText"));
        Assert.Contains(Object.FindObjectsOfType<PopupWindow>(), p => p.messageText.text == "Miner Integrity Compromised");
        Assert.Empty(Enemies());
    }

    private static EnemyStatsSO NewEnemy(int health, params EnemyStatsSO[] children)
    {
        EnemyStatsSO enemy = ScriptableObject.CreateInstance<EnemyStatsSO>();
        enemy.health = health;
        // An empty attribute list rather than null, so the enemy has no attributes.
        enemy.enemyAttributes = new List<DamageAttribute>();
        enemy.childEnemies = children.ToList();
        return enemy;
    }
}
