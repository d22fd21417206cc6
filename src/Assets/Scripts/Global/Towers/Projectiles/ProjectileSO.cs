/*
 * Holds one projectile's stats copied from its asset, adds the firing tower's attributes, and
 * moves the projectile each frame until its lifespan runs out.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ProjectileSO", menuName = "ScriptableObjects/Projectile/ProjectileSO", order = 0)]
public class ProjectileSO : ScriptableObject
{
    [Header("Projectile Stats")]
    public ProjectileStats baseStats;
    public List<ProjectileStats> statAlterations;
    public ProjectileStats finalStats;
    public ProjectileStats currentStats;

    public void Initialize(Projectile parentProjectile, ProjectileStatsSO projectileStatsType, List<ProjectileStats> alterations = null)
    {
        //Create new instance of projectile stats
        baseStats = new ProjectileStats(projectileStatsType);
        finalStats = new ProjectileStats(baseStats);
        currentStats = new ProjectileStats(finalStats);
        
        //Tower adjustments
        currentStats.projectileAttributes.AddRange(((AttackTowerStats) parentProjectile.parentTower.GetTowerData().GetCurrentTowerStats()).towerAttributes);
    }

    public virtual void ProjectileMove(Projectile parentProjectile, float deltaTime)
    {
        Vector3 currentPosition = parentProjectile.transform.position;
    
        //Update relative to the model's forward direction (which follows look-at-target logic)
        currentPosition += parentProjectile.transform.up * currentStats.flightSpeed * deltaTime;
        parentProjectile.transform.position = currentPosition;

        //Increment attack duration
        parentProjectile.currentFlightTime += deltaTime;

        // Uses >=, so the projectile ends on the first frame its flight time reaches lifeSpan.
        if (parentProjectile.currentFlightTime >= currentStats.lifeSpan)
        {
            parentProjectile.DestroyProjectile();
        }
    }
}
