using System.Linq;
using UnityEngine;

/// <summary>
/// Moves every frame through its ProjectileSO. Instances are pooled, so spawners reset per-flight
/// state before reuse.
/// </summary>
public class Projectile : MonoBehaviour
{
    [Header("Projectile Stats")]
    ProjectileSO projectileData;

    [Header("Projectile Parameters")] 
    [Tooltip("How long the projectile has been flying for")][HideInInspector] public float currentFlightTime;
    [Tooltip("How long the projectile has been flying for")][HideInInspector] public int numEnemyHits;

    [Header("Component References")]
    [HideInInspector] public SpriteRenderer spriteRenderer;

    [Header("Object References")]
    public GameObject projectilePrefab;

    [HideInInspector] public Tower parentTower;

    #region Unity Methods
    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    private void Update()
    {
        // projectileData is set only by Initialize, so Initialize must run before the first
        // Update. Spawners call it in the same frame.
        projectileData.ProjectileMove(this, Time.deltaTime);
    }
    #endregion

    #region Data Accessors
    public ProjectileSO GetProjectileData() => projectileData;
    #endregion
    
    #region Methods
    public void Initialize(Tower parent, ProjectileStatsSO projectileStatsType, System.Collections.Generic.List<ProjectileStats> alterations = null)
    {
        // Set before the stats are built, because ProjectileSO.Initialize reads this tower's
        // attributes.
        parentTower = parent;
        
        //Apply the new, altered Projectile stats type
        spriteRenderer.sprite = projectileStatsType.projectileSprite;
        spriteRenderer.color = projectileStatsType.projectileColor;

        //Create new instance of projectile stats
        projectileData = ScriptableObject.CreateInstance<ProjectileSO>();
        projectileData.Initialize(this, projectileStatsType, alterations);
    }
    
    public void HitEnemy()
    {
        numEnemyHits++;

        // AOE damages every enemy within aoeDamageRange of the projectile, including the one it
        // just hit.
        if (projectileData.currentStats.attackType == ProjectileStats.AttackType.AOE)
        {
            System.Collections.Generic.List<Enemy> enemiesHit = GetAllEnemiesWithinRange(projectileData.currentStats.aoeDamageRange);

            if (enemiesHit != null && enemiesHit.Count > 0)
            {
                for (int i = 0; i < enemiesHit.Count; i++)
                {
                    enemiesHit[i].ReceiveAttack(this, (AttackTower) parentTower);
                }
            }
        }
        
        //Despawn this projectile, level of pierce exceeded
        if (numEnemyHits >= projectileData.currentStats.pierceAmount)
        {
            // With pierceAmount 1, the projectile is removed on its first hit.
            DestroyProjectile();
        }
        //If still able to continue flying, course correct after hitting enemy if possible
        else
        {
            CourseCorrect();
        }
    }

