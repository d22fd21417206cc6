/*
 * Editor-made asset with the same fields and defaults as ProjectileStats, whose constructor copies
 * them out one by one; through childProjectiles one asset can refer to others of the same type.
 */
using System.Collections.Generic;
using UnityEngine;

// Scriptable Object for the Projectiles
[CreateAssetMenu(fileName = "ProjectileStatsSO", menuName = "ScriptableObjects/Projectile/ProjectileStatsSO")]
public class ProjectileStatsSO : ScriptableObject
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
    public ProjectileStats.AttackType attackType;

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
}
