/*
 * Holds one attack tower's stats and performs its attack. Initialize copies the stats asset into
 * baseStats, then finalStats, then currentStats, and sets the tower's detection range. Each
 * TowerAction reads currentStats to choose how many projectiles to spawn, or direct hits to make,
 * and at what angles. It calls back into AttackTower.SpawnProjectile or AttackEnemyDirectly and
 * then plays the action sound if one is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackTowerSO : TowerSO
{
    [Header("Tower Stats")]
    public AttackTowerStats baseStats;
    public List<AttackTowerStats> statAlterations;
    public AttackTowerStats finalStats;
    /// <summary>
    /// The live stats object. AttackTower's buff methods and aim and target setters write here, and
    /// every attack reads from here.
    /// </summary>
    public AttackTowerStats currentStats;

    /// <summary>
    /// Each stage is built from the previous one through its copy constructor, so later stages
    /// start with the same values as the asset.
    /// </summary>
    public override void Initialize(Tower parentTower, TowerStatsSO towerStatsType, List<TowerStats> alterations = null)
    {
        baseStats = new AttackTowerStats((AttackTowerStatsSO) towerStatsType);
        finalStats = new AttackTowerStats(baseStats);
        currentStats = new AttackTowerStats(finalStats);
        
        //Adjust sprite radius to new range
        parentTower.towerRangeController.SetTowerDetectionRange(currentStats.towerRange);
    }

    public override TowerStats GetCurrentTowerStats() => currentStats;

    /// <summary>
    /// The attack runs before the sound, and the sound is skipped when actionSound is null.
    /// </summary>
    public override void TowerAction(Tower parentTower)
    {
        Attack((AttackTower) parentTower);

        Debug.Log("AT AS: " + (currentStats.actionSound != null));
        
        //Play tower ready sound effect
        if (currentStats.actionSound != null)
        {
            parentTower.audioManager.PlaySFX(currentStats.actionSound, AudioManager.SFXCategory.Tower);
        }
    }

    private void Attack(AttackTower parentTower)
    {
        // Local alias of currentStats for the rest of the attack.
        AttackTowerStats activeAttackTowerStats = currentStats;
        Enemy currentTarget = parentTower.GetTargetedEnemy();
        
        //If there are no enemies in radar range, end the attack
        if (
            (parentTower.enemiesInRange.Count > 0 && currentTarget != null) ||
            (activeAttackTowerStats.aimType == AttackTowerStats.AimType.AtLocation) ||
            (activeAttackTowerStats.aimType == AttackTowerStats.AimType.AtMousePosition)
            )
        {
            //Spawn 1+ projectile(s) under lock (b) in a random direction between projectileAngle and randomSpread (M) to determine the angle of rotation from the mouse (L)
            float randomSpreadAngle = 0f;

            if (activeAttackTowerStats.randomProjectileSpreadAngle != 0)
            {
                // Gives a value in [-s/2, s/2). With s = 10 the result falls between -5 and 5. One
                // value is drawn per attack and shared by every projectile in the volley.
                randomSpreadAngle = Random.Range(0, (activeAttackTowerStats.randomProjectileSpreadAngle)) - (activeAttackTowerStats.randomProjectileSpreadAngle / 2);
            }

            //Do attack functionality
            switch (activeAttackTowerStats.aimType)
            {
                case AttackTowerStats.AimType.TowardsEnemy:
                    // towerTargetRotation turns the tower itself toward the target. The
                    // projectiles are aimed separately in SpawnProjectile.
                    if (activeAttackTowerStats.towerTargetRotation)
                    {
                        VectorRotationHelper.AlignRotationWithVector(parentTower.transform, currentTarget.transform.position - parentTower.transform.position);
                    }
                    
                    if (activeAttackTowerStats.numProjectiles > 1)
                    {
                        // Spreads numProjectiles evenly across the fan. With 3 projectiles and a
                        // 30-degree spread, the gap is 15 and the offsets are -15, 0 and 15 before
                        // the random spread is added. Guarded by numProjectiles > 1, which avoids
                        // dividing by zero.
                        float amountOfAngleBetween = activeAttackTowerStats.multipleProjectileSpreadAngle  / (activeAttackTowerStats.numProjectiles - 1);
                        float halfSegmentAngle = activeAttackTowerStats.multipleProjectileSpreadAngle / 2;

                        for (int i = 0; i < activeAttackTowerStats.numProjectiles; i++)
                        {
                            parentTower.SpawnProjectile(parentTower, activeAttackTowerStats.projectileType, (amountOfAngleBetween * i) - halfSegmentAngle + randomSpreadAngle);
                        }
                    }
                    else
                    {
                        parentTower.SpawnProjectile(parentTower, activeAttackTowerStats.projectileType, randomSpreadAngle); 
                    }
                    break;
                case AttackTowerStats.AimType.Radial:
                    // With 4 projectiles the increment is 90, and offsets run 90, 180, 270 and
                    // 360, so the last one matches an offset of 0.
                    float angleIncrease = 360f / activeAttackTowerStats.numProjectiles;
                    
                    for (int i = 0; i < activeAttackTowerStats.numProjectiles; i++)
                    {
                        parentTower.SpawnProjectile(parentTower, activeAttackTowerStats.projectileType, ((angleIncrease * (i + 1)) + randomSpreadAngle));
                    }
                    break;
                case AttackTowerStats.AimType.AtLocation:
                    if (activeAttackTowerStats.towerTargetRotation)
                    {
                        VectorRotationHelper.AlignRotationWithVector(parentTower.transform, (Vector3) activeAttackTowerStats.aimLocation - parentTower.transform.position);
                    }
                
                    // Every projectile gets the same offset, so several projectiles here leave on
                    // the same path.
                    for (int i = 0; i < activeAttackTowerStats.numProjectiles; i++)
                    {
                        parentTower.SpawnProjectile(parentTower, activeAttackTowerStats.projectileType, randomSpreadAngle);
                    }
                    break;
                case AttackTowerStats.AimType.AtMousePosition:
                    if (activeAttackTowerStats.towerTargetRotation)
                    {
                        VectorRotationHelper.AlignRotationWithVector(parentTower.transform, (Vector3) parentTower.towerDefenseManager.GetLocalMousePosition() - parentTower.transform.position);
                    }
                
                    for (int i = 0; i < activeAttackTowerStats.numProjectiles; i++)
                    {
                        parentTower.SpawnProjectile(parentTower, activeAttackTowerStats.projectileType, randomSpreadAngle);
                    }
                    break;
                case AttackTowerStats.AimType.AtEnemy:
                    if (activeAttackTowerStats.towerTargetRotation)
                    {
                        VectorRotationHelper.AlignRotationWithVector(parentTower.transform, currentTarget.transform.position - parentTower.transform.position);
                    }
                
                    // Each count is a separate direct hit on the same targeted enemy.
                    for (int i = 0; i < activeAttackTowerStats.numProjectiles; i++)
                    {
                        parentTower.AttackEnemyDirectly(activeAttackTowerStats.projectileType);
                    }
                    break;
            }
        }
    }
}
