using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Support tower that may increase the attack numbers of neighboring towers
public class SupportTower : Tower
{
    [Header("Tower Stats")]
    [HideInInspector]
    public SupportTowerSO towerData;
    
    /// <summary>
    /// Both lists are created in TowerPlaced, and the methods that read them assume placement has
    /// already happened.
    /// </summary>
    private List<AttackTower> aTowersInRange;
    private List<CashGenerationTower> cgTowersInRange;
    
    public override void Initialize(TowerStatsSO towerStatsType, List<TowerStats> alterations = null)
    {
        // Setup visual appearance based on scriptable object data
        spriteRenderer.sprite = towerStatsType.towerSprite;
        spriteRenderer.color = towerStatsType.towerColor;
        circleCollider.radius = towerStatsType.sizeFootprint;
        
        // Each tower gets its own instance, so changing currentStats never changes another tower
        // or the asset.
        towerData = ScriptableObject.CreateInstance<SupportTowerSO>();
        towerData.Initialize(this, towerStatsType, alterations);
    }

    public override TowerSO GetTowerData()
    {
        return towerData;
    }

    public override void TowerPlaced()
    {
        // The lists must exist before AddAllTowersInRange fills them.
        aTowersInRange = new List<AttackTower>();
        cgTowersInRange = new List<CashGenerationTower>();

        towerDefenseManager.OnTowerPlaced.AddListener(TDMTowerPlaced);
        towerDefenseManager.OnTowerRemoved.AddListener(TDMTowerRemoved);

        // We might already be surrounded by attack towers
        AddAllTowersInRange();
    }

    /// <summary>
    /// Bonuses are undone before the listeners go, so each tracked tower gets back the stats it had
    /// before this support.
    /// </summary>
    public override void TowerRemoved()
    {
        // Update existing towers so their stats are reduced as this tower is removed
        RemoveAllTowers();

        towerDefenseManager.OnTowerPlaced.RemoveListener(TDMTowerPlaced);
        towerDefenseManager.OnTowerRemoved.RemoveListener(TDMTowerRemoved);
    }

    // Called when a tower is placed while this tower is in play
    private void TDMTowerPlaced()
    {
        // Get position of tower just added
        Tower tempTower = towerDefenseManager.GetNewestTower();
        // The distance is reduced by the other tower's footprint, so a tower whose edge reaches
        // the range counts. For example, distance 3, footprint 0.5 and range 2.6 give 2.5 < 2.6,
        // and the tower is supported.
        if (Vector2.Distance(tempTower.transform.position, transform.position) - tempTower.GetTowerData().GetCurrentTowerStats().sizeFootprint < towerData.currentStats.towerRange)
        {
            AddTowerToSupport(tempTower);
        }
    }

    // Called when a tower is removed while this tower is in play
    private void TDMTowerRemoved()
    {
        // Destroyed towers compare equal to null under Unity's object check. The i-- re-checks the
        // slot the next element shifts into.
        for(int i = 0; i < aTowersInRange.Count; i++)
        {
            if (aTowersInRange[i] == null)
            {
                aTowersInRange.RemoveAt(i);
                i--;
            }
        }

        for (int i = 0; i < cgTowersInRange.Count; i++)
        {
            if (cgTowersInRange[i] == null)
            {
                cgTowersInRange.RemoveAt(i);
                i--;
            }
        }
    }

    private void AddAllTowersInRange()
    {
        // Check and setup neighboring towers on placement
        Collider2D[] results = Physics2D.OverlapCircleAll(transform.position, towerData.currentStats.towerRange, 1 << LayerMask.NameToLayer("Tower"));
        
        foreach (Collider2D col in results)
        {
            Tower tower = col.GetComponent<Tower>();
            if(tower != this)
            {
                AddTowerToSupport(tower);
            }
        }
    }

    private void RemoveAllTowers()
    {
        // Each removal takes the tower out of its list, and that is what ends these loops.
        while (aTowersInRange.Count > 0)
        {
            RemoveTowerFromSupport(aTowersInRange[0]);
        }

        while (cgTowersInRange.Count > 0)
        {
            RemoveTowerFromSupport(cgTowersInRange[0]);
        }
    }

    private void AddTowerToSupport(Tower toAdd)
    {
        Debug.Log("Adding tower to support: " + toAdd.gameObject.name, toAdd.gameObject);
        // Towers of any other type get no bonus and are not tracked.
        if(toAdd is AttackTower)
        {
            AddAttackTowerToSupport((AttackTower)toAdd);
        }
        else if(toAdd is CashGenerationTower)
        {
            AddCashGenerationTowerToSupport((CashGenerationTower)toAdd);
        }
    }

