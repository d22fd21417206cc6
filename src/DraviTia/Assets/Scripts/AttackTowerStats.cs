/*
 * Holds one tower's own copy of its attack settings on top of the shared TowerStats fields, filled
 * from an AttackTowerStatsSO asset, from another AttackTowerStats, or from explicit values. The
 * base constructor sets the common fields first, then each body copies the attack fields. The
 * attribute list is rebuilt as a new list, while the ProjectileStatsSO reference stays shared.
 * Constructors taking only TowerStatsSO, TowerStats or the base values leave the attack fields at
 * their initializer values and towerAttributes null.
 */
using System.Collections.Generic;
using UnityEngine;

// State information for the attack tower
// Inherits TowerStats class
public class AttackTowerStats : TowerStats
{
    [Header("Projectile Spawning")]
    [Tooltip("The number of projectiles created from one tower shot of this projectile")]
    public int numProjectiles = 1;
    [Tooltip("The angle in degrees that multiple projectiles will be evenly spread over")]
    public float multipleProjectileSpreadAngle = 45.0f;

    [Tooltip("The angle in degrees that any given projectile can be randomly offset by")]
    public float randomProjectileSpreadAngle = 0f;

    [Header("Target Selection and Aiming")]
    [Tooltip("The aiming method used by the tower")]
    public AimType aimType;
    [Tooltip("The targeting method used by the tower")]
    public TargetType targetType;
    
    [Tooltip("The location at/toward which the attack tower will fire projectiles")]
    public Vector2 aimLocation = Vector2.zero;

    [Tooltip("The attribute types of the attack tower")]
    public List<DamageAttribute> towerAttributes;

    [Header("Attack Conditions")]
    [Tooltip("Determines if this tower attacks always, or only when enemies are in range")]
    public bool alwaysAttack = false;

    [Header("Projectile Data")]
    [Tooltip("The type of projectile created by the tower")]
    public ProjectileStatsSO projectileType;

    // Copy Constructor based on passed in generic scriptable object type
    public AttackTowerStats(TowerStatsSO tsso) : base(tsso) { }
    // Copy Constructor
    public AttackTowerStats(TowerStats ts) : base(ts) { }
    // Copy Constructor
    public AttackTowerStats(string n, string d, Sprite spt, Color col, float s, bool r, float spd, float tr, AudioClip ac, int cos, TowerPlacementZone.TPZType zt) : base(n, d, spt, col, s, r, spd, tr, ac, cos, zt) { }

    // Copy Constructor based on passed in generic scriptable object type
    public AttackTowerStats(AttackTowerStatsSO atsso) : base(atsso)
    {
        this.numProjectiles = atsso.numProjectiles;
        this.multipleProjectileSpreadAngle = atsso.multipleProjectileSpreadAngle;
        this.randomProjectileSpreadAngle = atsso.randomProjectileSpreadAngle;
        this.aimType = atsso.aimType;
        this.targetType = atsso.targetType;
        this.aimLocation = atsso.aimLocation;
        // A fresh list keeps later attribute changes on this tower from reaching the asset's list;
        // AddRange throws ArgumentNullException if the asset's list is null.
        this.towerAttributes = new List<DamageAttribute>();
        this.towerAttributes.AddRange(atsso.towerAttributes);
        this.alwaysAttack = atsso.alwaysAttack;
        this.projectileType = atsso.projectileType;
    }

    // Copy Constructor
    public AttackTowerStats(AttackTowerStats ats) : base(ats)
    {
        this.numProjectiles = ats.numProjectiles;
        this.multipleProjectileSpreadAngle = ats.multipleProjectileSpreadAngle;
        this.randomProjectileSpreadAngle = ats.randomProjectileSpreadAngle;
        this.aimType = ats.aimType;
        this.targetType = ats.targetType;
        this.aimLocation = ats.aimLocation;
        // Same new-list copy as from the asset, so a tower cloned from another can add or remove
        // attributes independently.
        this.towerAttributes = new List<DamageAttribute>();
        this.towerAttributes.AddRange(ats.towerAttributes);
        this.alwaysAttack = ats.alwaysAttack;
        this.projectileType = ats.projectileType;
    }
    
    // Constructor to directly set all values at once (Namely used to extend ScriptableObject counterpart)
    public AttackTowerStats(string n, string d, Sprite spt, Color col, float s, bool r, float spd, float tr, AudioClip ac, int cos, TowerPlacementZone.TPZType zt, int np, float mpsa, float rpsa, AimType aim, TargetType tt, Vector2 al, List<DamageAttribute> ta, bool aa, ProjectileStatsSO p) : base(n, d, spt, col, s, r, spd, tr, ac, cos, zt)
    {
        // Arguments after zt map in order to numProjectiles, both spread angles, aimType,
        // targetType, aimLocation, towerAttributes, alwaysAttack and projectileType.
        this.numProjectiles = np;
        this.multipleProjectileSpreadAngle = mpsa;
        this.randomProjectileSpreadAngle = rpsa;
        this.aimType = aim;
        this.targetType = tt;
        this.aimLocation = al;
        this.aimLocation = al;
        this.towerAttributes = new List<DamageAttribute>();
        this.towerAttributes.AddRange(ta);
        this.alwaysAttack = aa;
        this.projectileType = p;
    }

    // * * * * GENERIC ENUMS TO SHARE ACROSS CLASSES * * * * 
    public enum AimType
    {
        TowardsEnemy,
        Radial,
        AtLocation,
        AtMousePosition,
        AtEnemy,
        None
    }

    public enum TargetType
    {
        First,
        Last,
        Close,
        Strong,
        None
    }
}
