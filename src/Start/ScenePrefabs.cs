/*
 * Builds each prefab GameObject once under one root for later copying, taking sprites from
 * GameData's name cache. Build runs its steps in a fixed order because later steps read fields set
 * by earlier ones: towers take the projectile prefab and maps take the placement zone. MakePrefab
 * parents each top-level prefab to the root and sets its layer by name.
 */
using System.Collections.Generic;
using PathCreation;
using PathCreation.Examples;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

// The prefabs the editor held, built under one inactive root "Prefabs": never woken, only copied by Instantiate
public class ScenePrefabs
{
    public GameObject root;
    public GameObject enemy;
    public GameObject projectile;
    public GameObject attackTower;
    public GameObject cashGenerationTower;
    public GameObject supportTower;
    public GameObject towerDefenseCamera;
    public GameObject towerDefensePostProcessVolume;
    public GameObject towerPlacementZone;
    public List<GameObject> maps;

    public static ScenePrefabs Build(GameData data)
    {
        ScenePrefabs prefabs = new ScenePrefabs();
        prefabs.root = new GameObject("Prefabs");
        // Deactivated before any prefab is added, so each child is inactive in the hierarchy from
        // the moment it is parented.
        prefabs.root.SetActive(false);

        prefabs.enemy = prefabs.BuildEnemy(data);
        prefabs.projectile = prefabs.BuildProjectile(data);
        // This must follow BuildProjectile, because BuildTower stores the projectile field, which
        // is null before it.
        prefabs.attackTower = prefabs.BuildTower<AttackTower>("AttackTower", data);
        prefabs.cashGenerationTower = prefabs.BuildTower<CashGenerationTower>("CashGenerationTower", data);
        prefabs.supportTower = prefabs.BuildTower<SupportTower>("SupportTower", data);

        // The camera looks at the game world from in front of it
        prefabs.towerDefenseCamera = prefabs.MakePrefab("TowerDefenseCamera", null);
        prefabs.towerDefenseCamera.transform.position = new Vector3(0f, 0f, -10f);
        // orthographicSize is half the view's height in world units. The camera therefore sees y
        // from -5 to 5, which holds both maps (y from -2 to 2) and the zone.
        prefabs.towerDefenseCamera.AddComponent<Camera>().orthographicSize = 5f;

        prefabs.towerDefensePostProcessVolume = prefabs.MakePrefab("TowerDefensePostProcessVolume", null);
        prefabs.towerDefensePostProcessVolume.AddComponent<PostProcessVolume>();

        // One invalid zone above the middle of the screen, off the paths of both maps
        prefabs.towerPlacementZone = prefabs.MakePrefab("InvalidPlacementZone", "TowerPlacementZone");
        // Radius 1 at y 3.2 covers y 2.2 to 4.2, above the highest waypoint of either map, at y 2.
        prefabs.towerPlacementZone.transform.position = new Vector3(0f, 3.2f, 0f);
        prefabs.towerPlacementZone.AddComponent<TowerPlacementZone>().towerPlaceMentZoneType = TowerPlacementZone.TPZType.Invalid;
        prefabs.towerPlacementZone.AddComponent<CircleCollider2D>().radius = 1f;

        // Map one winds down, across and up again; map two zigzags across the screen
        prefabs.maps = new List<GameObject>
        {
            prefabs.BuildMap("MapOneTrack",
                new Vector3(-8f, 2f, 0f), new Vector3(-3f, 2f, 0f), new Vector3(-3f, -2f, 0f),
                new Vector3(3f, -2f, 0f), new Vector3(3f, 2f, 0f), new Vector3(8f, 2f, 0f)),
            prefabs.BuildMap("MapTwoTrack",
                new Vector3(-8f, -2f, 0f), new Vector3(-4f, 2f, 0f), new Vector3(0f, -2f, 0f),
                new Vector3(4f, 2f, 0f), new Vector3(8f, -2f, 0f))
        };
        return prefabs;
    }

    // A prefab object under the root, on the named layer (or the default one)
    private GameObject MakePrefab(string prefabName, string layerName)
    {
        GameObject prefab = new GameObject(prefabName);
        // worldPositionStays false keeps the local position, so each prefab starts at the root's
        // origin.
        prefab.transform.SetParent(root.transform, false);
        if (layerName != null)
        {
            prefab.layer = LayerMask.NameToLayer(layerName);
        }
        return prefab;
    }

