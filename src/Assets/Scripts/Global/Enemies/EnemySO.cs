using UnityEngine;

// Scriptable Object class to house enemy state information
public class EnemySO : ScriptableObject
{
    [Header("Enemy Stats")]
    public EnemyStats baseStats;
    public EnemyStats finalStats;
    public EnemyStats currentStats;

    public void Initialize(Enemy parentEnemy, EnemyStatsSO enemyStatsType)
    {
        //Create new instance of enemy stats
        baseStats = new EnemyStats(enemyStatsType);
        finalStats = new EnemyStats(baseStats);
        currentStats = new EnemyStats(finalStats);
    }
}
