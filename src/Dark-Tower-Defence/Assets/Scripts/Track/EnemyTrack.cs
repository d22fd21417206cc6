/*
 * Sets up one enemy track. On Awake it grabs the PathCreator and LineRenderer on the same object
 * and spawns each placement-zone prefab as a child. On Start it draws the path as a line of
 * constant width. Start runs after every Awake, so both components are in place when DrawPath
 * first runs.
 */
using UnityEngine;
using UnityEngine.UI;
using PathCreation;
using System.Collections.Generic;

public class EnemyTrack : MonoBehaviour
{
    // Tower Placement Zones
    public List<GameObject> towerPlacementZones;

    [Header("Track Variables")]
    public float trackWidth = 0.05f;

    [Header("Track Start/End Locations")]
    public Transform[] trackStartpoints;
    public Transform[] trackEndpoints;

    [Header("Component References")]
    // Track's Path
    [HideInInspector]
    public PathCreator enemyPath;

    // LineRenderer for showing the track
    private LineRenderer lineRenderer;

    private void Awake()
    {
        // Gets track's path from the PathCreator Script
        enemyPath = GetComponent<PathCreator>();

        // LineRenderer
        lineRenderer = GetComponent<LineRenderer>();

        for (int i = 0; i < towerPlacementZones.Count; i++)
        {
            Instantiate(towerPlacementZones[i], transform);
        }
    }

    private void Start()
    {
        // A curve with a single key evaluates to that value everywhere, so the whole line is
        // trackWidth wide.
        lineRenderer.widthCurve = new AnimationCurve(
            new Keyframe(0, trackWidth)
            );

        DrawPath();
    }

    public void DrawPath()
    {
        // The point count is set first, so the renderer holds exactly as many points as the path
        // before they are copied in.
        lineRenderer.positionCount = enemyPath.path.localPoints.Length;

        lineRenderer.SetPositions(enemyPath.path.localPoints);
    }
}
