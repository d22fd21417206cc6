using UnityEngine;
using Xunit;
using static RulesHelper;

// SupportTower's buffs given and taken back; selling through Tower Analysis
public class SupportSellRuleTests : DesktopTest
{
    [Fact]
    public void SupportBuffsTowersInRangeNowAndLaterAndTakesThemBackWhenSold()
    {
        StartGame();
        manager.AdjustPlayerCash(1000);
        AttackTowerStats attack = Place<AttackTower>("Firewall", 0f, -0.8f).towerData.currentStats;
        float delay = attack.actionDelay;
        float range = attack.towerRange;
        SupportTower overclocker = Place<SupportTower>("Overclocker", 1.5f, -0.8f);
        SupportTowerStats buff = overclocker.towerData.currentStats;

        // The tower already there, and a cash tower placed later within range
        Assert.Equal(delay * buff.actionDelayMod, attack.actionDelay, 4);
        Assert.Equal(range + buff.towerRangeMod, attack.towerRange, 4);
        CashGenerationTower rig = Place<CashGenerationTower>("Crypto Rig", 1.5f, 0.6f);
        CashGenerationTowerStatsSO rigType = (CashGenerationTowerStatsSO)TowerType("Crypto Rig");
        Assert.Equal(rigType.cashAmount + buff.cashAmountMod, rig.towerData.currentStats.cashAmount);
        Assert.Equal(rigType.actionDelay * buff.actionDelayMod, rig.towerData.currentStats.actionDelay, 4);

        // A tower placed later out of range is left alone
        AttackTower far = Place<AttackTower>("Firewall", -1.5f, -3.5f);
        Assert.Equal(delay, far.towerData.currentStats.actionDelay, 4);

        // Sold: the buffs go, and a tower placed where it stood gets none
        manager.SellTower(overclocker);
        Assert.Equal(delay, attack.actionDelay, 4);
        Assert.Equal(range, attack.towerRange, 4);
        Assert.Equal(rigType.cashAmount, rig.towerData.currentStats.cashAmount);
        Assert.Equal(rigType.actionDelay, rig.towerData.currentStats.actionDelay, 4);
        AttackTower later = Place<AttackTower>("Firewall", 1.5f, -0.8f);
        Assert.Equal(delay, later.towerData.currentStats.actionDelay, 4);
    }

    [Fact]
    public void SellingTheSelectedTowerPaysBackThreeQuartersOfItsCost()
    {
        StartGame();
        Place<AttackTower>("Logic Bomb", 0f, -0.8f);
        int cash = manager.playerCash;
        CommandConsole.Click("TowerAnalysisIcon");
        MouseAt(0f, -0.8f);
        CommandConsole.Press();
        CommandConsole.Release();
        Assert.Equal("Name: Logic Bomb", Text("TowerName"));

        CommandConsole.Click("SellButton");
        CommandConsole.Wait(0.05f);
        Assert.Equal(cash + TowerType("Logic Bomb").towerCost * 3 / 4, manager.playerCash);
        Assert.Empty(Object.FindObjectsOfType<Tower>());
        Assert.Null(manager.GetSelectedTower());
        Assert.True(Object.FindObjectOfType<AnalysisWindow>().waitPanel.activeSelf);
    }
}
