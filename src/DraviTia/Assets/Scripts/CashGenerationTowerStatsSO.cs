using UnityEngine;

// Scriptable Object for the Cash Generation Tower
[CreateAssetMenu(fileName = "CashGenerationTowerStatsSO", menuName = "ScriptableObjects/Tower/CashGenerationTowerStatsSO")]
public class CashGenerationTowerStatsSO : TowerStatsSO
{
    /// <summary>
    /// The CashGenerationTowerStats constructor copies this value.
    /// </summary>
    [Header("Cash Generation")]
    [Tooltip("The amount of cash generated per action")]
    public int cashAmount = 20;
}
