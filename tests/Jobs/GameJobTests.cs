/*
 * Drives the desktop through CommandConsole clicks, toggles, drags and timed waits, and checks the
 * tower-defense game through the shared manager and the names of UI objects. Most tests begin with
 * StartGame and open the store, so that DragTower can buy towers from its entries. Each wave's
 * outcome is read only after a wait long enough for its enemies to be killed or to reach the end.
 * Cash and health asserts are traced from the difficulty's starting values, such as 850 cash and
 * 200 health from StartGame without a toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static DesktopSteps;

// Jobs 7-16: the miner, the game, the store, the towers, selection and stopping a game
public class GameJobTests : DesktopTest
{
    /// <summary>
    /// A spot close enough to the track that a Firewall placed here hits passing enemies, yet off
    /// the track, so the drag places it.
    /// </summary>
    private static readonly Vector2 nearPath = new Vector2(0f, -1f);

    [Fact]
    public void TheMinerChoosesMapAndDifficultyAndWarnsWhenSoftwareSiegeIsClosed()
    {
        // Waits 10.5 s before the first click, as the store test does, and opens the apps by hand
        // so that the miner can be started once while Software Siege is still closed.
        CommandConsole.Wait(10.5f);
        CommandConsole.Click("ByteCoinMinerIcon");
        // Starting while Software Siege is closed only shows a popup, and the game stays stopped.
        CommandConsole.Click("StartButton");
        Assert.Equal("Please open the software siege application before trying to start mining.", Text("PopupWindowTemplate(Clone)/MessageText"));
        Assert.Equal("Before you Start", Text("PopupWindowTemplate(Clone)/Title"));
        Assert.False(manager.IsGameInProgress());

        // With two maps the choice wraps: right from MapOne goes to MapTwo, right again returns to
        // MapOne, and left steps back to MapTwo.
        CommandConsole.Click("ByteCoinMinerApplication/TraverseRight");
        Assert.Equal("MapTwo", SpriteName("MapImage"));
        CommandConsole.Click("ByteCoinMinerApplication/TraverseRight");
        Assert.Equal("MapOne", SpriteName("MapImage"));
        CommandConsole.Click("ByteCoinMinerApplication/TraverseLeft");
        Assert.Equal("MapTwo", SpriteName("MapImage"));
        // The difficulty toggles act as one group: turning Hard on turns Easy and Medium off.
        // EasyText then no longer exists, while HardText describes Hard.
        CommandConsole.Toggle("HardToggle");
        Assert.Equal((false, false, true), (Find<Toggle>("EasyToggle").isOn, Find<Toggle>("MediumToggle").isOn, Find<Toggle>("HardToggle").isOn));
        Assert.Null(GameObject.Find("EasyText"));
        Assert.StartsWith("Hard:", Text("HardText"));

        // With Software Siege open, Start begins a game on the map and difficulty chosen above.
        CommandConsole.Click("SoftwareSiegeIcon");
        CommandConsole.Click("StartButton");
        Assert.Equal(TowerDefenseManager.GameDifficulty.Hard, manager.gameDifficulty);
        // Hard starts with 650 cash and 100 health at wave 3, and the enemy track is built from
        // map two's prefab.
        Assert.Equal((650, 100, 3), (manager.playerCash, manager.playerHealth, manager.GetCurrentWave()));
        Assert.Equal("MapTwoTrack(Clone)", manager.GetEnemyTrack().name);
        // Once mining starts, the settings panel is replaced by the information panel.
        Assert.Null(GameObject.Find("MiningSettings"));
        Assert.NotNull(GameObject.Find("MiningInformation"));

        // Stopped and opened again, the miner shows map one and plays it
        CommandConsole.Click("ByteCoinMinerApplication/CloseButton");
        // ProceedButton answers the warning that closing a running game raises; the map choice
        // made earlier is not kept.
        CommandConsole.Click("ProceedButton");
        CommandConsole.Click("ByteCoinMinerIcon");
        Assert.Equal("MapOne", SpriteName("MapImage"));
        CommandConsole.Click("StartButton");
        Assert.Equal("MapOneTrack(Clone)", manager.GetEnemyTrack().name);
    }

    [Fact]
    public void TheMinerShowsCashHealthAndRoundRunsAWaveAndSetsTheSpeed()
    {
        StartGame();
        CommandConsole.Wait(0.1f);
        // The n0 format inserts the culture's group separators, so 1050 can read "1,050". Building
        // the expected text the same way keeps the assert independent of culture.
        Assert.Equal("ByteCoins: " + string.Format("{0:n0}", 850), Text("PlayerCashText"));
        Assert.Equal("Mining Integrity: 200", Text("PlayerHealthText"));
        // The round text is the current round over GetTotalWaves, here 4.
        Assert.Equal("Mining Round: 1 / 4", Text("RoundText"));

        CommandConsole.Click("StartNextWaveButton");
        Assert.True(manager.IsWaveInProgress());
        // The wave button stays disabled while a wave runs, so a second wave cannot be started on
        // top of it.
        Assert.False(Find<Button>("StartNextWaveButton").interactable);
        CommandConsole.Toggle("FastSpeed");
        // FastSpeed sets Time.timeScale to 2; DefaultSpeed later sets it back to 1 and clears the
        // FastSpeed toggle.
        Assert.Equal(2f, Time.timeScale);

        // Five worms of 3 reach the end; the wave pays 200
        CommandConsole.Wait(12f);
        Assert.False(manager.IsWaveInProgress());
        Assert.True(Find<Button>("StartNextWaveButton").interactable);
        // Traced: 200 - 5 × 3 = 185 health, and 850 + 200 = 1050 cash.
        Assert.Equal("Mining Integrity: 185", Text("PlayerHealthText"));
        Assert.Equal("ByteCoins: " + string.Format("{0:n0}", 1050), Text("PlayerCashText"));
        CommandConsole.Toggle("DefaultSpeed");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find<Toggle>("FastSpeed").isOn);
        // Starting the next wave moves the round text on to 2.
        CommandConsole.Click("StartNextWaveButton");
        Assert.Equal("Mining Round: 2 / 4", Text("RoundText"));
    }

    [Fact]
    public void WavesSpawnAlongThePathDamageByHierarchyPayTheBonusAndEndInVictoryOrDefeat()
    {
        // Easy with Firewalls bought along the path before each wave: every wave is survived and the miner wins
        StartGame();
        // The store is opened so that its AllFirewall entry can be dragged.
        CommandConsole.Click("DarkTowerMarketIcon");
        CommandConsole.Wait(0.1f);
        // Six spots in two rows, at y = -1 and y = 1, filled in order across the waves.
        Vector2[] spots = { new Vector2(-2f, -1f), new Vector2(0f, -1f), new Vector2(2f, -1f), new Vector2(-2f, 1f), new Vector2(2f, 1f), new Vector2(0f, 1f) };
        int placed = 0;
        for (int wave = 0; wave < 4; wave++)
        {
            // Before each wave, buys one 250-coin Firewall per free spot while cash allows. The
            // starting 850 buys three before wave 1, and wave pay funds the rest.
            while (placed < spots.Length && manager.playerCash >= 250)
            {
                DragTower("AllFirewall", spots[placed++]);
            }
            CommandConsole.Click("StartNextWaveButton");
            // Each wave gets a fixed 40 s wait, even if it ends sooner; after the fourth the game
            // is over.
            CommandConsole.Wait(40f);
        }
        Assert.False(manager.IsGameInProgress());
        Assert.True(manager.playerHealth > 0);
        // The victory score is the cash left at the end.
        Assert.Equal(manager.playerCash.ToString(), Text("VictoryWindow/ScoreText"));
        CommandConsole.Click("VictoryWindow/CloseButton");

        // Hard from round 3 without towers: the enemies follow the track and damage by their hierarchy's health
        CommandConsole.Toggle("HardToggle");
        // Start is on the miner's start screen again, now on Hard, which begins at round 3 with
        // 650 cash.
        CommandConsole.Click("StartButton");
        // Popups are counted before the wave, so that the later count isolates the ones this wave
        // adds.
        int popups = Object.FindObjectsOfType<PopupWindow>().Length;
        CommandConsole.Click("StartNextWaveButton");
        CommandConsole.Wait(2f);
        ReadAllMail();
        // A spawned enemy follows the track's own path: its follower's pathCreator is the track's
        // enemyPath.
        Enemy first = Object.FindObjectOfType<Enemy>();
        Assert.Equal(manager.GetEnemyTrack().enemyPath, first.enemyPathFollower.pathCreator);

        // Wave 3: 8 worms (3), 4 trojans (6 + two worms) and 4 rootkits (4) take 88 of 100; it pays 208
        CommandConsole.Wait(30f);
        Assert.False(manager.IsWaveInProgress());
        // Traced: 8 × 3 + 4 × (6 + 2 × 3) + 4 × 4 = 24 + 48 + 16 = 88, so health falls from 100 to
        // 12, and cash rises by the wave's 208 pay.
        Assert.Equal((12, 650 + 208), (manager.playerHealth, manager.playerCash));
        Assert.Equal("Miner Integrity Compromised", Text("PopupWindowTemplate(Clone)/MessageText"));
        // There are as many new popups as the wave's 8 + 4 + 4 enemies, and the newest reads Miner
        // Integrity Compromised.
        Assert.Equal(popups + 16, Object.FindObjectsOfType<PopupWindow>().Length);
        CommandConsole.Click("MailButton");
        // After wave 3 ends, the mail holds the tip for the next round.
        Assert.Equal("Subject: Round 4: Final push", Text("SubjectText"));

        // Wave 4 breaks the miner: the lose screen, then the start screen 10 s later
        CommandConsole.Click("StartNextWaveButton");
        CommandConsole.Wait(15f);
        // Health stops at 0 rather than going negative, and the miner app is closed behind the
        // lose screen.
        Assert.Equal(0, manager.playerHealth);
        Assert.NotNull(GameObject.Find("LoseScreen"));
        Assert.Null(GameObject.Find("ByteCoinMinerApplication"));
        CommandConsole.Wait(10f);
        Assert.Null(GameObject.Find("LoseScreen"));
        Assert.NotNull(GameObject.Find("StartScreen"));
    }

    [Fact]
    public void TheStoreShowsFivePagesOfTowersPricedGreenWhenAffordable()
    {
        CommandConsole.Wait(10.5f);
        CommandConsole.Click("DarkTowerMarketIcon");
        CommandConsole.Wait(0.1f);
        // Each row names a tab button, the page it opens, and a tower entry found only on that
        // page.
        string[,] pages =
        {
            { "SingleTargetButton", "SingleTargetPage", "CursorCannon" }, { "AoeButton", "AoePage", "LogicBomb" },
            { "ElementalButton", "ElementalPage", "AntivirusScanner" }, { "SupportButton", "SupportPage", "Overclocker" },
            { "AllButton", "AllPage", "AllCryptoRig" }
        };
        for (int i = 0; i < pages.GetLength(0); i++)
        {
            CommandConsole.Click(pages[i, 0]);
            // After each tab click, exactly that row's page and tower exist and every other row's
            // are gone, so the tabs replace one another.
            for (int j = 0; j < pages.GetLength(0); j++)
            {
                Assert.Equal(i == j, GameObject.Find(pages[j, 1]) != null);
                Assert.Equal(i == j, GameObject.Find(pages[j, 2]) != null);
            }
        }

        // The All page stays open from the last click, so its Cursor Cannon entry is read.
        Assert.Equal("Cursor Cannon", Text("AllCursorCannon/NameText"));
        Assert.StartsWith("Fires cluster shots", Text("AllCursorCannon/DescriptionText"));
        Assert.Equal("600", Text("AllCursorCannon/PriceText"));
        // Before any game starts, the price shows red. Hard's 650 cash covers the 600 cost, which
        // turns it green.
        Assert.Equal(Color.red, Obj("AllCursorCannon/PriceText").GetComponent<TMPro.TextMeshProUGUI>().color);
        StartGame("HardToggle");
        Assert.Equal(Color.green, Obj("AllCursorCannon/PriceText").GetComponent<TMPro.TextMeshProUGUI>().color);
        // Buying the cannon leaves 650 - 600 = 50 cash, below a Firewall's 250, so that entry's
        // name turns red.
        DragTower("AllCursorCannon", new Vector2(0f, 0f));
        Assert.Equal(Color.red, Obj("AllFirewall/NameText").GetComponent<TMPro.TextMeshProUGUI>().color);
    }

    [Fact]
    public void DraggingAStoreTowerOntoTheGameViewBuysPlacesAndSelectsIt()
    {
        StartGame();
        CommandConsole.Click("DarkTowerMarketIcon");
        CommandConsole.Wait(0.1f);
        // Enter, Press and Exit on the entry start a drag that carries on after the mouse leaves
        // the store.
        CommandConsole.Enter("AllFirewall");
        CommandConsole.Press();
        CommandConsole.Exit("AllFirewall");
        // During the drag, the tower image sits at the mouse's screen point and the range preview
        // shows white at one-eighth opacity.
        PointAt(Vector2.zero);
        Image dragImage = Find<Image>("TowerImageDrag");
        Assert.True(dragImage.enabled);
        Assert.True((Vector3)ToScreen(Vector2.zero) == dragImage.transform.position);
        Assert.Equal(new Color(1f, 1f, 1f, 0.125f), Find<Image>("RangeDisplay").color);
        // Releasing over the game view buys the tower at the drop point, charges 250, selects it
        // and hides the drag image.
        CommandConsole.Release();

        Tower tower = manager.GetNewestTower();
        Assert.Equal("Firewall", tower.GetTowerData().GetCurrentTowerStats().towerName);
        Assert.True(Vector2.zero == (Vector2)tower.transform.position);
        Assert.Equal(850 - 250, manager.playerCash);
        Assert.Equal(tower, manager.GetSelectedTower());
        Assert.False(dragImage.enabled);
    }

    [Fact]
    public void AnAttackTowerShootsEnemiesInRangeCountsItsKillsAndAimsWithNumpadMinus()
    {
        StartGame();
        CommandConsole.Click("DarkTowerMarketIcon");
        CommandConsole.Wait(0.1f);
        // DragTower returns the placed tower, cast here to AttackTower, which is the type a
        // Firewall is.
        AttackTower tower = (AttackTower)DragTower("AllFirewall", nearPath);
        CommandConsole.Click("StartNextWaveButton");
        CommandConsole.Wait(20f);
        Assert.False(manager.IsWaveInProgress());
        // A filled inactive-projectile list on the manager shows that the tower fired.
        Assert.NotEmpty(manager.inactiveProjectiles);
        Assert.True(tower.GetNumEnemiesDefeated() > 0);
        // Health above 200 - 3 × 5 = 185 means at least one of the five worms was stopped.
        Assert.True(manager.playerHealth > 200 - 3 * 5);

        PointAt(new Vector2(2f, 3f));
        // Numpad minus sets the new tower's aim location to the mouse point; the tower is still
        // selected after its drag.
        CommandConsole.Key("numpadMinus");
        Assert.True(new Vector2(2f, 3f) == tower.towerData.currentStats.aimLocation);
    }

    [Fact]
    public void ACashTowerPaysItsAmountEveryDelayDuringAWave()
    {
        StartGame();
        CommandConsole.Click("DarkTowerMarketIcon");
        CommandConsole.Wait(0.1f);
        CashGenerationTower rig = (CashGenerationTower)DragTower("AllCryptoRig", Vector2.zero);
        CashGenerationTowerStats stats = rig.towerData.currentStats;
        // Waiting past one full delay with no wave running shows the rig earns nothing between
        // waves.
        CommandConsole.Wait(stats.actionDelay + 1f);
        Assert.Equal(0, rig.GetAmountCashGenerated());

        // Paid at once (the delay has passed), then after each delay
        CommandConsole.Click("StartNextWaveButton");
        // A wait of two delays plus 0.1 s covers payouts at 0, 1 and 2 delays, which makes three.
        CommandConsole.Wait(2f * stats.actionDelay + 0.1f);
        Assert.Equal(3 * stats.cashAmount, rig.GetAmountCashGenerated());
        CommandConsole.Wait(20f);
        Assert.False(manager.IsWaveInProgress());
        // Traced: 850, minus 350 for the rig, plus everything it generated, plus the wave's 200.
        Assert.Equal(850 - 350 + rig.GetAmountCashGenerated() + 200, manager.playerCash);
    }

    [Fact]
    public void ASupportTowerBuffsTowersInRangeNowAndLaterAndSellingTakesTheBuffsBack()
    {
        StartGame();
        CommandConsole.Click("DarkTowerMarketIcon");
        CommandConsole.Click("TowerAnalysisIcon");
        CommandConsole.Wait(0.1f);
        AttackTower before = (AttackTower)DragTower("AllFirewall", nearPath);
        // The copy constructor keeps the Firewall's unbuffed stats as the baseline before the
        // Overclocker exists.
        AttackTowerStats plain = new AttackTowerStats(before.towerData.currentStats);
        // The Overclocker at (1.2, 0) has the first Firewall in range; the second Firewall is
        // placed after it, to show later towers get buffed too.
        SupportTower support = (SupportTower)DragTower("AllOverclocker", new Vector2(1.2f, 0f));
        AttackTower after = (AttackTower)DragTower("AllFirewall", new Vector2(1.2f, 1.2f));
        SupportTowerStats buff = support.towerData.currentStats;
        foreach (AttackTower tower in new[] { before, after })
        {
            // The buff multiplies the delay by actionDelayMod and adds towerRangeMod to the range;
            // both are compared to 4 decimals.
            Assert.Equal(plain.actionDelay * buff.actionDelayMod, tower.towerData.currentStats.actionDelay, 4);
            Assert.Equal(plain.towerRange + buff.towerRangeMod, tower.towerData.currentStats.towerRange, 4);
        }

        // Clicking on the Overclocker selects it, so that SellButton sells it rather than a
        // Firewall.
        ClickAt(new Vector2(1.2f, 0f));
        Assert.Equal(support, manager.GetSelectedTower());
        CommandConsole.Click("SellButton");
        foreach (AttackTower tower in new[] { before, after })
        {
            // After the sale, both Firewalls are back to the baseline.
            Assert.Equal(plain.actionDelay, tower.towerData.currentStats.actionDelay, 4);
            Assert.Equal(plain.towerRange, tower.towerData.currentStats.towerRange, 4);
        }
    }

    [Fact]
    public void ClickingATowerSelectsItForAnalysisSellPaysBack75PercentAndClickingElsewhereDeselects()
    {
        StartGame();
        CommandConsole.Click("DarkTowerMarketIcon");
        CommandConsole.Wait(0.1f);
        Tower tower = DragTower("AllFirewall", Vector2.zero);

        // Opened with the new tower selected, Tower Analysis shows it at once
        CommandConsole.Click("TowerAnalysisIcon");
        CommandConsole.Wait(0.1f);
        Assert.Equal("Name: Firewall", Text("TowerName"));
        // A click away from any tower clears the selection, and the analysis app falls back to its
        // wait panel.
        ClickAt(new Vector2(3f, 3f));
        Assert.Null(manager.GetSelectedTower());
        Assert.NotNull(Obj("TowerAnalysisApplication/WaitPanel"));
        // (0.2, 0.2) is about 0.28 from the tower's centre, within its 0.4 footprint, so the click
        // reselects it and shows its range sprite.
        ClickAt(new Vector2(0.2f, 0.2f));
        Assert.Equal(tower, manager.GetSelectedTower());
        Assert.True(tower.towerRangeController.GetComponentInChildren<SpriteRenderer>().enabled);
        Assert.Null(Obj("TowerAnalysisApplication/WaitPanel"));
        Assert.Equal("Name: Firewall", Text("TowerName"));
        Assert.Equal("Firewall", SpriteName("InformationPanel/TowerImage"));
        Assert.Equal("Threats Blocked: 0", Text("VirusEliminatedText"));
        Assert.Equal("ByteCoin Secured: 0", Text("MoneyEarnedText"));
        // Value is 75% of the 250 cost, which is 187.5. The expected text uses the same
        // float-to-string conversion.
        Assert.Equal("Value: " + 187.5f, Text("ValueText"));

        CommandConsole.Click("SellButton");
        CommandConsole.Wait(0.1f);
        // Selling adds 187, the 187.5 value without its fraction, to the 600 left after buying.
        // tower == null uses Unity's equality, which is true once the object is destroyed.
        Assert.Equal(600 + 187, manager.playerCash);
        Assert.True(tower == null);
    }

    [Fact]
    public void ClosingTheMinerDuringAGameWarnsCancelKeepsItAndProceedStopsIt()
    {
        StartGame();
        CommandConsole.Click("DarkTowerMarketIcon");
        CommandConsole.Wait(0.1f);
        DragTower("AllFirewall", Vector2.zero);
        CommandConsole.Click("StartNextWaveButton");
        CommandConsole.Wait(3f);

        CommandConsole.Click("ByteCoinMinerApplication/CloseButton");
        // Closing during a game asks first, and Cancel leaves the game running.
        Assert.NotNull(GameObject.Find("WarningWindow"));
        CommandConsole.Click("CancelButton");
        Assert.Null(GameObject.Find("WarningWindow"));
        Assert.True(manager.IsGameInProgress());

        CommandConsole.Click("ByteCoinMinerApplication/CloseButton");
        CommandConsole.Click("ProceedButton");
        CommandConsole.Wait(0.1f);
        // Proceed tears the game down: the app closes, and no towers, enemies or tracks remain,
        // while Software Siege shows its wait panel again.
        Assert.False(manager.IsGameInProgress());
        Assert.Null(GameObject.Find("ByteCoinMinerApplication"));
        Assert.Null(GameObject.Find("Byte Coin Miner"));
        Assert.Empty(Object.FindObjectsOfType<Tower>());
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
        Assert.Empty(Object.FindObjectsOfType<EnemyTrack>());
        Assert.NotNull(Obj("SoftwareSiegeApplication/WaitPanel"));

        // The stopped wave spawns nothing into the next game
        CommandConsole.Click("ByteCoinMinerIcon");
        CommandConsole.Click("StartButton");
        // Five seconds into the new game, with no wave started, no enemy appears, so nothing from
        // the stopped wave carries over.
        CommandConsole.Wait(5f);
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
    }
}
