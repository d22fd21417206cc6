/*
 * Tags a 2D area with a type that tower placement checks compare against.
 */
using UnityEngine;

public class TowerPlacementZone : MonoBehaviour
{
    public enum TPZType
    {
        Default = 0,
        Invalid = 1
    }

    public TPZType towerPlaceMentZoneType;
}
