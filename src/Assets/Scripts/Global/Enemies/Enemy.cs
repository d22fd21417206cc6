using System.Collections.Generic;
using UnityEngine;
using PathCreation.Examples;

// An enemy following the track, attacked by towers and damaging the player when it reaches the end
public class Enemy : MonoBehaviour
{
    [Header("Enemy Stats")]
    [HideInInspector] public EnemySO enemyData;

    [Header("Component References")]
    [HideInInspector] public PathFollower enemyPathFollower;

    [Header("Object References")]
    [HideInInspector] public TowerDefenseManager towerDefenseManager;
    [HideInInspector] public AudioManager audioManager;

    // The towers that currently track this enemy
    private List<AttackTower> trackingTowers;

    #region Unity Methods
    private void Awake()
    {
        enemyPathFollower = GetComponent<PathFollower>();
        trackingTowers = new List<AttackTower>();
    }

    private void Update()
    {
        //Damage the player once the end of the track is reached
        if (enemyPathFollower.pathCreator != null && enemyPathFollower.distanceTravelled >= enemyPathFollower.pathCreator.path.length)
        {
            towerDefenseManager.DamagePlayer(this);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Projectile projectile = collision.GetComponent<Projectile>();

        if (projectile != null)
        {
            //AOE projectiles damage every enemy in range when they hit
            if (projectile.GetProjectileData().currentStats.attackType != ProjectileStats.AttackType.AOE)
            {
                ReceiveAttack(projectile, (AttackTower) projectile.parentTower);
            }

            projectile.HitEnemy();
        }
    }
    #endregion

    #region Methods
    public void Initialize(EnemyStatsSO enemyStatsType)
    {
        //A pooled enemy starts clean
        trackingTowers.Clear();

        //Create new instance of enemy stats
        enemyData = ScriptableObject.CreateInstance<EnemySO>();
        enemyData.Initialize(this, enemyStatsType);

        enemyPathFollower.speed = enemyData.currentStats.speed;
    }

    public void AddTowerToTracking(AttackTower toAdd)
    {
        trackingTowers.Add(toAdd);
    }

    public void RemoveTowerFromTracking(AttackTower toRemove)
    {
        trackingTowers.Remove(toRemove);
    }

    public void ReceiveAttack(Projectile projectile, AttackTower attackingTower)
    {
        ReceiveDamage(projectile.GetProjectileData().currentStats.damage, attackingTower);
    }

    public void ReceiveAttack(ProjectileStatsSO projectileType, AttackTower attackingTower)
    {
        ReceiveDamage(projectileType.damage, attackingTower);
    }

    private void ReceiveDamage(int damage, AttackTower attackingTower)
    {
        //An enemy that is already gone takes no more damage
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        enemyData.currentStats.health -= damage;

        if (enemyData.currentStats.health <= 0)
        {
            attackingTower.IncrementEnemiesDefeated();

            //Release the child enemies where this one was defeated
            for (int i = 0; i < enemyData.currentStats.childEnemies.Count; i++)
            {
                towerDefenseManager.SpawnEnemy(enemyData.currentStats.childEnemies[i], enemyPathFollower.distanceTravelled);
            }

            DestroyEnemy();
        }
    }

    // The health of this enemy and of all the enemies it would release
    public int GetTotalHealthOfHierarchy()
    {
        int totalHealth = enemyData.currentStats.health;

        for (int i = 0; i < enemyData.currentStats.childEnemies.Count; i++)
        {
            totalHealth += GetTotalHealthOfType(enemyData.currentStats.childEnemies[i]);
        }

        return totalHealth;
    }

    private static int GetTotalHealthOfType(EnemyStatsSO enemyType)
    {
        int totalHealth = enemyType.health;

        for (int i = 0; i < enemyType.childEnemies.Count; i++)
        {
            totalHealth += GetTotalHealthOfType(enemyType.childEnemies[i]);
        }

        return totalHealth;
    }

    public void DestroyEnemy()
    {
        //Stop being tracked by every tower
        foreach (AttackTower tower in trackingTowers.ToArray())
        {
            tower.RemoveEnemyFromTracking(this);
        }

        towerDefenseManager.RemoveActiveEnemy(this);
    }
    #endregion
}
