/*
 * Holds the numbers of one enemy. It is copied either from a stat asset or from another stat set,
 * which lets EnemySO chain base, final and current copies.
 */
using System.Collections.Generic;

// State information for an enemy
public class EnemyStats
{
    public int health;
    public float speed;
    public List<DamageAttribute> enemyAttributes;
    public List<EnemyStatsSO> childEnemies;

    // Copy Constructor based on passed in scriptable object type
    public EnemyStats(EnemyStatsSO esso)
    {
        this.health = esso.health;
        this.speed = esso.speed;
        this.enemyAttributes = new List<DamageAttribute>();
        this.enemyAttributes.AddRange(esso.enemyAttributes);
        // The list is assigned, not copied, so the asset and every copy share one child list,
        // while enemyAttributes gets a new list each time.
        this.childEnemies = esso.childEnemies;
    }

    // Copy Constructor
    public EnemyStats(EnemyStats es)
    {
        this.health = es.health;
        this.speed = es.speed;
        this.enemyAttributes = new List<DamageAttribute>();
        this.enemyAttributes.AddRange(es.enemyAttributes);
        this.childEnemies = es.childEnemies;
    }
}
