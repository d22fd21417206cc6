/*
 * Runs an attacking tower. It keeps a list of enemies in range, orders that list by the chosen
 * targeting mode, and on a timed coroutine hands each attack to its AttackTowerSO, which calls
 * back into SpawnProjectile or AttackEnemyDirectly. The tracking calls add or remove the enemy
 * here, register or unregister this tower on the enemy, and then re-sort, so the head of the list
 * is the preferred target. GetTargetedEnemy walks from that head, drops dead entries and skips
 * stealthed enemies the tower cannot see. Projectiles are reused from the manager's shared pool
 * when one is free, and the Modify methods change this tower's currentStats, which the next attack
 * reads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

public class AttackTower : Tower
{
    [Header("Tower Stats")]
    [HideInInspector] public AttackTowerSO towerData;

    [Header("Target Tracking")]
    public List<Enemy> enemiesInRange;

    protected override void Awake()
    {
        base.Awake();

        // Created in Awake so that tracking calls made before Initialize still have a list to add
        // to.
        enemiesInRange = new List<Enemy>();
    }

    protected override void Update()
    {
        base.Update();

        // Pressing numpad minus stores the current mouse position as the aim location that the
        // AtLocation aim type fires toward.
        if (Keyboard.current.numpadMinusKey.wasPressedThisFrame)
        {
            SetTowerAimLocation(towerDefenseManager.GetLocalMousePosition());
        }
    }
    
    #region Data Accessors
    public override TowerSO GetTowerData() => towerData;
    #endregion

    #region Methods
    /// <summary>
    /// The cast works because GetCurrentTowerStats returns this tower's currentStats object, so the
    /// new location is written straight into the live stats.
    /// </summary>
    public void SetTowerAimLocation(Vector2 newAimLocation)
    {
        Debug.Log("Tower Aim Location set to: " + newAimLocation, gameObject);
        ((AttackTowerStats) towerData.GetCurrentTowerStats()).aimLocation = newAimLocation;
    }

    public void CycleTowerTargetType(bool cycleForwards)
    {
        // The count comes from the enum's names, which assumes the TargetType values run 0..n-1
        // with no gaps.
        int targetTypeCount = System.Enum.GetNames(typeof(AttackTowerStats.TargetType)).Length;
        // Adding the count before the modulo keeps the result non-negative. With 4 types, going
        // backwards from 0 gives (0 - 1 + 4) % 4 = 3, the last type, and going forwards from 3
        // gives (3 + 1 + 4) % 4 = 0.
        SetTowerTargetType((AttackTowerStats.TargetType) (((int) ((AttackTowerStats) towerData.GetCurrentTowerStats()).targetType + (cycleForwards ? 1 : -1) + targetTypeCount) % targetTypeCount));
    }

    public void SetTowerTargetType(AttackTowerStats.TargetType newTargetType)
    {
        ((AttackTowerStats) towerData.GetCurrentTowerStats()).targetType = newTargetType;
        // Re-sorting at once means the next GetTargetedEnemy call already follows the new mode.
        SortEnemyTracking(newTargetType);
    }

    /// <summary>
    /// Sets the sprite, colour and collider footprint from the stats asset, then builds a fresh
    /// AttackTowerSO so that each tower holds its own stats objects built from that asset.
    /// </summary>
    public override void Initialize(TowerStatsSO towerStatsType, List<TowerStats> alterations = null)
    {
        //Apply new, altered stats
        spriteRenderer.sprite = towerStatsType.towerSprite;
        spriteRenderer.color = towerStatsType.towerColor;
        circleCollider.radius = towerStatsType.sizeFootprint;

        //Create new instance of tower stats
        towerData = ScriptableObject.CreateInstance<AttackTowerSO>();
        towerData.Initialize(this, towerStatsType, alterations);
    }

    public void AddEnemyToTracking(Enemy toAdd)
    {
        // The enemy keeps a back-reference to this tower, and the list is re-sorted so that the
        // head stays the preferred target.
        enemiesInRange.Add(toAdd);
        toAdd.AddTowerToTracking(this);
        SortEnemyTracking(towerData.currentStats.targetType);
    }

    public void RemoveEnemyFromTracking(Enemy toRemove)
    {
        // List.Remove does nothing if the enemy is absent, but the enemy is still told to drop
        // this tower.
        enemiesInRange.Remove(toRemove);
        toRemove.RemoveTowerFromTracking(this);
        SortEnemyTracking(towerData.currentStats.targetType);
    }

    /// <summary>
    /// First puts the greatest distanceTravelled first, and Last puts the smallest first. For
    /// enemies at 2, 5 and 9, First gives 9, 5, 2 and Last gives 2, 5, 9. Close orders by
    /// straight-line distance to the tower. The order is a snapshot taken only when this is called,
    /// not refreshed every frame here.
    /// </summary>
    public void SortEnemyTracking(AttackTowerStats.TargetType targetType)
    {
        List<Enemy> sortedEnemies = new List<Enemy>();

        switch (targetType)
        {
            case AttackTowerStats.TargetType.First:
                sortedEnemies = enemiesInRange.OrderBy(currentEnemy => currentEnemy.enemyPathFollower.distanceTravelled).ToList();
                // OrderBy is ascending, so reversing the list puts the enemy furthest along the
                // path at index 0.
                sortedEnemies.Reverse();
                break;
            case AttackTowerStats.TargetType.Last:
                sortedEnemies = enemiesInRange.OrderBy(currentEnemy => currentEnemy.enemyPathFollower.distanceTravelled).ToList();
                break;
            case AttackTowerStats.TargetType.Close:
                sortedEnemies = enemiesInRange.OrderBy(currentEnemy => Vector3.Distance(transform.position, currentEnemy.transform.position)).ToList();
                break;
            case AttackTowerStats.TargetType.Strong:
                // Highest health comes first, and ties go to the enemy further along the path.
                sortedEnemies = enemiesInRange
                    .OrderByDescending(currentEnemy => currentEnemy.enemyData.currentStats.health)
                    .ThenByDescending(currentEnemy => currentEnemy.enemyPathFollower.distanceTravelled).ToList();
                break;
        }

        enemiesInRange = sortedEnemies;
    }

    /// <summary>
    /// Scans from the head of the sorted list. Null or inactive entries are removed in place, so
    /// the index stays where it is and the next entry slides into it. A stealthed enemy is skipped
    /// unless the tower has the Stealth attribute. Returns null when nothing qualifies.
    /// </summary>
    public Enemy GetTargetedEnemy()
    {
        int enemyIndex = 0;
        
        while (enemiesInRange.Count > enemyIndex)
        {
            if (enemiesInRange[enemyIndex] != null && enemiesInRange[enemyIndex].gameObject.activeInHierarchy)
            {
                if (enemiesInRange[enemyIndex].enemyData.currentStats.enemyAttributes.Contains(DamageAttribute.Stealth))
                {
                    if (towerData.currentStats.towerAttributes.Contains(DamageAttribute.Stealth))
                    {
                        return enemiesInRange[enemyIndex];
                    }
                    else
                    {
                        enemyIndex++;
                    }
                }
                else
                {
                    return enemiesInRange[enemyIndex];
                }
            }
            else
            {
                enemiesInRange.RemoveAt(enemyIndex);
            }
        }

        return null;
    }

    bool AnyEnemiesInRange() => enemiesInRange.Count > 0;

    /// <summary>
    /// Waits until towerActionDelayCounter reaches actionDelay, resets it to 0 and acts. This
    /// method only resets the counter and never raises it. Attacks need an enemy in range unless
    /// alwaysAttack is set.
    /// </summary>
    protected override IEnumerator TowerFunctions()
    {
        while (towerFunctionsInProgress)
        {
            if (AnyEnemiesInRange() ||
                (towerData.currentStats.alwaysAttack))
            {
                while (towerActionDelayCounter < towerData.currentStats.actionDelay)
                {
                    yield return null;
                }
                
                towerActionDelayCounter = 0;
                towerData.TowerAction(this);
                // Jumps straight back to the range check without yielding. The inner wait loop
                // then yields until the freshly reset counter fills again.
                continue;
            }

            // Yields while idle so the check runs once per frame instead of spinning.
            yield return null;
        }
    }

    /// <summary>
    /// Takes the first pooled projectile, or instantiates projectilePrefab when the pool is empty,
    /// and places it at this tower. It then turns the projectile by aim type, adds rotationOffset
    /// in degrees around Z, and pushes it half the tower footprint along its new up direction so
    /// that it starts outside the tower.
    /// </summary>
    public void SpawnProjectile(Tower parentTower, ProjectileStatsSO projectileType, float rotationOffset = 0f)
    {
        Projectile newProjectile;
        List<Projectile> inactiveProjectiles = parentTower.towerDefenseManager.inactiveProjectiles;

        //If a pooled projectile is available, reuse it
        if (inactiveProjectiles.Count > 0)
        {
            //Grab first item in the list
            newProjectile = inactiveProjectiles[0];
            
            //Remove the object from the list
            inactiveProjectiles.RemoveAt(0);
            
            //Setup the object, do initializing things
            newProjectile.currentFlightTime = 0f;
            // Pooled projectiles keep their old flight time and hit count, so both are cleared
            // before reuse.
            newProjectile.numEnemyHits = 0;
            newProjectile.gameObject.SetActive(true);
            newProjectile.transform.position = transform.position;
            newProjectile.transform.rotation = Quaternion.identity;
        }
        //Otherwise, instantiate a new one
        else
        {
            newProjectile = Instantiate(projectilePrefab, transform.position, Quaternion.identity).GetComponent<Projectile>();
        }

        //Track the new projectile
        parentTower.towerDefenseManager.AddActiveProjectile(newProjectile);
        
        //Rotate the projectile in the direction they will travel
        switch (towerData.currentStats.aimType)
        {
            case AttackTowerStats.AimType.TowardsEnemy:
                // Needs a current target. The direction runs from the tower to the enemy that
                // GetTargetedEnemy returns.
                VectorRotationHelper.AlignRotationWithVector(newProjectile.transform, GetTargetedEnemy().transform.position - transform.position);

                if (rotationOffset != 0)
                {
                    newProjectile.transform.rotation = Quaternion.Euler(newProjectile.transform.rotation.eulerAngles.x, newProjectile.transform.rotation.eulerAngles.y, newProjectile.transform.rotation.eulerAngles.z + rotationOffset);
                }
                
                //Move it slightly outside the tower
                newProjectile.transform.position += newProjectile.transform.up * towerData.currentStats.sizeFootprint * .5f;
                break;
            // The rotation is still identity here, so rotationOffset alone sets the absolute
            // launch angle. An offset of 90 fires along the direction 90 degrees around Z from the
            // identity's up.
            case AttackTowerStats.AimType.Radial:
                if (rotationOffset != 0)
                {
                    newProjectile.transform.rotation = Quaternion.Euler(newProjectile.transform.rotation.eulerAngles.x, newProjectile.transform.rotation.eulerAngles.y, newProjectile.transform.rotation.eulerAngles.z + rotationOffset);
                }
                
                //Move it slightly outside the tower
                newProjectile.transform.position += newProjectile.transform.up * towerData.currentStats.sizeFootprint * .5f;
                break;
            case AttackTowerStats.AimType.AtLocation:
                VectorRotationHelper.AlignRotationWithVector(newProjectile.transform, (Vector3) towerData.currentStats.aimLocation - transform.position);

                if (rotationOffset != 0)
                {
                    newProjectile.transform.rotation = Quaternion.Euler(newProjectile.transform.rotation.eulerAngles.x, newProjectile.transform.rotation.eulerAngles.y, newProjectile.transform.rotation.eulerAngles.z + rotationOffset);
                }
                //Move it slightly outside the tower
                newProjectile.transform.position += newProjectile.transform.up * towerData.currentStats.sizeFootprint * .5f;
                break;
            case AttackTowerStats.AimType.AtMousePosition:
                VectorRotationHelper.AlignRotationWithVector(newProjectile.transform, (Vector3) parentTower.towerDefenseManager.GetLocalMousePosition() - transform.position);

                if (rotationOffset != 0)
                {
                    newProjectile.transform.rotation = Quaternion.Euler(newProjectile.transform.rotation.eulerAngles.x, newProjectile.transform.rotation.eulerAngles.y, newProjectile.transform.rotation.eulerAngles.z + rotationOffset);
                }
                //Move it slightly outside the tower
                newProjectile.transform.position += newProjectile.transform.up * towerData.currentStats.sizeFootprint * .5f;
                break;
            case AttackTowerStats.AimType.AtEnemy:
                // AtEnemy attacks go through AttackEnemyDirectly, so this case returns before
                // Initialize.
                Debug.LogError("Attacks of type AtEnemy should not spawn a projectile, they should call AttackEnemyDirectly()");
                return;
        }
        
        // Initialized last because ProjectileSO.Initialize reads parentTower's current stats to
        // copy the tower attributes.
        newProjectile.Initialize(this, projectileType);
    }

    /// <summary>
    /// Hits the same enemy that GetTargetedEnemy picks, with no projectile object involved.
    /// </summary>
    public void AttackEnemyDirectly(ProjectileStatsSO projectileType)
    {
        //Attack first enemy in range
        GetTargetedEnemy().ReceiveAttack(projectileType, this);
    }
    #endregion

    #region Tower Buffs
    public void ModifyTowerActionDelay(float amount)
    {
        Debug.Log("E");
        // Multiplies the delay rather than adding to it. An amount of 0.5 halves the delay, so the
        // tower acts twice as often.
        towerData.currentStats.actionDelay *= amount;
    }

    public void ModifyTowerRange(float amount)
    {
        Debug.Log("F");
        towerData.currentStats.towerRange += amount;
        // Pushes the new range to the range controller so that detection follows the stat.
        towerRangeController.SetTowerDetectionRange(towerData.currentStats.towerRange);
    }

    public void ModifyTowerNumProjectiles(int amount)
    {
        Debug.Log("A");
        towerData.currentStats.numProjectiles += amount;
    }

    public void ModifyTowerMultipleProjectileSpreadAngle(float amount)
    {
        Debug.Log("B");
        towerData.currentStats.multipleProjectileSpreadAngle += amount;
    }

    public void ModifyTowerRandomProjectileSpreadAngle(float amount)
    {
        Debug.Log("C");
        towerData.currentStats.randomProjectileSpreadAngle += amount;
    }

    public void AddTowerAttributes(List<DamageAttribute> amount)
    {
        Debug.Log("D");
        for (int i = 0; i < amount.Count; i++)
        {
            // Adds without checking for duplicates, so adding Stealth twice stores it twice.
            towerData.currentStats.towerAttributes.Add(amount[i]);
        }
        
        Debug.Log("ADDED - New tower attribute list: " + towerData.currentStats.towerAttributes);
        
        for (int i = 0; i < towerData.currentStats.towerAttributes.Count; i++)
        {
            Debug.Log(towerData.currentStats.towerAttributes[i]);
        }
    }
    
    public void RemoveTowerAttributes(List<DamageAttribute> amount)
    {
        for (int i = 0; i < amount.Count; i++)
        {
            // Each item removes one matching entry, so an attribute added twice needs two removals
            // to disappear.
            towerData.currentStats.towerAttributes.Remove(amount[i]);
        }

        Debug.Log("REMOVED - New tower attribute list: " + towerData.currentStats.towerAttributes);
        
        for (int i = 0; i < towerData.currentStats.towerAttributes.Count; i++)
        {
            Debug.Log(towerData.currentStats.towerAttributes[i]);
        }
    }
    #endregion

    #region Projectile Buffs

    public void ModifyProjectilePierceAmount(float amount)
    {
        
    }

    public void ModifyProjectileDamage(float amount)
    {
        
    }
    
    public void ModifyProjectileProjectileAttributes(float amount)
    {
        
    }

    public void ModifyProjectileFlightSpeed(float amount)
    {
        
    }

    public void ModifyProjectileLifeSpan(float amount)
    {
        
    }

    public void ModifyProjectileMaxEnemySearchRange(float amount)
    {
        
    }

    public void ModifyProjectileAOEDamageRange(float amount)
    {
        
    }

    public void ModifyProjectileMultipleProjectileSpreadAngle(float amount)
    {
        
    }
    #endregion
}
