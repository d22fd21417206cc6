/*
 * Builds the game's data in code in one call to Create: projectiles, towers, enemies, waves, the
 * tutorial mails, a mixer and a cursor texture. Create runs the Create* steps in order. Each step
 * stores its results in public fields that later steps read, so towers take the projectile fields
 * and waves take the enemy fields. Sprites and clips come from two caches keyed by name, so every
 * request for the same name, from here or from ScenePrefabs, gets the same object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

// The assets the editor held, made in code: blank sprites, clips and cursor texture, the audio mixer,
// and the ScriptableObjects of the game (projectiles, towers, enemies, waves and mails)
public class GameData
{
    [Header("Sound and Cursor")]
    public AudioMixer audioMixer;
    public Texture2D hoverHand;

    [Header("Projectiles")]
    public ProjectileStatsSO bitProjectile;
    public ProjectileStatsSO seekerProjectile;
    public ProjectileStatsSO blastProjectile;
    public ProjectileStatsSO clusterProjectile;

    [Header("Towers")]
    public List<TowerStatsSO> towers;
    // The towers of each store page but the all page, by page name
    public Dictionary<string, List<TowerStatsSO>> storePages;

    [Header("Enemies and Waves")]
    public EnemyStatsSO worm;
    public EnemyStatsSO trojan;
    public EnemyStatsSO rootkit;
    public List<EnemyWaveSO> waves;

    [Header("Mails")]
    public MailObject[] introduction;
    // The tips of each application window, by window name
    public Dictionary<string, MailObject[]> windowTips;

    /// <summary>
    /// Cache behind GetSprite: one Sprite per name, made on first request and never removed.
    /// </summary>
    private Dictionary<string, Sprite> sprites;
    private Dictionary<string, AudioClip> clips;

    public static GameData Create()
    {
        GameData data = new GameData();
        // Both caches must exist before the first Create* step, because every projectile and tower
        // calls GetSprite or GetClip.
        data.sprites = new Dictionary<string, Sprite>();
        data.clips = new Dictionary<string, AudioClip>();
        data.audioMixer = new AudioMixer { name = "MainMixer" };
        data.hoverHand = new Texture2D(32, 32) { name = "HoverHand" };

        // Order matters: CreateTowers reads the projectile fields and CreateWaves reads worm,
        // trojan and rootkit, so running either earlier would store null references. CreateMails
        // can go anywhere, since MakeMail is static.
        data.CreateProjectiles();
        data.CreateTowers();
        data.CreateEnemies();
        data.CreateMails();
        data.CreateWaves();
        return data;
    }

    #region Placeholders
    // A blank sprite named after what it stands for, one per name
    public Sprite GetSprite(string spriteName)
    {
        // A first request adds a new Sprite and later ones return that same instance. So the Bit
        // projectile and the projectile prefab, both asking for "Bit", share one sprite. A null
        // name throws from the dictionary.
        if (!sprites.ContainsKey(spriteName))
        {
            sprites.Add(spriteName, new Sprite { name = spriteName });
        }
        return sprites[spriteName];
    }

    // A blank audio clip named after what it stands for, one per name
    public AudioClip GetClip(string clipName)
    {
        if (!clips.ContainsKey(clipName))
        {
            clips.Add(clipName, new AudioClip { name = clipName });
        }
        return clips[clipName];
    }
    #endregion

    #region Projectiles
    private void CreateProjectiles()
    {
        // After the attack type come damage, pierce, flight speed and lifespan, in
        // MakeProjectile's order. For example, Bit does 1 damage, pierces 1, flies at 12 and lasts
        // 0.4.
        bitProjectile = MakeProjectile("Bit", ProjectileStats.AttackType.DirectDumbfire, 1, 1, 12f, 0.4f);
        seekerProjectile = MakeProjectile("Seeker", ProjectileStats.AttackType.DirectEnemySeeking, 1, 2, 6f, 1.2f);
        // Type-specific ranges are set after the factory call, which leaves them at their
        // defaults. Only the seeker gets a search range and only the blast an area range.
        seekerProjectile.maxEnemySearchRange = 3f;
        blastProjectile = MakeProjectile("Blast", ProjectileStats.AttackType.AOE, 2, 1, 8f, 0.8f);
        blastProjectile.aoeDamageRange = 1.5f;

        // Bursts into three bits when it hits or expires
        clusterProjectile = MakeProjectile("Cluster", ProjectileStats.AttackType.DirectDumbfire, 1, 1, 8f, 0.6f);
        // This replaces the empty list MakeProjectile made. The three entries are one
        // bitProjectile object, so a change to Bit's stats reaches every child.
        clusterProjectile.childProjectiles = new List<ProjectileStatsSO> { bitProjectile, bitProjectile, bitProjectile };
        clusterProjectile.multipleProjectileSpreadAngle = 90f;
    }

    private ProjectileStatsSO MakeProjectile(string projectileName, ProjectileStats.AttackType attackType, int damage, int pierceAmount, float flightSpeed, float lifeSpan)
    {
        // Each projectile gets its own empty attribute and child lists, so adding to one never
        // touches another.
        ProjectileStatsSO projectile = ScriptableObject.CreateInstance<ProjectileStatsSO>();
        projectile.name = projectileName;
        projectile.projectileName = projectileName;
        projectile.projectileSprite = GetSprite(projectileName);
        projectile.projectileColor = Color.white;
        projectile.projectileMovementRotation = true;
        projectile.projectileAttributes = new List<DamageAttribute>();
        projectile.attackType = attackType;
        projectile.childProjectiles = new List<ProjectileStatsSO>();
        projectile.damage = damage;
        projectile.pierceAmount = pierceAmount;
        projectile.flightSpeed = flightSpeed;
        projectile.lifeSpan = lifeSpan;
        return projectile;
    }
    #endregion

    #region Towers
    private void CreateTowers()
    {
        // The last two numbers are action delay then range; for example, Firewall has delay 0.5,
        // range 2.5 and cost 250.
        AttackTowerStatsSO firewall = MakeAttackTower("Firewall", "Fires bits at the first virus in range.", 250,
            AttackTowerStats.AimType.TowardsEnemy, bitProjectile, 0.5f, 2.5f);

        AttackTowerStatsSO cursorCannon = MakeAttackTower("Cursor Cannon", "Fires cluster shots at the mouse pointer; they burst into three bits.", 600,
            AttackTowerStats.AimType.AtMousePosition, clusterProjectile, 1f, 3f);

        AttackTowerStatsSO packetStorm = MakeAttackTower("Packet Storm", "Sends seeking packets in every direction.", 500,
            AttackTowerStats.AimType.Radial, seekerProjectile, 0.8f, 2.5f);
        // MakeAttackTower leaves numProjectiles unset, so the other attack towers keep the type's
        // default.
        packetStorm.numProjectiles = 8;

        AttackTowerStatsSO logicBomb = MakeAttackTower("Logic Bomb", "Lobs blasts at its aim location (numpad minus sets it to the mouse).", 450,
            AttackTowerStats.AimType.AtLocation, blastProjectile, 0.8f, 3f);

        AttackTowerStatsSO antivirusScanner = MakeAttackTower("Antivirus Scanner", "Zaps the first virus in range directly; sees stealthy rootkits.", 400,
            AttackTowerStats.AimType.AtEnemy, bitProjectile, 0.6f, 2.5f);
        // This relies on the fresh towerAttributes list from MakeAttackTower. Rootkit's
        // enemyAttributes holds the same DamageAttribute.Stealth value.
        antivirusScanner.towerAttributes.Add(DamageAttribute.Stealth);

        // Non-attack towers call SetTowerStats directly, so they get no projectile, aim or target
        // settings.
        CashGenerationTowerStatsSO cryptoRig = ScriptableObject.CreateInstance<CashGenerationTowerStatsSO>();
        SetTowerStats(cryptoRig, "Crypto Rig", "Mines 20 ByteCoins every 2 seconds of a round.", 350, 2f, 1.5f);
        cryptoRig.cashAmount = 20;

        SupportTowerStatsSO overclocker = ScriptableObject.CreateInstance<SupportTowerStatsSO>();
        SetTowerStats(overclocker, "Overclocker", "Makes towers in its range act faster, reach further and mine more.", 300, 1f, 2f);
        overclocker.actionDelayMod = 0.8f;
        overclocker.towerRangeMod = 0.5f;
        overclocker.cashAmountMod = 5;
        overclocker.towerAttributesMod = new List<DamageAttribute>();
        overclocker.projectileAttributesMod = new List<DamageAttribute>();

        // Each of the seven towers also sits in exactly one store page below.
        towers = new List<TowerStatsSO> { firewall, cursorCannon, packetStorm, logicBomb, antivirusScanner, cryptoRig, overclocker };
        storePages = new Dictionary<string, List<TowerStatsSO>>
        {
            { "SingleTargetPage", new List<TowerStatsSO> { firewall, cursorCannon } },
            { "AoePage", new List<TowerStatsSO> { packetStorm, logicBomb } },
            { "ElementalPage", new List<TowerStatsSO> { antivirusScanner } },
            { "SupportPage", new List<TowerStatsSO> { cryptoRig, overclocker } }
        };
    }

    /// <summary>
    /// Shared attack-tower setup: common stats first, then rotation, TargetType.First and an empty
    /// attribute list. The projectile is held by reference, so Firewall and Antivirus Scanner share
    /// one bitProjectile.
    /// </summary>
    private AttackTowerStatsSO MakeAttackTower(string towerName, string description, int cost, AttackTowerStats.AimType aimType, ProjectileStatsSO projectile, float actionDelay, float range)
    {
        AttackTowerStatsSO tower = ScriptableObject.CreateInstance<AttackTowerStatsSO>();
        SetTowerStats(tower, towerName, description, cost, actionDelay, range);
        tower.towerTargetRotation = true;
        tower.aimType = aimType;
        tower.targetType = AttackTowerStats.TargetType.First;
        tower.towerAttributes = new List<DamageAttribute>();
        tower.projectileType = projectile;
        return tower;
    }

    private void SetTowerStats(TowerStatsSO tower, string towerName, string description, int cost, float actionDelay, float range)
    {
        tower.name = towerName;
        tower.towerName = towerName;
        tower.towerDescription = description;
        // Asset names drop the spaces from the tower name: "Cursor Cannon" looks up sprite
        // "CursorCannon" and clip "CursorCannonSound". Names differing only by spaces would share
        // both.
        tower.towerSprite = GetSprite(towerName.Replace(" ", ""));
        tower.towerColor = Color.white;
        tower.sizeFootprint = 0.4f;
        tower.actionDelay = actionDelay;
        tower.towerRange = range;
        tower.actionSound = GetClip(towerName.Replace(" ", "") + "Sound");
        tower.towerCost = cost;
        tower.placementZoneType = TowerPlacementZone.TPZType.Default;
    }
    #endregion

    #region Enemies and Waves
    private void CreateEnemies()
    {
        worm = MakeEnemy("Worm", 3, 2.5f);
        trojan = MakeEnemy("Trojan", 6, 2f);
        // The same worm object is added twice, giving the trojan two worm entries in its own fresh
        // list.
        trojan.childEnemies.Add(worm);
        trojan.childEnemies.Add(worm);
        rootkit = MakeEnemy("Rootkit", 4, 3f);
        rootkit.enemyAttributes.Add(DamageAttribute.Stealth);
    }

    private EnemyStatsSO MakeEnemy(string enemyName, int health, float speed)
    {
        EnemyStatsSO enemy = ScriptableObject.CreateInstance<EnemyStatsSO>();
        enemy.name = enemyName;
        enemy.health = health;
        enemy.speed = speed;
        enemy.enemyAttributes = new List<DamageAttribute>();
        enemy.childEnemies = new List<EnemyStatsSO>();
        return enemy;
    }

    private void CreateWaves()
    {
        // MakeGroup takes type, quantity, spawn duration and post-spawn delay. For example, Wave2
        // holds six worms over 4 with delay 1, then two trojans over 2 with delay 0. In every wave
        // only the last group has delay 0.
        waves = new List<EnemyWaveSO>
        {
            MakeWave("Wave1", "Round 1: Worms", "Worms are weak and slow. One Firewall near the path handles them.",
                MakeGroup(worm, 5, 5f, 0f)),
            MakeWave("Wave2", "Round 2: Trojans", "Trojans release two worms when destroyed. Cover the rest of the path.",
                MakeGroup(worm, 6, 4f, 1f), MakeGroup(trojan, 2, 2f, 0f)),
            MakeWave("Wave3", "Round 3: Rootkits", "Rootkits are stealthy: only an Antivirus Scanner can see them.",
                MakeGroup(worm, 8, 6f, 1f), MakeGroup(trojan, 4, 4f, 1f), MakeGroup(rootkit, 4, 3f, 0f)),
            MakeWave("Wave4", "Round 4: Final push", "Everything at once. Overclockers speed up nearby towers and Crypto Rigs pay for more.",
                MakeGroup(worm, 10, 6f, 1f), MakeGroup(trojan, 6, 5f, 1f), MakeGroup(rootkit, 5, 3f, 0f))
        };
    }

    private EnemyWaveSO MakeWave(string waveName, string tipSubject, string tipBody, params EnemyWaveSO.EnemySpawnGroup[] groups)
    {
        EnemyWaveSO wave = ScriptableObject.CreateInstance<EnemyWaveSO>();
        wave.name = waveName;
        // Copies the params array into a new list, and gives each wave its own tip mail from
        // "Threat Intelligence".
        wave.waveEnemyContents = new List<EnemyWaveSO.EnemySpawnGroup>(groups);
        wave.waveTipMessage = MakeMail("Threat Intelligence", tipSubject, tipBody);
        return wave;
    }

    private static EnemyWaveSO.EnemySpawnGroup MakeGroup(EnemyStatsSO enemyType, int quantity, float spawnDuration, float postSpawnDelay)
    {
        return new EnemyWaveSO.EnemySpawnGroup
        {
            enemyType = enemyType,
            enemyQuantity = quantity,
            spawnDuration = spawnDuration,
            postSpawnDelay = postSpawnDelay
        };
    }
    #endregion

    #region Mails
    private void CreateMails()
    {
        introduction = new MailObject[]
        {
            MakeMail("ByteOS Admin", "Welcome to ByteOS", "Welcome aboard, miner. The icons on the left open your applications."),
            MakeMail("Byte Coin Miner Support", "Mining 101", "Open Software Siege and the Byte Coin Miner, pick an algorithm and a difficulty, then press Start."),
            MakeMail("IT Security", "Virus alert", "Viruses are attacking miners. Buy towers in the Dark Tower Market and drag them onto Software Siege.")
        };

        windowTips = new Dictionary<string, MailObject[]>
        {
            { "SoftwareSiegeApplication", new MailObject[]
                {
                    MakeMail("Software Siege", "Your network", "Software Siege shows your mining network. Keep the viruses from reaching the end of the path."),
                    MakeMail("Software Siege", "Mining started", "Viruses walk the path from start to end. Towers placed near it stop them.")
                }
            },
            { "DarkTowerMarketApplication", new MailObject[]
                {
                    MakeMail("Dark Tower Market", "Shopping", "Drag a tower from the market onto Software Siege to buy it. Green prices are affordable.")
                }
            },
            { "ByteCoinMinerApplication", new MailObject[]
                {
                    MakeMail("Byte Coin Miner", "Setting up", "Pick an algorithm with the arrows and a difficulty, then press Start."),
                    MakeMail("Byte Coin Miner", "Rounds", "Press Start Next Round when ready. 2x speeds mining up.")
                }
            },
            { "SettingsApplication", new MailObject[]
                {
                    MakeMail("Settings", "Your settings", "Set the resolution, the graphics quality and the volumes here, or turn tutorial mail off.")
                }
            },
            { "TowerAnalysisApplication", new MailObject[]
                {
                    MakeMail("Tower Analysis", "Analysis", "Click a tower in Software Siege to see its kills, earnings and value. Selling it pays back 75%.")
                }
            }
        };
    }

    private static MailObject MakeMail(string from, string subject, string body)
    {
        // Each mail is named by its subject, so two mails with the same subject share a name but
        // stay separate objects.
        MailObject mail = ScriptableObject.CreateInstance<MailObject>();
        mail.name = subject;
        mail.toText = "Miner";
        mail.fromText = from;
        mail.subjectText = subject;
        mail.bodyText = body;
        return mail;
    }
    #endregion
}
