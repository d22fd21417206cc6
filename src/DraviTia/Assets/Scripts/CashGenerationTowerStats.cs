using UnityEngine;

// State information for the cash generation tower
// Inherits TowerStats class
public class CashGenerationTowerStats : TowerStats
{
    /// <summary>
    /// Constructors that only call base leave this at 20, not at a value from any asset.
    /// </summary>
    [Tooltip("The amount of cash generated per action")]
    public int cashAmount = 20;

    // Copy Constructor based on passed in generic scriptable object type
    public CashGenerationTowerStats(TowerStatsSO tsso) : base(tsso) { }
    // Copy Constructor
    public CashGenerationTowerStats(TowerStats ts) : base(ts) { }
    // Copy Constructor
    public CashGenerationTowerStats(string n, string d, Sprite spt, Color col, float s, bool r, float spd, float tr, AudioClip ac, int cos, TowerPlacementZone.TPZType zt) : base(n, d, spt, col, s, r, spd, tr, ac, cos, zt) { }

    // Copy Constructor based on passed in generic scriptable object type
    public CashGenerationTowerStats(CashGenerationTowerStatsSO cgtsso) : base(cgtsso)
    {
        // The cash value is read only from CashGenerationTowerStatsSO. The TowerStatsSO
        // constructor above leaves the default.
        this.cashAmount = cgtsso.cashAmount;
    }

    // Copy Constructor
    public CashGenerationTowerStats(CashGenerationTowerStats cgts) : base(cgts)
    {
        this.cashAmount = cgts.cashAmount;
    }

    // Constructor to directly set all values at once (Namely used to extend ScriptableObject counterpart)
    public CashGenerationTowerStats(string n, string d, Sprite spt, Color col, float s, bool r, float spd, float tr, AudioClip ac, int cos, TowerPlacementZone.TPZType zt, int ca) : base(n, d, spt, col, s, r, spd, tr, ac, cos, zt)
    {
        this.cashAmount = ca;
    }
}
