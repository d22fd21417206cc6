/*
 * Holds the modifier values of a support tower on top of the base tower stats, as a plain runtime
 * object rather than an asset. Its constructors fill the fields from a SupportTowerStatsSO asset,
 * from another SupportTowerStats, or from explicit arguments. The overloads that take only
 * base-class data leave every modifier at its default. Adding a modifier means updating the fields
 * here, the matching asset class and the three constructors that fill modifiers, all together.
 */
using System.Collections.Generic;
using UnityEngine;

public class SupportTowerStats : TowerStats
{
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
    /// When a constructor does not set the modifiers, actionDelayMod keeps this 1.0, every other
    /// numeric modifier stays 0, and both lists stay null.
    /// </summary>
    [Header("Tower Modifiers")]
    [Tooltip("The amount of time waited between tower actions")]
    public float actionDelayMod = 1.0f;


    /* -------------------- constructors -------------------- */
    public SupportTowerStats(TowerStatsSO tsso) : base(tsso) { }
    /// <summary>
    /// C# picks the overload by the argument's compile-time type. A SupportTowerStats held in a
    /// TowerStats variable lands here, and only its base fields are copied, so the modifiers stay
    /// at their defaults.
    /// </summary>
    public SupportTowerStats(TowerStats ts) : base(ts) { }
    /// <summary>
    /// Fills only the base fields, so all modifiers keep their defaults.
    /// </summary>
    public SupportTowerStats(string n, string d, Sprite spt, Color col, float s, bool r, float spd, float tr, AudioClip ac, int cos, TowerPlacementZone.TPZType zt) : base(n, d, spt, col, s, r, spd, tr, ac, cos, zt) { }

    /// <summary>
    /// The base constructor copies the shared tower fields from the asset, and the lines below copy
    /// each modifier.
    /// </summary>
    public SupportTowerStats(SupportTowerStatsSO stsso) : base(stsso)
    {
        this.actionDelayMod = stsso.actionDelayMod;
        this.towerRangeMod = stsso.towerRangeMod;
        this.numProjectilesMod = stsso.numProjectilesMod;
        this.towerMultipleProjectileSpreadAngleMod = stsso.towerMultipleProjectileSpreadAngleMod;
        this.randomProjectileSpreadAngleMod = stsso.randomProjectileSpreadAngleMod;
        // The lists are assigned by reference, so every SupportTowerStats built from the same
        // asset shares that asset's list objects, and a change made through one is seen by all.
        this.towerAttributesMod = stsso.towerAttributesMod;
        this.cashAmountMod = stsso.cashAmountMod;
        this.pierceAmountMod = stsso.pierceAmountMod;
        this.damageMod = stsso.damageMod;
        this.projectileAttributesMod = stsso.projectileAttributesMod;
        this.flightSpeedMod = stsso.flightSpeedMod;
        this.lifeSpanMod = stsso.lifeSpanMod;
        this.maxEnemySearchRangeMod = stsso.maxEnemySearchRangeMod;
        this.aoeDamageRangeMod = stsso.aoeDamageRangeMod;
        this.projectileMultipleProjectileSpreadAngleMod = stsso.projectileMultipleProjectileSpreadAngleMod;
    }

    /// <summary>
    /// Copy constructor: the numeric modifiers become independent values, but the two lists stay
    /// shared with sts.
    /// </summary>
    public SupportTowerStats(SupportTowerStats sts) : base(sts)
    {
        this.actionDelayMod = sts.actionDelayMod;
        this.towerRangeMod = sts.towerRangeMod;
        this.numProjectilesMod = sts.numProjectilesMod;
        this.towerMultipleProjectileSpreadAngleMod = sts.towerMultipleProjectileSpreadAngleMod;
        this.randomProjectileSpreadAngleMod = sts.randomProjectileSpreadAngleMod;
        // Same list instance as sts.towerAttributesMod, not a new list.
        this.towerAttributesMod = sts.towerAttributesMod;
        this.cashAmountMod = sts.cashAmountMod;
        this.pierceAmountMod = sts.pierceAmountMod;
        this.damageMod = sts.damageMod;
        this.projectileAttributesMod = sts.projectileAttributesMod;
        this.flightSpeedMod = sts.flightSpeedMod;
        this.lifeSpanMod = sts.lifeSpanMod;
        this.maxEnemySearchRangeMod = sts.maxEnemySearchRangeMod;
        this.aoeDamageRangeMod = sts.aoeDamageRangeMod;
        this.projectileMultipleProjectileSpreadAngleMod = sts.projectileMultipleProjectileSpreadAngleMod;
    }

    /// <summary>
    /// The modifier arguments follow the assignment order below, starting with adm for
    /// actionDelayMod and ending with pmpsam for projectileMultipleProjectileSpreadAngleMod. This
    /// differs from the field declarations, where actionDelayMod comes last.
    /// </summary>
    public SupportTowerStats(string n, string d, Sprite spt, Color col, float s, bool r, float spd, float tr, AudioClip ac, int cos, TowerPlacementZone.TPZType zt,
        float adm, float trm, int npm, float tmpsam, float rpsam,
        List<DamageAttribute> tattm, int cam, int pam, int dm, List<DamageAttribute> pattm,
        float fsm, float lsm, float mesrm, float aoedrm, float pmpsam) : base(n, d, spt, col, s, r, spd, tr, ac, cos, zt)
    {
        this.actionDelayMod = adm;
        this.towerRangeMod = trm;
        this.numProjectilesMod = npm;
        this.towerMultipleProjectileSpreadAngleMod = tmpsam;
        this.randomProjectileSpreadAngleMod = rpsam;
        this.towerAttributesMod = tattm;
        this.cashAmountMod = cam;
        this.pierceAmountMod = pam;
        this.damageMod = dm;
        this.projectileAttributesMod = pattm;
        this.flightSpeedMod = fsm;
        this.lifeSpanMod = lsm;
        this.maxEnemySearchRangeMod = mesrm;
        this.aoeDamageRangeMod = aoedrm;
        this.projectileMultipleProjectileSpreadAngleMod = pmpsam;
    }

}
