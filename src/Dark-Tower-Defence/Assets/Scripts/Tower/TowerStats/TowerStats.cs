/*
 * Runtime copy of a tower's base stats: name, look, action timing, range, sound, cost and allowed
 * placement zone. Each of the three constructors sets all eleven fields, from a TowerStatsSO
 * asset, from another TowerStats, or from arguments. Because of that, the field initializers'
 * defaults are always overwritten by construction.
 */
using UnityEngine;

public class TowerStats
{
    [Header("Appearance")]
    [Tooltip("The name of the tower")]
    public string towerName;
    [Tooltip("The description of the tower")]
    public string towerDescription;
    [Tooltip("The visual appearance of the tower")]
    public Sprite towerSprite;
    [Tooltip("Tint color of tower sprite")]
    public Color towerColor;
    [Tooltip("The size of the tower's CircleCollider2D used in checking valid placements")]
    public float sizeFootprint = 0.5f;
    [Tooltip("Whether or not the tower sprite rotates along with their projectile launching")]
    public bool towerTargetRotation;

    [Header("Tower Action")]
    [Tooltip("The amount of time waited between tower actions")]
    public float actionDelay = 1.0f;
    [Tooltip("The range at which the tower detects other entities")]
    public float towerRange = 2.5f;
    [Tooltip("The sound this tower makes upon performing an action")]
    public AudioClip actionSound;

    [Header("Tower Placement")]
    [Tooltip("The cost in Player Cash to buy the tower")]
    public int towerCost = 200;
    [Tooltip("The type of zone in which the tower can be placed")]
    public TowerPlacementZone.TPZType placementZoneType;

    /// <summary>
    /// Reads every field straight from the asset, so tsso must not be null.
    /// </summary>
    public TowerStats(TowerStatsSO tsso) {
        towerName = tsso.towerName;
        towerDescription = tsso.towerDescription;
        towerSprite = tsso.towerSprite;
        towerColor = tsso.towerColor;
        sizeFootprint = tsso.sizeFootprint;
        towerTargetRotation = tsso.towerTargetRotation;
        actionDelay = tsso.actionDelay;
        towerRange = tsso.towerRange;
        actionSound = tsso.actionSound;
        towerCost = tsso.towerCost;
        placementZoneType = tsso.placementZoneType;
    }

    /// <summary>
    /// Value fields are copied. The Sprite and AudioClip are references, so the copy points at the
    /// same assets as ts.
    /// </summary>
    public TowerStats(TowerStats ts) {
        towerName = ts.towerName;
        towerDescription = ts.towerDescription;
        towerSprite = ts.towerSprite;
        towerColor = ts.towerColor;
        sizeFootprint = ts.sizeFootprint;
        towerTargetRotation = ts.towerTargetRotation;
        actionDelay = ts.actionDelay;
        towerRange = ts.towerRange;
        actionSound = ts.actionSound;
        towerCost = ts.towerCost;
        placementZoneType = ts.placementZoneType;
    }

    /// <summary>
    /// The arguments map in order onto the fields below. For example, spd goes to actionDelay and
    /// tr goes to towerRange.
    /// </summary>
    public TowerStats(string n, string d, Sprite spt, Color col, float s, bool r, float spd, float tr, AudioClip ac, int cos, TowerPlacementZone.TPZType zt) {
        towerName = n;
        towerDescription = d;
        towerSprite = spt;
        towerColor = col;
        sizeFootprint = s;
        towerTargetRotation = r;
        actionDelay = spd;
        towerRange = tr;
        actionSound = ac;
        towerCost = cos;
        placementZoneType = zt;
    }
}
