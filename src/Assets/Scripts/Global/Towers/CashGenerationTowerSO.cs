/*
 * Holds one cash tower's stats, copied from the asset into base, final and current stages, and on
 * each action credits the player and the tower's own total, then plays the action sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class CashGenerationTowerSO : TowerSO
{
    [Header("Tower Stats")]
    public CashGenerationTowerStats baseStats;
    public List<CashGenerationTowerStats> statAlterations;
    public CashGenerationTowerStats finalStats;
    public CashGenerationTowerStats currentStats;

    public override void Initialize(Tower parentTower, TowerStatsSO towerStatsType, List<TowerStats> alterations = null)
    {
        baseStats = new CashGenerationTowerStats((CashGenerationTowerStatsSO) towerStatsType);
        finalStats = new CashGenerationTowerStats(baseStats);
        currentStats = new CashGenerationTowerStats(finalStats);
        
        //Adjust sprite radius to new range
        parentTower.towerRangeController.SetTowerDetectionRange(currentStats.towerRange);
    }

    public override TowerStats GetCurrentTowerStats() => currentStats;

    public override void TowerAction(Tower parentTower)
    {
        GenerateCash(parentTower);
        
        //Play tower ready sound effect
        if (currentStats.actionSound != null)
        {
            parentTower.audioManager.PlaySFX(currentStats.actionSound, AudioManager.SFXCategory.Tower);
        }
    }

    /// <summary>
    /// Sends the same amount to the player's balance and to the tower's running tally. With
    /// cashAmount 25, both go up by 25.
    /// </summary>
    private void GenerateCash(Tower parentTower)
    {
        parentTower.towerDefenseManager.AdjustPlayerCash(currentStats.cashAmount);
        parentTower.IncreaseAmountCashGenerated(currentStats.cashAmount);
    }
}
