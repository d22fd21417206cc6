/*
 * Runs a tower that pays out cash on a fixed timer with no need for enemies. Initialize sets up
 * visuals and a per-tower CashGenerationTowerSO, the coroutine fires TowerAction each time the
 * delay counter fills, and the buff methods change the live stats that the next payout reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CashGenerationTower : Tower
{
    [Header("Tower Stats")]
    [HideInInspector] public CashGenerationTowerSO towerData;

    public override void Initialize(TowerStatsSO towerStatsType, List<TowerStats> alterations = null)
    {
        //Apply new, altered stats
        spriteRenderer.sprite = towerStatsType.towerSprite;
        spriteRenderer.color = towerStatsType.towerColor;
        circleCollider.radius = towerStatsType.sizeFootprint;

        //Create new instance of tower stats
        towerData = ScriptableObject.CreateInstance<CashGenerationTowerSO>();
        towerData.Initialize(this, towerStatsType, alterations);
    }
    
    #region Data Accessors
    public override TowerSO GetTowerData() => towerData;
    #endregion
    
    #region Methods
    /// <summary>
    /// Unlike the attack tower, there is no range check, so this acts every actionDelay for as long
    /// as towerFunctionsInProgress stays true.
    /// </summary>
    protected override IEnumerator TowerFunctions()
    {
        while (towerFunctionsInProgress)
        {
            while (towerActionDelayCounter < towerData.currentStats.actionDelay)
            {
                yield return null;
            }
            
            towerActionDelayCounter = 0;
            towerData.TowerAction(this);
        }
    }
    #endregion

    #region Tower Buffs
    public void ModifyTowerActionDelay(float amount)
    {
        // Multiplicative: 0.5 halves the delay and doubles the payout rate.
        towerData.currentStats.actionDelay *= amount;
    }

    public void ModifyTowerRange(float amount)
    {
        towerData.currentStats.towerRange += amount;
        // Keeps the range controller in step with the changed stat.
        towerRangeController.SetTowerDetectionRange(towerData.currentStats.towerRange);
    }

    public void ModifyTowerCashAmount(int amount)
    {
        towerData.currentStats.cashAmount += amount;
    }
    #endregion
}