    /// <summary>
    /// Nothing checks for duplicates, so adding the same tower twice tracks it twice and stacks its
    /// bonuses.
    /// </summary>
    private void AddAttackTowerToSupport(AttackTower toAdd)
    {
        // Track the new tower
        aTowersInRange.Add(toAdd);

        // Grab the stat changes from the support
        toAdd.ModifyTowerActionDelay(towerData.currentStats.actionDelayMod);
        toAdd.ModifyTowerRange(towerData.currentStats.towerRangeMod);
        toAdd.ModifyTowerNumProjectiles(towerData.currentStats.numProjectilesMod);
        toAdd.ModifyTowerMultipleProjectileSpreadAngle(towerData.currentStats.towerMultipleProjectileSpreadAngleMod);
        toAdd.ModifyTowerRandomProjectileSpreadAngle(towerData.currentStats.randomProjectileSpreadAngleMod);
        toAdd.AddTowerAttributes(towerData.currentStats.towerAttributesMod);
    }

    private void AddCashGenerationTowerToSupport(CashGenerationTower toAdd)
    {
        // Track the new tower
        cgTowersInRange.Add(toAdd);

        // Grab the stat changes from the support
        toAdd.ModifyTowerActionDelay(towerData.currentStats.actionDelayMod);
        toAdd.ModifyTowerRange(towerData.currentStats.towerRangeMod);
        toAdd.ModifyTowerCashAmount(towerData.currentStats.cashAmountMod);
    }

    private void RemoveTowerFromSupport(Tower toRemove)
    {
        if (toRemove is AttackTower)
        {
            RemoveAttackTowerFromSupport((AttackTower)toRemove);
        }
        else if (toRemove is CashGenerationTower)
        {
            RemoveCashGenerationTowerFromSupport((CashGenerationTower)toRemove);
        }
    }

    /// <summary>
    /// Each undo uses the mod values current now, so they must equal the values applied on add. The
    /// action delay is divided back: 1.0 × 0.8 = 0.8, and 0.8 / 0.8 = 1.0. actionDelayMod must not
    /// be zero.
    /// </summary>
    private void RemoveAttackTowerFromSupport(AttackTower toRemove)
    {
        // Track the tower
        aTowersInRange.Remove(toRemove);

        // Loose the application of the stat changes
        toRemove.ModifyTowerActionDelay(1.0f / towerData.currentStats.actionDelayMod);
        toRemove.ModifyTowerRange(-towerData.currentStats.towerRangeMod);
        toRemove.ModifyTowerNumProjectiles(-towerData.currentStats.numProjectilesMod);
        toRemove.ModifyTowerMultipleProjectileSpreadAngle(-towerData.currentStats.towerMultipleProjectileSpreadAngleMod);
        toRemove.ModifyTowerRandomProjectileSpreadAngle(-towerData.currentStats.randomProjectileSpreadAngleMod);
        toRemove.RemoveTowerAttributes(towerData.currentStats.towerAttributesMod);
    }

    /// <summary>
    /// This mirrors the attack case: the same mods are negated or divided back.
    /// </summary>
    private void RemoveCashGenerationTowerFromSupport(CashGenerationTower toRemove)
    {
        // Track the tower
        cgTowersInRange.Remove(toRemove);

        // Loose the application of the stat changes
        toRemove.ModifyTowerActionDelay(1.0f / towerData.currentStats.actionDelayMod);
        toRemove.ModifyTowerRange(-towerData.currentStats.towerRangeMod);
        toRemove.ModifyTowerCashAmount(-towerData.currentStats.cashAmountMod);
    }

    protected override IEnumerator TowerFunctions()
    {
        // Yielding first allows at most one action per frame, even when actionDelay is zero.
        while (towerFunctionsInProgress)
        {
            yield return null;

            // This wait ends only once towerActionDelayCounter reaches actionDelay, and nothing in
            // this coroutine raises it.
            while (towerActionDelayCounter < towerData.currentStats.actionDelay)
            {
                yield return null;
            }

            // The counter resets to zero rather than subtracting, so any overshoot past
            // actionDelay is dropped.
            towerActionDelayCounter = 0; // Reset the counter
            // Perform action
            towerData.TowerAction(this);
        }
    }

    /// <summary>
    /// Modifies the action delay by a multiplicative factor
    /// </summary>
    public void ModifyTowerActionDelay(float amount)
    {
        // The delay is multiplicative, so several supports stack in any order: 2.0 × 0.5 × 0.8 =
        // 0.8.
        towerData.currentStats.actionDelay *= amount;
    }

    /// <summary>
    /// Modifies the tower range by an additive amount
    /// </summary>
    public void ModifyTowerRange(float amount)
    {
        // The collider and display are resized on every change, so detection matches the stored
        // range.
        towerData.currentStats.towerRange += amount;
        towerRangeController.SetTowerDetectionRange(towerData.currentStats.towerRange);
    }
}
