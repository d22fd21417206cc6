/*
 * Editor-made asset holding the attack settings that AttackTowerStats(AttackTowerStatsSO) copies
 * field by field into a per-tower instance, so a field added here needs a matching field and copy
 * line there.
 */
using System.Collections.Generic;
using UnityEngine;

// Scriptable Object for the Attack Tower
[CreateAssetMenu(fileName = "AttackTowerStatsSO", menuName = "ScriptableObjects/Tower/AttackTowerStatsSO")]
public class AttackTowerStatsSO : TowerStatsSO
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
    public AttackTowerStats.AimType aimType;
    [Tooltip("The targeting method used by the tower")]
    public AttackTowerStats.TargetType targetType;

    [Tooltip("The location at/toward which the attack tower will fire projectiles")]
    public Vector2 aimLocation = Vector2.zero;

    /// <summary>
    /// AttackTowerStats copies this with AddRange, which throws on null, so an asset needs at least
    /// an empty list here.
    /// </summary>
    [Tooltip("The attribute types of the attack tower")]
    public List<DamageAttribute> towerAttributes;

    [Header("Attack Conditions")]
    [Tooltip("Determines if this tower attacks always, or only when enemies are in range")]
    public bool alwaysAttack = false;

    [Header("Projectile Data")]
    [Tooltip("The type of projectile created by the tower")]
    public ProjectileStatsSO projectileType;
}
