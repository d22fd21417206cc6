/*
 * Describes one wave as an ordered list of spawn groups plus a mail object for the wave; each
 * group names an enemy type, a count, the time to spawn them over and a pause afterward.
 */
using System.Collections.Generic;
using UnityEngine;

// Scriptable Object holding the enemies of one wave, spawned group by group
[CreateAssetMenu(fileName = "EnemyWaveSO", menuName = "ScriptableObjects/Enemy/EnemyWaveSO")]
public class EnemyWaveSO : ScriptableObject
{
    [Tooltip("The groups of enemies spawned one after another in this wave")]
    public List<EnemySpawnGroup> waveEnemyContents;
    [Tooltip("The mail sent to the player before this wave")]
    public MailObject waveTipMessage;

    /// <summary>
    /// Serializable so the groups can be edited inline within the wave asset's list in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class EnemySpawnGroup
    {
        [Tooltip("The type of enemy spawned")]
        public EnemyStatsSO enemyType;
        [Tooltip("The number of enemies spawned")]
        public int enemyQuantity = 1;
        [Tooltip("The time over which the enemies are spawned")]
        public float spawnDuration = 1.0f;
        [Tooltip("The time waited after the group before the next one")]
        public float postSpawnDelay;
    }
}
