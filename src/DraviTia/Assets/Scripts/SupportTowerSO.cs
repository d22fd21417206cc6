using System.Collections.Generic;
using UnityEngine;

// Scriptable Object class to house support tower state information
public class SupportTowerSO : TowerSO
{
    [Header("Tower Stats")]
    public SupportTowerStats baseStats;
    public List<SupportTowerStats> statAlterations;
    public SupportTowerStats finalStats;
    public SupportTowerStats currentStats;

    // Loads the proper SO model
    public override void Initialize(Tower parentTower, TowerStatsSO towerStatsType, List<TowerStats> alterations = null)
    {
        // The cast throws unless the asset is a SupportTowerStatsSO.
        baseStats = new SupportTowerStats((SupportTowerStatsSO)towerStatsType);
        // Each stage is a separate copy, so changes to currentStats leave baseStats and finalStats
        // as loaded.
        finalStats = new SupportTowerStats(baseStats);
        currentStats = new SupportTowerStats(finalStats);

        // Detection is synced after currentStats exists, so it starts at the loaded range.
        parentTower.towerRangeController.SetTowerDetectionRange(currentStats.towerRange);
    }

    public override TowerStats GetCurrentTowerStats()
    {
        return currentStats;
    }

    // The action performed by this tower
    public override void TowerAction(Tower parentTower)
    {
        SupportAction(parentTower);

        // The sound is optional, and towers without one act silently.
        if(currentStats.actionSound != null)
        {
             parentTower.audioManager.PlaySFX(currentStats.actionSound, AudioManager.SFXCategory.Tower, 1.0f);
        }
    }

    private void SupportAction(Tower parentTower)
    {
        // Nothing to do here really. Everything is handled with tower trigger checks, projectiles trigger checks, etc
    }
}
