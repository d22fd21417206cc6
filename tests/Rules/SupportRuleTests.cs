using UnityEngine;
using Xunit;
using static RulesHelper;

// SupportTower's buffs for cash towers, its range, and its listeners gone once it is sold (the support job's test has the rest)
public class SupportRuleTests : DesktopTest
{
    [Fact]
    public void SupportBuffsCashTowersInRangeOnlyAndATowerPlacedAfterItsSaleGetsNone()
    {
        StartGame();
        manager.AdjustPlayerCash(1000);
        SupportTower overclocker = Place<SupportTower>("Overclocker", 1.5f, -0.8f);
        SupportTowerStats buff = overclocker.towerData.currentStats;
        float delay = TowerType("Firewall").actionDelay;

        // A cash tower placed later within range gets its buffs; an attack tower out of range gets none
        CashGenerationTower rig = Place<CashGenerationTower>("Crypto Rig", 1.5f, 0.6f);
        CashGenerationTowerStatsSO rigType = (CashGenerationTowerStatsSO)TowerType("Crypto Rig");
        // The cash buff adds to the type's amount, while the delay buff multiplies it, hence the
        // two forms checked below.
        Assert.Equal(rigType.cashAmount + buff.cashAmountMod, rig.towerData.currentStats.cashAmount);
        Assert.Equal(rigType.actionDelay * buff.actionDelayMod, rig.towerData.currentStats.actionDelay, 4);
        AttackTower far = Place<AttackTower>("Firewall", -1.5f, -3.5f);
        // The out-of-range tower keeps its type's delay; four decimal places absorb float
        // rounding.
        Assert.Equal(delay, far.towerData.currentStats.actionDelay, 4);

        // Sold: the cash tower's buffs go, and a tower placed where it stood gets none
        manager.SellTower(overclocker);
        Assert.Equal(rigType.cashAmount, rig.towerData.currentStats.cashAmount);
        Assert.Equal(rigType.actionDelay, rig.towerData.currentStats.actionDelay, 4);
        // This is the Overclocker's own spot, so only its sale leaves this tower unbuffed.
        AttackTower later = Place<AttackTower>("Firewall", 1.5f, -0.8f);
        Assert.Equal(delay, later.towerData.currentStats.actionDelay, 4);
    }
}
