/*
 * Holds one projectile's own copy of its settings, filled from a ProjectileStatsSO asset, from
 * another ProjectileStats, or from explicit values. Each constructor sets every field:
 * projectileAttributes is rebuilt as a new list, while childProjectiles is assigned by reference,
 * so copies share that list and the child assets in it. Being System.Serializable, instances can
 * be stored as fields of Unity objects. The nested AttackType enum is also the field type in
 * ProjectileStatsSO.
 */
using System.Collections.Generic;
using UnityEngine;

// Base class for projectiles
[System.Serializable]
public class ProjectileStats
{
    [Header("Projectile Appearance")]
    [Tooltip("The name of the projectile")]
    public string projectileName;
    [Tooltip("The visual appearance of the projectile")]
    public Sprite projectileSprite;
   [Tooltip("Tint color of projectile sprite")]
    public Color projectileColor;
    [Tooltip("Whether or not the projectile sprite rotates along with movement")]
    public bool projectileMovementRotation;
    
    [Tooltip("The attribute types of the projectile")]
    public List<DamageAttribute> projectileAttributes;
    
    [Tooltip("The type of navigation/damage targeting used by the attack")]
    public AttackType attackType;

    [Tooltip("The any child projectiles created by this projectile")]
    public List<ProjectileStatsSO> childProjectiles;

    [Header("Projectile Attack Stats")]
    [Tooltip("The number of enemies that can be hit by this projectile before it despawns")]
    public int pierceAmount = 1;
    [Tooltip("The damange inflicted by this projectile on any enemy it hits")]
    public int damage = 1;

    [Header("Projectile Movement Stats")]
    [Tooltip("The speed at which the projectile flies")]
    public float flightSpeed = 1.0f;
    [Tooltip("The time before the projectile is destroyed after not hitting anything")]
    public float lifeSpan = 1.25f;
    [Tooltip("The distance that the projectile will search for enemies to seek towards based on AttackType")]
    public float maxEnemySearchRange = 2.0f;
    [Tooltip("The distance that the projectile will search for enemies to deal AOE damage")]
    public float aoeDamageRange = 1.0f;

    [Header("Projectile Child Spawning")]
    [Tooltip("The angle in degrees that multiple projectiles will be evenly spread over")]
    public float multipleProjectileSpreadAngle = 45.0f;

    // Direct copy constructor - avoids issues with references
    public ProjectileStats(ProjectileStatsSO psso)
    {
        // Copies all fourteen fields, in a different order from their declarations; a new field
        // needs a line here and in the other two constructors.
        this.projectileName = psso.projectileName;
        this.projectileSprite = psso.projectileSprite;
        this.projectileColor = psso.projectileColor;
        this.projectileMovementRotation = psso.projectileMovementRotation;
        this.pierceAmount = psso.pierceAmount;
        this.damage = psso.damage;
        // A fresh list keeps attribute changes on this projectile out of the asset's list;
        // AddRange throws if the source list is null.
        this.projectileAttributes = new List<DamageAttribute>();
        this.projectileAttributes.AddRange(psso.projectileAttributes);
        this.flightSpeed = psso.flightSpeed;
        this.lifeSpan = psso.lifeSpan;
        this.attackType = psso.attackType;
        this.maxEnemySearchRange = psso.maxEnemySearchRange;
        this.aoeDamageRange = psso.aoeDamageRange;
        this.multipleProjectileSpreadAngle = psso.multipleProjectileSpreadAngle;
        // Assigned by reference, unlike the attribute list: adding to or removing from this list
        // changes the asset's list too.
        this.childProjectiles = psso.childProjectiles;
    }

    // Copy constructor to create a copy of the passed instance
    public ProjectileStats(ProjectileStats ps)
    {
        this.projectileName = ps.projectileName;
        this.projectileSprite = ps.projectileSprite;
        this.projectileColor = ps.projectileColor;
        this.projectileMovementRotation = ps.projectileMovementRotation;
        this.pierceAmount = ps.pierceAmount;
        this.damage = ps.damage;
        // Same new-list copy as from the asset; childProjectiles below is again shared with the
        // source instance.
        this.projectileAttributes = new List<DamageAttribute>();
        this.projectileAttributes.AddRange(ps.projectileAttributes);
        this.flightSpeed = ps.flightSpeed;
        this.lifeSpan = ps.lifeSpan;
        this.attackType = ps.attackType;
        this.maxEnemySearchRange = ps.maxEnemySearchRange;
        this.aoeDamageRange = ps.aoeDamageRange;
        this.multipleProjectileSpreadAngle = ps.multipleProjectileSpreadAngle;
        this.childProjectiles = ps.childProjectiles;
    }

    // Constructor to directly set all values at once (Namely used to extend ScriptableObject counterpart)
    public ProjectileStats(string n, Sprite spt, Color col, bool r, int pa, int dmg, List<DamageAttribute> pat, float spd, float ls, AttackType at, float mesr, float aoe, float mpsa, List<ProjectileStatsSO> p)
    {
        // Argument order: pa to pierceAmount, dmg to damage, pat to projectileAttributes, spd to
        // flightSpeed, ls to lifeSpan, mesr to maxEnemySearchRange, aoe to aoeDamageRange, mpsa to
        // the spread angle and p to childProjectiles.
        this.projectileName = n;
        this.projectileSprite = spt;
        this.projectileColor = col;
        this.projectileMovementRotation = r;
        this.pierceAmount = pa;
        this.damage = dmg;
        this.projectileAttributes = new List<DamageAttribute>();
        this.projectileAttributes.AddRange(pat);
        this.flightSpeed = spd;
        this.lifeSpan = ls;
        this.attackType = at;
        this.maxEnemySearchRange = mesr;
        this.aoeDamageRange = aoe;
        this.multipleProjectileSpreadAngle = mpsa;
        this.childProjectiles = p;
    }

    // Enums
    public enum AttackType
    {
        /// <summary>
        /// Unity saves this enum by integer value in assets, so reordering members changes which
        /// attack type stored ones select.
        /// </summary>
        DirectDumbfire,
        DirectEnemySeeking,
        AOE
    }
}
