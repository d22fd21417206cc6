using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Shared steps of the rule tests: the mouse over a world position of the game view, the store's tower types,
// towers placed and enemies spawned through the manager
public static class RulesHelper
{
    /// <summary>
    /// Looked up on every use, so it is the manager of the scene loaded now.
    /// </summary>
    public static TowerDefenseManager Manager => UnityEngine.Object.FindObjectOfType<TowerDefenseManager>();

    // The mouse over a world position of Software Siege's game view
    public static void MouseAt(float x, float y)
    {
        DesktopSteps.PointAt(new Vector2(x, y));
    }

    // The tower type a Dark Tower Market button sells (the market is opened when it is not)
    public static TowerStatsSO TowerType(string towerName)
    {
        // GameObject.Find finds only active objects, so a closed market is opened first.
        if (GameObject.Find("DarkTowerMarketApplication") == null)
        {
            CommandConsole.Click("DarkTowerMarketIcon");
        }
        // First throws when no button sells that name.
        return UnityEngine.Object.FindObjectsOfType<StoreTowerButton>().First(b => b.storedTower.towerName == towerName).storedTower;
    }

    // Places the tower at a world position as a drag from the store does; null when it is not placed
    public static T Place<T>(string towerName, float x, float y) where T : Tower
    {
        Manager.SetPlacementTowerType(TowerType(towerName));
        MouseAt(x, y);
        // The count before and after decides whether a tower was placed; GetNewestTower is read
        // only then, and the cast throws if it is not a T.
        int count = UnityEngine.Object.FindObjectsOfType<Tower>().Length;
        Manager.PlaceTower();
        return UnityEngine.Object.FindObjectsOfType<Tower>().Length > count ? (T)Manager.GetNewestTower() : null;
    }

    // The enemy type of the waves with that name
    public static EnemyStatsSO EnemyType(string enemyName)
    {
        // Matched by the asset name; throws when no wave has that enemy.
        return Manager.waveData.SelectMany(w => w.waveEnemyContents).First(g => g.enemyType.name == enemyName).enemyType;
    }

    // Spawns an enemy at a distance along map one's track (world x, y there below), standing still unless speed is given
    public static Enemy Spawn(EnemyStatsSO type, float distance, float speed = 0f)
    {
        List<Enemy> before = Enemies();
        Manager.SpawnEnemy(type, distance);
        // The new enemy is the one absent from the earlier list.
        Enemy enemy = Enemies().First(e => !before.Contains(e));
        // Speed 0 by default, so the enemy holds its distance.
        enemy.enemyPathFollower.speed = speed;
        return enemy;
    }

    public static List<Enemy> Enemies() => UnityEngine.Object.FindObjectsOfType<Enemy>().ToList();

    public static List<Projectile> Projectiles() => UnityEngine.Object.FindObjectsOfType<Projectile>().ToList();

    // The direction a transform's up points to, in degrees from +x
    public static float Heading(Vector3 up) => (float)(Math.Atan2(up.y, up.x) * 180.0 / Math.PI);

    // Opens the mail and reads right through it until it comes round again: the subjects in order
    public static List<string> ReadMail()
    {
        CommandConsole.Click("MailButton");
        List<string> subjects = new List<string>();
        // Stops at the first subject seen twice, so two mails with one subject end the reading at
        // the second.
        while (!subjects.Contains(DesktopSteps.Text("SubjectText")))
        {
            subjects.Add(DesktopSteps.Text("SubjectText"));
            CommandConsole.Click("MailApplication/TraverseRight");
        }
        // The list holds the bare subjects, without the "Subject: " label.
        return subjects.Select(s => s.Replace("Subject: ", "")).ToList();
    }
}
