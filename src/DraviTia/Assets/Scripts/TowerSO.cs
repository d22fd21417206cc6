using System.Collections.Generic;
using UnityEngine;

// Scriptable Object class to house tower state information
public abstract class TowerSO : ScriptableObject
{
    // Loads the proper SO model
    public abstract void Initialize(Tower parentTower, TowerStatsSO towerStatsType, List<TowerStats> alterations = null);

    // Returns this tower's current stats
    public abstract TowerStats GetCurrentTowerStats();

    // Performs the intended action/function of this tower
    public abstract void TowerAction(Tower parentTower);
}