    private GameObject BuildEnemy(GameData data)
    {
        GameObject enemyPrefab = MakePrefab("Enemy", "Enemy");
        enemyPrefab.AddComponent<Enemy>();
        // Stop leaves the enemy at the track's end instead of looping or reversing along the path.
        enemyPrefab.AddComponent<PathFollower>().endOfPathInstruction = EndOfPathInstruction.Stop;
        enemyPrefab.AddComponent<SpriteRenderer>().sprite = data.GetSprite("Virus");
        enemyPrefab.AddComponent<CircleCollider2D>().radius = 0.3f;
        return enemyPrefab;
    }

    private GameObject BuildProjectile(GameData data)
    {
        GameObject projectilePrefab = MakePrefab("Projectile", null);
        // The Projectile component gets a reference to the very prefab object it sits on.
        projectilePrefab.AddComponent<Projectile>().projectilePrefab = projectilePrefab;
        projectilePrefab.AddComponent<SpriteRenderer>().sprite = data.GetSprite("Bit");
        CircleCollider2D projectileCollider = projectilePrefab.AddComponent<CircleCollider2D>();
        projectileCollider.radius = 0.15f;
        // A trigger, unlike the enemy's solid 0.3 collider.
        projectileCollider.isTrigger = true;
        return projectilePrefab;
    }

    // A tower: its footprint collider on the Tower layer, and a "Range" child (default layer) whose trigger
    // sees enemies, with its own child showing the range
    private GameObject BuildTower<T>(string prefabName, GameData data) where T : Tower
    {
        GameObject towerPrefab = MakePrefab(prefabName, "Tower");
        towerPrefab.AddComponent<SpriteRenderer>().sprite = data.GetSprite("Tower");
        towerPrefab.AddComponent<CircleCollider2D>().radius = 0.4f;
        // All three tower kinds get the projectile prefab, not only AttackTower.
        towerPrefab.AddComponent<T>().projectilePrefab = projectile;

        GameObject range = new GameObject("Range");
        range.transform.SetParent(towerPrefab.transform, false);
        range.AddComponent<TowerRangeController>();
        CircleCollider2D rangeCollider = range.AddComponent<CircleCollider2D>();
        // The radius is 2.5 for every tower kind here, whatever towerRange its stats hold.
        rangeCollider.radius = 2.5f;
        rangeCollider.isTrigger = true;

        GameObject rangeDisplay = new GameObject("RangeDisplay");
        rangeDisplay.transform.SetParent(range.transform, false);
        rangeDisplay.AddComponent<SpriteRenderer>().sprite = data.GetSprite("RangeCircle");
        return towerPrefab;
    }

    // An enemy track through waypoint children: the path, the line showing it, and the track's ends and zones
    private GameObject BuildMap(string prefabName, params Vector3[] points)
    {
        GameObject map = MakePrefab(prefabName, null);
        List<Transform> waypoints = new List<Transform>();
        for (int i = 0; i < points.Length; i++)
        {
            GameObject waypoint = new GameObject("Waypoint" + i);
            waypoint.transform.SetParent(map.transform, false);
            // Set in world space after parenting; with the map and root at the origin, this equals
            // the local position.
            waypoint.transform.position = points[i];
            waypoints.Add(waypoint.transform);
        }

        // An open path (closed is false) in the xy plane, through the waypoints in order.
        map.AddComponent<PathCreator>().bezierPath = new BezierPath(waypoints, false, PathSpace.xy);
        map.AddComponent<LineRenderer>();

        EnemyTrack track = map.AddComponent<EnemyTrack>();
        track.trackWidth = 0.3f;
        // Start is the first waypoint and end the last, so BuildMap needs at least one point; with
        // none, waypoints[0] throws.
        track.trackStartpoints = new Transform[] { waypoints[0] };
        track.trackEndpoints = new Transform[] { waypoints[waypoints.Count - 1] };
        // Every map shares the one zone prefab, which must already exist; that is why Build makes
        // the maps last.
        track.towerPlacementZones = new List<GameObject> { towerPlacementZone };
        return map;
    }
}
