/*
 * Holds an enemy type's starting stats, which EnemySO turns into separate per-enemy stats each
 * time an enemy is initialized.
 */
using System.Collections.Generic;
using UnityEngine;

// Scriptable Object for the Enemies
[CreateAssetMenu(fileName = "EnemyStatsSO", menuName = "ScriptableObjects/Enemy/EnemyStatsSO")]
public class EnemyStatsSO : ScriptableObject
{
    [Header("Enemy Stats")]
    [Tooltip("The damage the enemy can take before it is defeated, and the damage it deals when it reaches the end of the track")]
    public int health = 1;
    [Tooltip("The speed at which the enemy follows the track")]
    public float speed = 1.0f;
    [Tooltip("The attribute types of the enemy")]
    public List<DamageAttribute> enemyAttributes;

    /// <summary>
    /// Each child spawns at the defeated enemy's track distance, and its health, along with its own
    /// children's, adds to the parent's hierarchy total.
    /// </summary>
    [Header("Enemy Child Spawning")]
    [Tooltip("The enemies released where this enemy is defeated")]
    public List<EnemyStatsSO> childEnemies;
}