    /// <summary>
    /// Seeking projectiles turn toward a nearby enemy and ignore the offset. All other types keep
    /// their heading and only apply rotationOffset.
    /// </summary>
    private void CourseCorrect(float rotationOffset = 0f)
    {
        switch (projectileData.currentStats.attackType)
        {
            case ProjectileStats.AttackType.DirectDumbfire:
                //No course corrections, projectile should already be on target direction
                break;
            case ProjectileStats.AttackType.DirectEnemySeeking:
                Enemy closestEnemy = GetClosestEnemyWithinRange();

                if (closestEnemy == null)
                {
                    break;
                }

                VectorRotationHelper.AlignRotationWithVector(transform, closestEnemy.transform.position - transform.position);
                return;
        }
        
        if (rotationOffset != 0f)
        {
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x,
                transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + rotationOffset);
        }
    }

    private Enemy GetClosestEnemyWithinRange()
    {
        // Store all the enemies within radius
        Collider2D[] collider2Ds = Physics2D.OverlapCircleAll(transform.position,
            projectileData.currentStats.maxEnemySearchRange, 1 << LayerMask.NameToLayer("Enemy"));

        //Exit if no enemies hit
        if (collider2Ds.Length == 0) return null;

        // Colliders are sorted nearest first. With two or more found, index 1 returns the
        // second-nearest and skips the nearest.
        System.Collections.Generic.List<Collider2D> sortedCollider2Ds = 
            collider2Ds.OrderBy(currentEnemy => Vector3.Distance(transform.position, currentEnemy.transform.position)).ToList();

        //Always retarget when no valid target
        if (sortedCollider2Ds.Count == 1)
        {
            return sortedCollider2Ds[0].GetComponent<Enemy>();
        }
        else
        {
            return sortedCollider2Ds[1].GetComponent<Enemy>();
        }
    }

    /// <summary>
    /// A range of 0 falls back to maxEnemySearchRange. Returns null rather than an empty list when
    /// nothing is found. Entries are null for colliders without an Enemy component.
    /// </summary>
    private System.Collections.Generic.List<Enemy> GetAllEnemiesWithinRange(float searchRange = 0f)
    {
        if (searchRange == 0)
        {
            searchRange = projectileData.currentStats.maxEnemySearchRange;
        }
        
        // Store all the enemies within radius
        Collider2D[] collider2Ds = Physics2D.OverlapCircleAll(transform.position,
            searchRange, 1 << LayerMask.NameToLayer("Enemy"));

        //Exit if no enemies hit, otherwise return found enemies
        if (collider2Ds.Length == 0) return null;
        else
        {
            System.Collections.Generic.List<Enemy> foundEnemies = new System.Collections.Generic.List<Enemy>();

            for (int i = 0; i < collider2Ds.Length; i++)
            {
                foundEnemies.Add(collider2Ds[i].GetComponent<Enemy>());
            }
            
            return foundEnemies;
        }
    }

    public void DestroyProjectile()
    {
        //Don't spawn child projectiles, no more available projectile slots, or attack will be otherwise pointless
        if (projectileData.currentStats.childProjectiles.Count > 1)
        {
            // Three children over 90 degrees are spaced 45 apart at -45, 0 and 45. The > 1 branch
            // keeps the divisor from being zero.
            float amountOfAngleBetween = projectileData.currentStats.multipleProjectileSpreadAngle  / (projectileData.currentStats.childProjectiles.Count - 1);
            float halfSegmentAngle = projectileData.currentStats.multipleProjectileSpreadAngle / 2;

            for (int i = 0; i < projectileData.currentStats.childProjectiles.Count; i++)
            {
                SpawnChildProjectile(parentTower, projectileData.currentStats.childProjectiles[i], (amountOfAngleBetween * i) - halfSegmentAngle);
            }
        }
        else if (projectileData.currentStats.childProjectiles.Count == 1)
        {
            SpawnChildProjectile(parentTower, projectileData.currentStats.childProjectiles[0]);
        }

        // Children are spawned from this projectile's position before it is handed back to the
        // manager.
        parentTower.towerDefenseManager.RemoveActiveProjectile(this);
    }
    
    //Spawn Projectile needs to create a new instance of the ProjectileData and assign the appropriate immutable values (assign asset matching type reference)
    public void SpawnChildProjectile(Tower parentTower, ProjectileStatsSO projectileType, float rotationOffset = 0f)
    {
        Projectile newProjectile;
        System.Collections.Generic.List<Projectile> inactiveProjectiles = parentTower.towerDefenseManager.inactiveProjectiles;

        //If a pooled projectile is available, reuse it
        if (inactiveProjectiles.Count > 0)
        {
            //Grab first item in the list
            newProjectile = inactiveProjectiles[0];
            
            //Remove the object from the list
            inactiveProjectiles.RemoveAt(0);
            
            //Setup the object, do initializing things
            newProjectile.gameObject.SetActive(true);
            newProjectile.transform.position = transform.position;
            newProjectile.transform.rotation = Quaternion.identity;
        }
        //Otherwise, instantiate a new one
        else
        {
            newProjectile = Instantiate(projectilePrefab, transform.position, Quaternion.identity).GetComponent<Projectile>();
        }
        // Reset for both pooled and new instances, so children start with a fresh lifespan and
        // pierce count.
        newProjectile.currentFlightTime = 0f;
        newProjectile.numEnemyHits = 0;

        //Track the new projectile
        parentTower.towerDefenseManager.AddActiveProjectile(newProjectile);
        
        //Rotate the projectile in the direction they will travel
        VectorRotationHelper.AlignRotationWithVector(newProjectile.transform, transform.up);

        // Initialize must come before CourseCorrect, which reads projectileData. Children start on
        // the parent's heading, then may retarget or take the offset.
        newProjectile.Initialize(parentTower, projectileType);
        newProjectile.CourseCorrect(rotationOffset);
    }
    #endregion
}
