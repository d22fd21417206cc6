/*
 * Runs one tower defense session from setup to teardown. StartTowerDefense spawns the map, camera
 * and post-process volume, rebuilds the tracking lists, and sets cash, health and the starting
 * wave by difficulty. StartWave runs a coroutine that spawns enemies group by group, reusing
 * deactivated enemies from a pool. A wave ends when spawning has finished and no active enemies
 * remain; this is checked when spawning finishes and each time an enemy is removed. WaveEnd pays
 * cash, then advances the wave or calls Victory or Defeat, which tear everything down through
 * StopTowerDefense. Mouse positions arrive in desktop pixels and are mapped into world space for
 * tower selection and placement checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public class TowerDefenseManager : MonoBehaviour
{
    public enum GameDifficulty
    {
        Easy = 0,
        Intermediate = 1,
        Hard = 2
    }

    [Header("Map Settings and Player Stats"), 
     Space(5), 
     HideInInspector] 
    public GameDifficulty gameDifficulty;
    
    /// <summary>
    /// Assigning this property directly skips OnPlayerCashChanged; AdjustPlayerCash and
    /// SetPlayerCash raise that event.
    /// </summary>
    public int playerCash
    {
        get;
        set;
    }
    public int playerHealth
    {
        get;
        set;
    }

    // WAVE TRACKING
    [Header("Wave Tracking"), 
     Space(5), 
     HideInInspector]
    private EnemyTrack enemyTrack;
    /// <summary>
    /// The enumerator is kept so StopWave can stop the same coroutine that StartWave started; it is
    /// null when no wave coroutine is held.
    /// </summary>
    private IEnumerator waveCoroutine;
    /// <summary>
    /// Zero-based index into waveData; GetCurrentWave adds one for display.
    /// </summary>
    private int currentWaveIndex = 0;
    /// <summary>
    /// True from WaveStart until WaveEnd or StopWave; RemoveActiveEnemy only ends a wave while this
    /// is set.
    /// </summary>
    private bool waveInProgress;
    /// <summary>
    /// Set only while WaveCoroutine is still spawning, so a wave cannot end just because the
    /// enemies spawned so far have all been removed.
    /// </summary>
    private bool enemySpawningInProgress;

    // The overall game condition states:
    [Header("Win/Loss Conditions"), 
     Space(5), 
     HideInInspector]
    private bool gameInProgress;
    private bool playerVictory;
    private bool playerDefeat;
    
    // A count of all the enemies spawned in this wave - Used for Game Over calculations
    [Header("Enemy Tracking"), 
     Space(5), 
     HideInInspector]
    private List<Enemy> activeEnemies;
    /// <summary>
    /// Pool of deactivated enemies; RemoveActiveEnemy moves enemies here, and
    /// FinishEnemyInitialization reuses them before it instantiates new ones.
    /// </summary>
    private List<Enemy> inactiveEnemies;

    // A count of all the towers spawned by the player - Used for Game Updating calculations
    [Header("Tower Tracking"), 
     Space(5), 
     HideInInspector]
    private List<Tower> activeTowers;

    // Camera and Convert Desktop/Window stuff:
    [Header("Camera and Resolution"), 
     Space(5), 
     HideInInspector]
    [Tooltip("This represents the corresponding Tower Defense game position of the mouse position on the virtual Desktop")]
    private Vector2 towerDefenseMousePosition;
    /// <summary>
    /// Half-width and half-height of the orthographic view in world units, filled by
    /// RecalculateCameraExtents.
    /// </summary>
    private Vector2 cameraExtents;

    private Vector2 resolution;
    /// <summary>
    /// Screen width divided by the CanvasScaler reference width, e.g. a 1920 px screen over a 1280
    /// reference gives 1.5; ConvertToTDCoordinates uses it to scale window sizes into screen
    /// pixels.
    /// </summary>
    private float resolutionScaleFactor;

    // All projectiles
    [Header("Projectile Tracking"), 
     Space(5), 
     HideInInspector]
    private List<Projectile> activeProjectiles;
    /// <summary>
    /// Projectiles retired by RemoveActiveProjectile are kept here deactivated until
    /// StopTowerDefense destroys them.
    /// </summary>
    public List<Projectile> inactiveProjectiles;

    // Tower Placement:
    [Header("Tower Placement and Selection"), 
     Space(5), 
     HideInInspector]
    private Tower currentlySelectedTower;
    [Tooltip("The tower that is currently about to be placed by the cursor")]
    private TowerStatsSO placementTowerType;

    // All prefabs
    [Header("Prefab References"), 
     Space(10)]
    public GameObject enemyPrefab;
    /// <summary>
    /// SpawnTower picks by index: 0 for attack towers and the fallback, 1 for cash generation
    /// towers, 2 for support towers.
    /// </summary>
    public GameObject[] towerPrefabs;
    public GameObject towerDefenseCameraPrefab;
    public GameObject towerDefensePostProcessVolumePrefab;

    // Data stored as SOs
    [Header("Waves"), 
     Space(10)]
    public List<EnemyWaveSO> waveData;
    [Header("Maps"), 
     Space(10)]
    public List<GameObject> mapData;

    // Audio
    [Header("Audio"), 
     Space(10)]
    public AudioClip waveStartClip;
    public AudioClip waveEndClip;
    public AudioClip victoryClip;
    public AudioClip defeatClip;
    public AudioClip takeDamageClip;

    // Instantiated objects and object references
    [Header("Instantiated Objects and Object References"), 
     Space(10), 
     HideInInspector] 
    private BackgroundVideoPlayer backgroundVideoSystem;
    private AudioManager audioManager;
    private Camera towerDefenseCamera;
    private PostProcessVolume towerDefensePostProcessVolume;
    private DesktopManager desktopManager;
    private GameViewPort gameViewPort;

    // Tower Defense Events:
    [Header("Events"), 
     Space(5)]
    // Wave events
    public UnityEvent OnWaveStarted;
    public UnityEvent OnWaveEnded;
    
    // Game events
    public UnityEvent OnVictory;
    public UnityEvent OnDefeat;

    public UnityEvent OnGameStarted;
    public UnityEvent OnGameEnded;
    
    public UnityEvent OnPlayerHealthDamaged;
    public UnityEvent OnPlayerHealthChanged;
    public UnityEvent OnPlayerCashChanged;

    // Tower events
    public UnityEvent OnTowerPlaced;
    public UnityEvent OnTowerRemoved;
    public UnityEvent OnTowerSelected;
    public UnityEvent OnTowerDeselected;
    public TowerStatsSO[] tempTowerPrefabs;
    
    Keyboard kb;
    
    /// <summary>
    /// Keeps the first manager in the static instance; any later copy destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    
    // Start is called before the first frame update
    private void Start()
    {
        // Start must run before StartTowerDefense, because desktopManager, gameViewPort and the
        // scale factor are used later for tip mail, placement and mouse mapping.
        kb = Keyboard.current;
        desktopManager = FindObjectOfType<DesktopManager>();
        gameViewPort = desktopManager.gameViewPort;

        // The resolution is read once here, so later changes to the screen size do not update
        // resolutionScaleFactor.
        resolution = new Vector2(Screen.width, Screen.height);
        resolutionScaleFactor = resolution.x / desktopManager.GetComponentInParent<CanvasScaler>().referenceResolution.x;
    }

    /// <summary>
    /// mapIndex must be a valid index into mapData. The lists are recreated here, so objects from
    /// an earlier game are no longer tracked and should already have been destroyed by
    /// StopTowerDefense.
    /// </summary>
    public void StartTowerDefense(int mapIndex, GameDifficulty difficultySetting)
    {
        //Reset stuff that might have gotten messed up in last game
        waveInProgress = false;
        enemySpawningInProgress = false;
        playerDefeat = false;
        playerVictory = false;
        
        //Instantiates new UI and stuff from prefabs
        backgroundVideoSystem = FindObjectOfType<BackgroundVideoPlayer>();
        audioManager = FindObjectOfType<AudioManager>();
        // The map prefab must have EnemyTrack on its root; it is placed at the manager's own
        // position, which is also the centre used for mouse mapping.
        enemyTrack = Instantiate(mapData[mapIndex], transform.position, Quaternion.identity).GetComponent<EnemyTrack>();
        towerDefensePostProcessVolume = Instantiate(towerDefensePostProcessVolumePrefab, transform.position, Quaternion.identity).GetComponent<PostProcessVolume>();
        towerDefenseCamera = Instantiate(towerDefenseCameraPrefab, towerDefenseCameraPrefab.transform.position, Quaternion.identity).GetComponent<Camera>();
        Debug.Log("Screen: " + Screen.width + " x " + Screen.height +
                  ", " + towerDefenseCamera.orthographicSize * Screen.width / Screen.height +
                  " x " + towerDefenseCamera.orthographicSize);
        // This must follow the camera creation, because the extents feed both the mouse mapping
        // and the edge checks for placement.
        RecalculateCameraExtents();

        gameDifficulty = difficultySetting;

        activeEnemies = new List<Enemy>();
        inactiveEnemies = new List<Enemy>();
        activeTowers = new List<Tower>();

        activeProjectiles = new List<Projectile>();
        inactiveProjectiles = new List<Projectile>();
        
        // Initialize Player and difficulty settings
        switch (gameDifficulty)
        {
            case GameDifficulty.Easy:
            // Any unlisted difficulty value falls through to the Easy settings.
            default:
                //Initialize Easy settings
                SetPlayerCash(850);
                SetPlayerHealth(200);
                currentWaveIndex = 0;
                break;
            case GameDifficulty.Intermediate:
                //Initialize Intermediate settings
                SetPlayerCash(750);
                SetPlayerHealth(150);
                currentWaveIndex = 0;
                break;
            case GameDifficulty.Hard:
                //Initialize Hard settings
                SetPlayerCash(650);
                SetPlayerHealth(100);
                // Hard starts at the third wave, so waveData needs at least three entries.
                currentWaveIndex = 2;
                break;
        }

        // This comes after the switch because the tip is read from waveData at the starting index
        // chosen there.
        DisplayWaveTipMessage();
        
        // Set last; StartWave, SpawnEnemy and PlaceTower all return early until this is true.
        gameInProgress = true;
        OnGameStarted.Invoke();
    }

    private void RecalculateCameraExtents()
    {
        if (towerDefenseCamera != null)
        {
            // For example, an orthographic size of 5 on a 1920x1080 screen gives extents of about
            // 8.89 by 5.
            cameraExtents = new Vector2(towerDefenseCamera.orthographicSize * Screen.width / Screen.height,
                towerDefenseCamera.orthographicSize);
        }
    }
    
    /// <summary>
    /// StopWave runs first while gameInProgress is still true, since it returns early otherwise.
    /// The list loops reach pooled, deactivated objects, which FindObjectsOfType without arguments
    /// does not return. The scene sweeps then catch active objects that were never tracked. Destroy
    /// is deferred to the end of the frame.
    /// </summary>
    public void StopTowerDefense()
    {
        StopWave();
        Destroy(enemyTrack.gameObject);
        Destroy(towerDefensePostProcessVolume.gameObject);
        Destroy(towerDefenseCamera.gameObject);
        
        //MASS DESTRUCTION!!!
        for (int i = 0; i < activeTowers.Count; i++)
        {
            Destroy(activeTowers[i].gameObject);
        }
        
        for (int i = 0; i < activeProjectiles.Count; i++)
        {
            Destroy(activeProjectiles[i].gameObject);
        }
        for (int i = 0; i < inactiveProjectiles.Count; i++)
        {
            Destroy(inactiveProjectiles[i].gameObject);
        }
        
        for (int i = 0; i < activeEnemies.Count; i++)
        {
            Destroy(activeEnemies[i].gameObject);
        }
        for (int i = 0; i < inactiveEnemies.Count; i++)
        {
            Destroy(inactiveEnemies[i].gameObject);
        }
        
        foreach (Tower tw in FindObjectsOfType<Tower>())
        {
            Destroy(tw.gameObject);
        }
        foreach (Projectile proj in FindObjectsOfType<Projectile>())
        {
            Destroy(proj.gameObject);
        }
        foreach (Enemy enemies in FindObjectsOfType<Enemy>())
        {
            Destroy(enemies.gameObject);
        }
        
        // Listeners of OnGameEnded still see IsGameInProgress return true, because the flag is
        // cleared afterwards.
        OnGameEnded.Invoke();
        gameInProgress = false;
    }

    public bool IsGameInProgress()
    {
        return gameInProgress;
    }

    public int GetMapCount()
    {
        return mapData.Count;
    }
    
    /// <summary>
    /// This call is ignored while a wave runs, after a win or loss, or before a game starts;
    /// currentWaveIndex must index into waveData.
    /// </summary>
    public void StartWave()
    {
        if (IsWaveInProgress() || playerDefeat || playerVictory || !gameInProgress)
        {
            return;
        }
        
        waveCoroutine = WaveCoroutine(waveData[currentWaveIndex]);
        StartCoroutine(waveCoroutine);
        
    }

    /// <summary>
    /// Clearing waveInProgress keeps RemoveActiveEnemy from ending a wave that was stopped;
    /// enemySpawningInProgress is left as it is.
    /// </summary>
    public void StopWave()
    {
        //If the game isn't in progress, don't bother stopping the wave.
        if (!gameInProgress)
        {
            return;
        }
        
        if (waveCoroutine != null)
        {
            StopCoroutine(waveCoroutine);
            waveCoroutine = null;
        }
        waveInProgress = false;
    }

    private IEnumerator WaveCoroutine (EnemyWaveSO currentWave)
    {
        Debug.Log("BEGIN WAVE " + currentWaveIndex);
        
        WaveStart();
        OnWaveStarted.Invoke();

        enemySpawningInProgress = true;

        // The opening pause uses real time and ignores Time.timeScale, while the spawn intervals
        // below use scaled time.
        yield return new WaitForSecondsRealtime(1.5f);
        
        for (int i = 0; i < currentWave.waveEnemyContents.Count; i++)
        {
            // Spawns are spread evenly over the group's duration: for example, a duration of 10
            // with 5 enemies waits 2 after each spawn, including the last one.
            float spawnInterval = currentWave.waveEnemyContents[i].spawnDuration / currentWave.waveEnemyContents[i].enemyQuantity;
            for (int j = 0; j < currentWave.waveEnemyContents[i].enemyQuantity; j++)
            {
                SpawnEnemy(currentWave.waveEnemyContents[i]);
                yield return new WaitForSeconds(spawnInterval);
            }

            // An optional extra pause before the next group starts; a zero delay adds no wait.
            if (currentWave.waveEnemyContents[i].postSpawnDelay != 0)
            {
                yield return new WaitForSeconds(currentWave.waveEnemyContents[i].postSpawnDelay);
            }
        }

        Debug.Log("WAVE " + currentWaveIndex + " ENEMY SPAWNING ENDED");
        enemySpawningInProgress = false;
        
        Debug.Log("TEST END?: " + (activeEnemies.Count <= 0) + ", " + IsWaveInProgress() + ", " + (!EnemiesStillSpawning()));
        // This handles the case where every enemy was removed before spawning finished. Otherwise
        // the last RemoveActiveEnemy call ends the wave.
        if (!ActiveEnemiesRemaining() && IsWaveInProgress() && !EnemiesStillSpawning())
        {
            WaveEnd();
        }
    }

    public bool IsWaveInProgress()
    {
        return waveInProgress;
    }
    
    public int GetCurrentWave()
    {
        //Don't forget that this is an int and Wave numbers start at 1 not 0!
        return currentWaveIndex + 1;
    }

    public int GetTotalWaves()
    {
        return waveData.Count;
    }
    
    /// <summary>
    /// waveInProgress is set before the towers start, so towers placed during the wave start at
    /// once through SpawnTower.
    /// </summary>
    private void WaveStart()
    {
        waveInProgress = true;

        audioManager.PlaySpecialSFX(waveStartClip, 1);
        BeginAllTowerFunctions();
    }

    /// <summary>
    /// The guard stops a wave-end reward and advance after the game was already won or lost.
    /// </summary>
    private void WaveEnd()
    {
        //Don't call this twice if the player gets defeated/won right when the wave ends
        if (playerDefeat || playerVictory)
        {
            return;
        }
        
        Debug.Log("END WAVE " + currentWaveIndex);

        // Reward is (100 + index × 2) × 2; for example, wave index 3 pays 212. It is paid even on
        // the final wave, before Victory.
        AdjustPlayerCash((100 + (currentWaveIndex * 2)) * 2);
        
        waveInProgress = false;
        
        EndAllTowerFunctions();
        OnWaveEnded.Invoke();
        
        //Next wave if possible
        if (currentWaveIndex + 1 >= waveData.Count && playerHealth > 0)
        {
            Victory();
            return;
        }
        else if (playerHealth <= 0)
        {
            Defeat();
            return;
        }
        else
        {
            audioManager.PlaySpecialSFX(waveEndClip, 1);
            // The index only advances when play continues, so the tip below belongs to the next
            // wave.
            currentWaveIndex++;
        }
        DisplayWaveTipMessage();
    }

    /// <summary>
    /// The tip is delivered as mail through the desktop's mail window; waves without a tip send
    /// nothing.
    /// </summary>
    private void DisplayWaveTipMessage()
    {
        if (waveData[currentWaveIndex].waveTipMessage != null)
        {
            desktopManager.mailApplicationWindow.GetComponent<MailWindow>().AddMail(waveData[currentWaveIndex].waveTipMessage);
        }
    }
    
    public EnemyTrack GetEnemyTrack()
    {
        return this.enemyTrack;
    }
    /// <summary>
    /// Only the first start point and end point of the track are used.
    /// </summary>
    public Vector3 GetEnemyTrackStartPoint()
    {
        return enemyTrack.trackStartpoints[0].position;
    }
    public Vector3 GetEnemyTrackEndPoint()
    {
        return enemyTrack.trackEndpoints[0].position;
    }

    /// <summary>
    /// Enemies spawned by a wave always start at the beginning of the track.
    /// </summary>
    private void SpawnEnemy(EnemyWaveSO.EnemySpawnGroup currentESG)
    {
        if (!gameInProgress)
        {
            return;
        }
        
        FinishEnemyInitialization(currentESG.enemyType, 0);
    }
    
    /// <summary>
    /// The public overload lets other code spawn an enemy part way along the track;
    /// trackSpawnProgress becomes the distance it has already travelled.
    /// </summary>
    public void SpawnEnemy(EnemyStatsSO enemyData, float trackSpawnProgress = 0)
    {
        if (!gameInProgress)
        {
            return;
        }
        
        FinishEnemyInitialization(enemyData, trackSpawnProgress);
    }
    
    /// <summary>
    /// A pooled enemy is reactivated and reset to the track start; otherwise a new one is
    /// instantiated there. Either way, the path follower then places it by distanceTravelled.
    /// </summary>
    private void FinishEnemyInitialization(EnemyStatsSO enemyType, float trackSpawnProgress = 0)
    {
        Enemy instantiatedEnemy;
        
        //Check to see if inactive enemies exist to activate before instantiating new ones
        if (inactiveEnemies.Count > 0)
        {
            instantiatedEnemy = inactiveEnemies[0];
            inactiveEnemies.RemoveAt(0);
            
            instantiatedEnemy.gameObject.SetActive(true); // This is critical for inactive enemies
            instantiatedEnemy.transform.position = GetEnemyTrackStartPoint();
            instantiatedEnemy.transform.rotation = Quaternion.identity;
        }
        else
        {
            instantiatedEnemy = Instantiate(enemyPrefab, GetEnemyTrackStartPoint(),
                Quaternion.identity).GetComponent<Enemy>();
        }
        instantiatedEnemy.towerDefenseManager = this;
        instantiatedEnemy.audioManager = audioManager;
        // The enemy is registered as active before Initialize runs.
        AddActiveEnemy(instantiatedEnemy);
        instantiatedEnemy.Initialize(enemyType);

        // The path data is assigned after Initialize, so the requested progress and the current
        // map's path take effect on reused enemies too.
        instantiatedEnemy.enemyPathFollower.distanceTravelled = trackSpawnProgress;
        instantiatedEnemy.enemyPathFollower.pathCreator = enemyTrack.enemyPath;
    }

    private bool EnemiesStillSpawning()
    {
        return enemySpawningInProgress;
    }
    public void AddActiveEnemy(Enemy toAdd)
    {
        activeEnemies.Add(toAdd);
    }
    /// <summary>
    /// The enemy is deactivated and pooled, not destroyed, and the wave ends here if it was the
    /// last one and spawning is over.
    /// </summary>
    public void RemoveActiveEnemy(Enemy toRemove)
    {
        activeEnemies.Remove(toRemove);
        
        //Leave inactive for possible re-use
        inactiveEnemies.Add(toRemove);
        toRemove.gameObject.SetActive(false);

        if (!ActiveEnemiesRemaining() && IsWaveInProgress() && !EnemiesStillSpawning())
        {
            WaveEnd();
        }
    }

    /// <summary>
    /// Prunes destroyed entries and deactivated entries before counting. Deactivated entries move
    /// to the pool without duplicates, and i-- keeps the loop on the element that shifted into the
    /// removed slot. Returns whether any active enemy is left.
    /// </summary>
    private bool ActiveEnemiesRemaining()
    {
        for (int i = 0; i < activeEnemies.Count; i++)
        {
            if (activeEnemies[i] == null)
            {
                activeEnemies.RemoveAt(i);
                i--;
                continue;
            }
            if (!activeEnemies[i].gameObject.activeInHierarchy)
            {
                if (!inactiveEnemies.Contains(activeEnemies[i]))
                {
                    inactiveEnemies.Add(activeEnemies[i]);
                }
                activeEnemies.RemoveAt(i);
                i--;
            }
        }
        
        if (activeEnemies.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The stored position is what selection, zone lookups and placement use, so this must be
    /// called whenever the mouse moves.
    /// </summary>
    public void SetLocalMousePosition(Vector2 desktopMousePosition, Vector2 windowPosition, Vector2 windowDimensions)
    {
        towerDefenseMousePosition = ConvertToTDCoordinates(desktopMousePosition, windowPosition, windowDimensions);
    }
    public Vector2 GetLocalMousePosition()
    {
        return towerDefenseMousePosition;
    }

    /// <summary>
    /// The window's rectangle in screen pixels is mapped onto the camera view centred on the
    /// manager. For example, with the window at x 100, width 640 and scale 1.5 (960 px), a mouse at
    /// x 580 lies halfway and maps to transform.position.x.
    /// </summary>
    private Vector2 ConvertToTDCoordinates(Vector2 desktopMousePosition, Vector2 windowPosition, Vector2 windowDimensions)
    {
        //Get scaled window dimensions relative to the screen
        Vector2 scaledWindowDimensions = windowDimensions * resolutionScaleFactor;
        
        //Map virtual pixel coordinates to TD coordinates
        return new Vector2(
            Map(desktopMousePosition.x, windowPosition.x, windowPosition.x + scaledWindowDimensions.x, transform.position.x - cameraExtents.x, transform.position.x + cameraExtents.x),
            Map(desktopMousePosition.y, windowPosition.y, windowPosition.y + scaledWindowDimensions.y, transform.position.y - cameraExtents.y, transform.position.y + cameraExtents.y)
        );
    }

    /// <summary>
    /// Linear remap from one range to another, e.g. Map(5, 0, 10, -1, 1) returns 0.
    /// </summary>
    float Map(float value, float from, float to, float from2, float to2)
    {
        return (value - from) * (to2 - from2) / (to - from) + from2;
    }

    private void BeginAllTowerFunctions()
    {
        for (int i = 0; i < activeTowers.Count; i++)
        {
            activeTowers[i].BeginTowerFunctions();
        }
    }

    private void EndAllTowerFunctions()
    {
        for (int i = 0; i < activeTowers.Count; i++)
        {
            activeTowers[i].EndTowerFunctions();
        }
    }

    public bool TowerExistsAtCurrentMousePosition()
    {
        // The mask is built from the layer named "Tower", so tower colliders must be on that
        // layer.
        Collider2D check = Physics2D.OverlapPoint(towerDefenseMousePosition,
            (1 << LayerMask.NameToLayer("Tower")));

        return check != null;
    }

    /// <summary>
    /// True if any tower collider lies within range of the mouse position; placement uses the
    /// footprint as the range.
    /// </summary>
    public bool TowerExistsAroundCurrentMousePosition(float range)
    {
        Collider2D check = Physics2D.OverlapCircle(towerDefenseMousePosition, range,
            (1 << LayerMask.NameToLayer("Tower")));

        return check != null;
    }

    public Tower GetTowerAtCurrentMousePosition()
    {
        Collider2D check = Physics2D.OverlapPoint(towerDefenseMousePosition,
            (1 << LayerMask.NameToLayer("Tower")));
        if (check != null)
        {
            return check.GetComponent<Tower>();
        }
        return null;
    }
    
    /// <summary>
    /// Only the first zone found under the point counts; with no zone, Default is returned.
    /// </summary>
    public TowerPlacementZone.TPZType GetTowerPlacementZoneTypeAtCurrentMousePosition()
    {
        Collider2D check = Physics2D.OverlapPoint(towerDefenseMousePosition,
            (1 << LayerMask.NameToLayer("TowerPlacementZone")));
        if (check != null)
        {
            return check.GetComponent<TowerPlacementZone>().towerPlaceMentZoneType;
        }
        
        //If no appropriate zones are found return the default Type
        return TowerPlacementZone.TPZType.Default;
    }

    /// <summary>
    /// Returns false if any zone around the mouse position doesn't match the given type; true if all match or none is found
    /// </summary>
    public bool GetTowerPlacementZoneTypesAroundCurrentMousePositionMatchesType(TowerPlacementZone.TPZType tpzMatchType, float range)
    {
        // If no zones overlap, the array is empty and the method returns true.
        Collider2D[] check = Physics2D.OverlapCircleAll(towerDefenseMousePosition, range,
            (1 << LayerMask.NameToLayer("TowerPlacementZone")));
        if (check != null)
        {
            for (int i = 0; i < check.Length; i++)
            {
                if (check[i].GetComponent<TowerPlacementZone>().towerPlaceMentZoneType != tpzMatchType)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Cash is checked and deducted before instantiation; on failure nothing is spawned and false
    /// is returned. A tower placed during a wave starts working at once, because
    /// BeginAllTowerFunctions only runs at wave start.
    /// </summary>
    private bool SpawnTower(TowerStatsSO towerType, Vector3 position)
    {
        //Check to see if player has enough cash first
        if (playerCash < towerType.towerCost)
        {
            Debug.LogWarning("Player doesn't have enough cash to purchase tower!");
            return false;
        }
        //Deduct cash
        AdjustPlayerCash(-towerType.towerCost);
        
        GameObject ptp = towerPrefabs[0];
        
        if (towerType is AttackTowerStatsSO)
        {
            ptp = towerPrefabs[0];
        }
        else if (towerType is CashGenerationTowerStatsSO)
        {
            ptp = towerPrefabs[1];
        }
        else if (towerType is SupportTowerStatsSO)
        {
            ptp = towerPrefabs[2];
        }
            
        Tower instantiatedTower = Instantiate(ptp, position,
            Quaternion.identity).GetComponent<Tower>();
        activeTowers.Add(instantiatedTower);
        
        instantiatedTower.towerDefenseManager = this;
        instantiatedTower.audioManager = audioManager;
        instantiatedTower.Initialize(towerType);

        if (IsWaveInProgress())
        {
            instantiatedTower.BeginTowerFunctions();
        }
        OnTowerPlaced.Invoke();
        instantiatedTower.TowerPlaced();
        return true;
    }

    /// <summary>
    /// Returns the last tower added to activeTowers; the list must not be empty.
    /// </summary>
    public Tower GetNewestTower()
    {
        return activeTowers[activeTowers.Count - 1];
    }

    /// <summary>
    /// Clicking the tower that is already selected deselects it and selects it again, raising
    /// OnTowerSelected.
    /// </summary>
    public bool SelectTowerAtMouseCursor()
    {
        //Check to see if a tower is where the player clicked. If so, handle a few cases:
        //      There is no current tower, set current tower to clicked tower
        //      There is a current tower but it isn't the same as the clicked tower, deselect current value and set current tower to clicked tower
        if (TowerExistsAtCurrentMousePosition())
        {
            if (currentlySelectedTower != null)
            {
                currentlySelectedTower.DeselectTower();
            }
            currentlySelectedTower = GetTowerAtCurrentMousePosition();
            currentlySelectedTower.SelectTower();
            OnTowerSelected.Invoke();
            return true;
        }
        //If there isn't a tower where the player clicked, deselect the current tower
        else
        {
            if (currentlySelectedTower != null)
            {
                currentlySelectedTower.DeselectTower();
            }
            currentlySelectedTower = null;
            OnTowerDeselected.Invoke();
            return false;
        }
    }

    public Tower GetSelectedTower()
    {
        return currentlySelectedTower;
    }
    
    /// <summary>
    /// The refund is 75% of the current stats' towerCost, truncated; for example, a cost of 150
    /// returns 112. The selection is cleared even when a different tower was selected.
    /// </summary>
    public void SellTower(Tower toSell)
    {
        Debug.Log("TS: " + toSell.gameObject.name, toSell.gameObject);
        toSell.EndTowerFunctions();
        toSell.TowerRemoved();
        activeTowers.Remove(toSell);
        AdjustPlayerCash((int)((toSell.GetTowerData().GetCurrentTowerStats().towerCost) * 0.75f));
        
        Destroy(toSell.gameObject);
        currentlySelectedTower = null;
        OnTowerRemoved.Invoke();
    }

    /// <summary>
    /// Checks run in order and return at the first failure: no tower type chosen, mouse outside the
    /// game window, too close to the path, beyond the view edges, overlapping a tower, or on a zone
    /// of a different type.
    /// </summary>
    public bool IsValidTowerPlacementLocation()
    {
        //This means there is no tower type to place!
        if (placementTowerType == null)
        {
            return false;
        }

        bool validPlacement = true;
        //First check the board state:
        validPlacement &= gameViewPort.IsMouseOverGameWindow();
        if (!validPlacement)
        {
            return validPlacement;
        }
        //Will use mouse pos for placement position, need to check:
        // Distance from path
        validPlacement &= (Vector3.Distance(towerDefenseMousePosition, enemyTrack.enemyPath.path.GetClosestPointOnPath(towerDefenseMousePosition.WithZ(0))) > (placementTowerType.sizeFootprint + enemyTrack.trackWidth));
        if (!validPlacement)
        {
            return validPlacement;
        }
        // Not too close to edges of world          
        validPlacement &= (towerDefenseMousePosition.x - placementTowerType.sizeFootprint >= -cameraExtents.x && towerDefenseMousePosition.x + placementTowerType.sizeFootprint <= cameraExtents.x);
        if (!validPlacement)
        {
            return validPlacement;
        }
        validPlacement &= (towerDefenseMousePosition.y - placementTowerType.sizeFootprint >= -cameraExtents.y && towerDefenseMousePosition.y + placementTowerType.sizeFootprint <= cameraExtents.y);
        if (!validPlacement)
        {
            return validPlacement;
        }
        // Not too close to other towers
        validPlacement &= !TowerExistsAroundCurrentMousePosition(placementTowerType.sizeFootprint);
        if (!validPlacement)
        {
            return validPlacement;
        }
        // Not on invalid placement areas
        validPlacement &= GetTowerPlacementZoneTypesAroundCurrentMousePositionMatchesType(placementTowerType.placementZoneType, placementTowerType.sizeFootprint);

        return validPlacement;
    }

    /// <summary>
    /// The chosen type is held for one placement; PlaceTower clears it after it tries to spawn the
    /// tower.
    /// </summary>
    public void SetPlacementTowerType(TowerStatsSO ptt)
    {
        placementTowerType = ptt;
    }

    /// <summary>
    /// On an invalid spot the tower type stays chosen so the player can try again. Once a spawn is
    /// attempted, the type is cleared even if the player lacked the cash.
    /// </summary>
    public bool PlaceTower()
    {
        if (!gameInProgress)
        {
            return false;
        }
        //This means there is no tower type to place!
        if (placementTowerType == null)
        {
            Debug.LogWarning("No placement tower type selected!");
            return false;
        }
        
        if (IsValidTowerPlacementLocation())
        {
            bool placed = SpawnTower(placementTowerType, towerDefenseMousePosition);
            
            //Deselect current placement tower type
            placementTowerType = null;
            return placed;
        }
        return false;
    }
    
    
    public void AddActiveProjectile(Projectile toAdd)
    {
        activeProjectiles.Add(toAdd);
    }
    
    /// <summary>
    /// Retired projectiles are deactivated and pooled, not destroyed.
    /// </summary>
    public void RemoveActiveProjectile(Projectile toRemove)
    {
        activeProjectiles.Remove(toRemove);
        
        inactiveProjectiles.Add(toRemove);
        toRemove.gameObject.SetActive(false);
    }

    /// <summary>
    /// A negative balance is only logged; it is not clamped or undone.
    /// </summary>
    public void AdjustPlayerCash(int amount)
    {
        playerCash += amount;
        OnPlayerCashChanged.Invoke();
        
        if (playerCash < 0)
        {
            Debug.LogError("Player spent more cash than they had. This shouldn't happen.");
        }
    }

    private void SetPlayerCash(int value)
    {
        playerCash = value;
        OnPlayerCashChanged.Invoke();

        if (playerCash < 0)
        {
            Debug.LogError("Player has negative cash. This shouldn't happen.");
        }
    }

    /// <summary>
    /// Damage equals the enemy's GetTotalHealthOfHierarchy value. If that damage causes defeat, the
    /// teardown in Defeat runs before the sound plays and the enemy is destroyed.
    /// </summary>
    public void DamagePlayer(Enemy enemy)
    {
        AdjustPlayerHealth(-enemy.GetTotalHealthOfHierarchy());
        audioManager.PlaySFX(takeDamageClip, AudioManager.SFXCategory.UI, 1);
        OnPlayerHealthDamaged.Invoke();
        enemy.DestroyEnemy();
    }
    
    /// <summary>
    /// Health is clamped at zero, and further damage is ignored once it reaches zero. For example,
    /// 10 health and -25 becomes -15, then 0, then Defeat.
    /// </summary>
    private void AdjustPlayerHealth(int amount)
    {
        //Don't allow further damage when player is at or below 0
        if (playerHealth <= 0 && amount < 0) //e.g. reducing health
        {
            return;
        }
        
        playerHealth += amount;
        OnPlayerHealthChanged.Invoke();

        //End game if player dies
        if (playerHealth <= 0)
        {
            playerHealth = 0;
            Defeat();
        }
    }
    
    /// <summary>
    /// Unlike AdjustPlayerHealth, this sets the value without checking for defeat.
    /// </summary>
    private void SetPlayerHealth(int value)
    {
        playerHealth = value;
        OnPlayerHealthChanged.Invoke();
    }

    /// <summary>
    /// The outcome flags make Victory and Defeat mutually exclusive and one-shot; teardown runs
    /// after OnVictory.
    /// </summary>
    private void Victory()
    {
        if (playerDefeat || playerVictory)
        {
            return;
        }
        Debug.Log("PLAYER WINS");
        playerVictory = true;

        audioManager.PlaySpecialSFX(victoryClip, 1);
        
        OnVictory.Invoke();
        
        StopTowerDefense();
    }

    /// <summary>
    /// Towers are stopped and the wave coroutine is halted before teardown; StopTowerDefense then
    /// calls StopWave again, which finds no coroutine left.
    /// </summary>
    private void Defeat()
    {
        //Don't call this twice if the player gets defeated/won right when the wave ends
        if (playerDefeat || playerVictory)
        {
            return;
        }
        
        Debug.Log("PLAYER LOSES");
        playerDefeat = true;

        EndAllTowerFunctions();
        audioManager.PlaySpecialSFX(defeatClip, 1);
        
        OnDefeat.Invoke();
        
        StopWave();
        StopTowerDefense();
    }
    
    /// <summary>
    /// Assigned in Awake by the first manager that wakes.
    /// </summary>
    public static TowerDefenseManager instance;
}
