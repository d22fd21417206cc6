/*
 * Asset form of the support tower's modifiers, created from the CreateAssetMenu entry and read
 * field by field by the SupportTowerStats constructor that takes it. It extends the base tower
 * asset with the same modifier set as SupportTowerStats. The two field lists have to stay in step,
 * or a new value never reaches the runtime object.
 */
using System.Collections.Generic;
using UnityEngine;

// Create one of these new objects by right clicking in the game window (generally the folder you want one in), going to Create, then choosing SupportTowerStatsSO
[CreateAssetMenu(fileName = "SupportTowerStatsSO", menuName = "ScriptableObjects/Tower/SupportTowerStatsSO", order = 0)]
public class SupportTowerStatsSO : TowerStatsSO
{
    /// <summary>
    /// This field has no Header of its own, so the Inspector lists it right after the inherited
    /// Tower Placement fields, not under AttackTower Modifiers.
    /// </summary>
    [Tooltip("The range at which the tower detects other entities")]
    public float towerRangeMod;

    [Header("AttackTower Modifiers")]
    [Tooltip("The number of projectiles created from one tower shot of this projectile")]
    public int numProjectilesMod;
    [Tooltip("The angle in degrees that multiple projectiles will be evenly spread over")]
    public float towerMultipleProjectileSpreadAngleMod;
    [Tooltip("The angle in degrees that any given projectile can be randomly offset by")]
    public float randomProjectileSpreadAngleMod;
    [Tooltip("The attribute types of the attack tower")]
    public List<DamageAttribute> towerAttributesMod;

    [Header("CashGenerationTower Modifiers")]
    [Tooltip("The amount of cash generated per action")]
    public int cashAmountMod;

    [Header("Projectile Modifiers")]
    [Tooltip("The number of enemies that can be hit by this projectile before it despawns")]
    public int pierceAmountMod;
    [Tooltip("The damange inflicted by this projectile on any enemy it hits")]
    public int damageMod;
    /// <summary>
    /// Like towerAttributesMod, this list is handed to SupportTowerStats by reference, not copied.
    /// </summary>
    [Tooltip("The attribute types of the projectile")]
    public List<DamageAttribute> projectileAttributesMod;

    [Header("Projectile Movement Stats")]
    [Tooltip("The speed at which the projectile flies")]
    public float flightSpeedMod;
    [Tooltip("The time before the projectile is destroyed after not hitting anything")]
    public float lifeSpanMod;
    [Tooltip("The distance that the projectile will search for enemies to seek towards based on AttackType")]
    public float maxEnemySearchRangeMod;
    [Tooltip("The distance that the projectile will search for enemies to deal AOE damage")]
    public float aoeDamageRangeMod;

    [Header("Projectile Child Spawning")]
    [Tooltip("The angle in degrees that multiple projectiles will be evenly spread over")]
    public float projectileMultipleProjectileSpreadAngleMod;

    /// <summary>
    /// A newly created asset starts with 1.0 here, while every other numeric modifier starts at 0.
    /// </summary>
    [Header("Tower Modifiers")]
    [Tooltip("The amount of time waited between tower actions")]
    public float actionDelayMod = 1.0f;
}
