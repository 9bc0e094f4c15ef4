/*
 * Keeps the game's persistent state and shared data in one component. On Awake it builds three
 * save-file paths and loads settings, lifetime scores and player progress from binary files, using
 * a fresh object whenever a read returns null. It then loads every sound clip from Resources
 * folders, applies the saved volume and language, and passes itself to the CanvasManager. During
 * play, SaveScore folds each match result into the scores and player objects and writes all three
 * files. Purchases, codex unlocks and cheats change the same objects in memory and reach disk on
 * the next SaveStuff call, for example when the application is paused. Static methods map enemy,
 * boss and weapon types to fixed stat objects, instance methods use rngesus to pick random death
 * clips, and the two boss item slots raise an event when the necklace is equipped outside blind
 * mode.
 */
using System;
using System.Linq;
using UnityEngine;
using static Classes;
using TMPro;
using static Translator;

public class DataManager : MonoBehaviour
{

    /// <summary>
    /// Master volume held in a static, so it is shared by every instance. The getter returns the
    /// cached s_volume, not AudioListener.volume, so a change made directly on the listener
    /// elsewhere is not reflected here.
    /// </summary>
    public static float Volume
    {
        get 
        { 
            return s_volume; 
        }
        set 
        {
            s_volume = value;
            // AudioListener.volume scales all audio output, so assigning Volume is how a loaded or
            // changed level actually takes effect.
            AudioListener.volume = value;
        }
    }

    /// <summary>
    /// Backing value for Volume, starting at full volume (1) until Awake assigns the saved setting.
    /// Writing this field directly skips the AudioListener update in the setter.
    /// </summary>
    static float s_volume = 1f;

    /// <summary>
    /// static float from 0 to 1, used to configure how loud the music should be
    /// </summary>
    public static float MusicVolume;
    /// <summary>
    /// static enum used to determine the language of the UI
    /// </summary>
    public static Language language;
    public TMP_FontAsset dyslexicFontTMP, ArialTMP;

    /// <summary>
    /// Used by EnemyDeathSound and BossDeathSound to pick one clip among the variants. It must be
    /// non-null before either method runs, since both call Next on it without checking.
    /// </summary>
    public System.Random rngesus;

    /// <summary>
    /// Save file locations, built in Awake from Application.persistentDataPath. They are null until
    /// Awake runs, so LoadGeneralStuff and SaveStuff depend on Awake having executed first.
    /// </summary>
    private string settingsPath;
    private string scoresPath;
    private string playerthingsPath;

    // Called before Start (by Unity per se)
    private void Awake()
    {
        // Cache Paths
        settingsPath = Application.persistentDataPath + "/data/settings.bin";
        scoresPath = Application.persistentDataPath + "/data/scores.bin";
        playerthingsPath = Application.persistentDataPath + "/data/things.bin";
        // Must run before the settings reads below, because settings stays null until
        // LoadGeneralStuff assigns it.
        LoadGeneralStuff();
        /// load Sound Effects
        LoadSounds();
        // Assigned through the Volume property rather than s_volume, so the saved level reaches
        // AudioListener immediately. MusicVolume on the next line is only stored; this class does
        // not apply it to any audio source.
        Volume = settings.Volume;
        MusicVolume = settings.MusicVolume;
        language = settings.language;
        // Instance comes from the static Translator import. It receives the loaded language so UI
        // text matches the saved setting from the first frame.
        Instance.SetLanguage(language);
        /// pass a reference of this class to the CanvasManager
        GameObject.Find("Canvases").GetComponent<CanvasManager>().Init(this);
    }

    // Save everything when the application gets paused
    private void OnApplicationPause(bool pauseStatus)
    {
        // Unity calls this with true when the app is paused or sent to the background and with
        // false on resume. Only the pausing call writes the save files.
        if (pauseStatus)
        {
            SaveStuff();
        }
    }

    ////---PROGRESSION STUFF---////
    public bool ShowLevelUp = false;
    /// <summary>
    /// Set through AddXP's out parameters, together with ShowLevelUp, by SaveScore and the XP
    /// cheats. They keep their values until the next AddXP call overwrites them.
    /// </summary>
    public int levelB4 = 0;
    public int levelAfter = 0;
    
    /// <summary>
    /// These are assigned only in LoadGeneralStuff, so they are null before Awake. SaveStuff
    /// serializes these same objects, so any change made to them in place is persisted by the next
    /// save.
    /// </summary>
    public Settings settings { get; private set; }
    public Scores.GeneralScore scores { get; private set; }
    public PlayerThings things { get; private set; }

    /// <summary>
    /// Reads the three save files and substitutes a new object for each one whose read returns
    /// null, such as on a first launch with no files. Each file is handled on its own, so a missing
    /// scores file does not reset settings or progress.
    /// </summary>
    private void LoadGeneralStuff()
    {
        /// load from file
        var loadedSettings = SaveHelper.ReadFromBinaryFile<Classes.Settings>(settingsPath);
        var loadedScore = SaveHelper.ReadFromBinaryFile<Scores.GeneralScore>(scoresPath);
        var loadedThings = SaveHelper.ReadFromBinaryFile<PlayerThings>(playerthingsPath);

        // Settings gets the same null fallback as the other two, plus a log line, so a reset to
        // default settings shows up in the console.
        if (loadedSettings == null)
        {
            this.settings = new Classes.Settings();
            Debug.Log("Creating a new settings obj cause it couldn't load");
        }
        else
            this.settings = loadedSettings;
        
        /// if it failed to load, then create a new general scores object saved in the data manager
        this.scores = loadedScore != null ? loadedScore : new Scores.GeneralScore();
        
        // A new player starts from PlayerThings constructed with the arguments 0, 100 and 5; what
        // they mean is defined by PlayerThings.
        this.things = loadedThings != null ? loadedThings : new PlayerThings(0,100,5);
    }

    /// <summary>
    /// Copies the static audio and language values back into settings first, because settings is
    /// the object that gets serialized. Without this step the file would keep the values loaded at
    /// startup instead of the current ones. It then writes settings, scores and things in that
    /// order.
    /// </summary>
    public void SaveStuff()
    {
        // Save to settings class
        settings.Volume = Volume;
        settings.MusicVolume = MusicVolume;
        settings.language = language;
        // write the settings, general scores and player things to disk here
        SaveHelper.WriteToBinaryFile(settingsPath, settings);
        SaveHelper.WriteToBinaryFile(scoresPath, scores);
        SaveHelper.WriteToBinaryFile(playerthingsPath, things);
    }

    /// returns if the you beat the current high-score
    public bool IsHiScore(Scores.MatchResult matchScores)
    {
        // The match total is the base points plus ExtraPoints(). Example: 150 scorePoints and 30
        // extra give 180. With a record of 200, Max returns 200, which differs from 180, so the
        // method returns false. With a record of 180, Max returns 180, so a tie also counts as a
        // new record.
        var pointSum = matchScores.scorePoints + matchScores.ExtraPoints();

        /// if the number are equal, then we have a new record
        if (Mathf.Max(pointSum, scores.recordScorePoints) == pointSum) 
        {
            // update record
            scores.recordScorePoints = Mathf.Max(pointSum, scores.recordScorePoints);
            // By this point the record has already been raised to pointSum, so calling this method
            // changes state rather than only checking it. The new record reaches disk only when
            // SaveStuff runs.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Folds one finished match into persistent state. XP and coins go to things; time, kill counts
    /// and coin totals go to scores; the record is raised if reached; and all three files are
    /// written at the end.
    /// </summary>
    public void SaveScore(Scores.MatchResult lastMatchResult)
    {
        /// level stuff
        ShowLevelUp = things.AddXP(lastMatchResult.xpGained, out levelB4, out levelAfter);

        // Coins are added to two totals. things.coins is the spendable balance that Bought deducts
        // from, while scores.allCoins below is a lifetime sum that this class only ever increases.
        things.coins += lastMatchResult.coinsCollected;

        /// save score time
        scores.timePlayed += lastMatchResult.time;
        // Each of these is a running total. The per-type counters and enemiesKilled are each taken
        // from the match result as given, not derived from one another.
        scores.enemiesKilled += lastMatchResult.enemiesKilled;
        scores.corpsesKilled += lastMatchResult.corpsesKilled;
        scores.skeletonsKilled += lastMatchResult.skeletonsKilled;
        scores.spidersKilled += lastMatchResult.spidersKilled;
        scores.vampiresKilled += lastMatchResult.vampiresKilled;
        scores.necromancersKilled += lastMatchResult.necromancersKilled;
        scores.stoneGolemsKilled += lastMatchResult.stoneGolemsKilled;
        scores.impsKilled += lastMatchResult.impsKilled;

        // Bosses have an overall counter and one counter per boss type, and each is copied from
        // its own field of the match result.
        scores.bossesKilled += lastMatchResult.bossesKilled;
        scores.cerberusKilled += lastMatchResult.cerberusKilled;
        scores.basiliskKilled += lastMatchResult.basiliskKilled;

        // Each call counts as exactly one death, so this method must run once per finished run.
        // Calling it twice for the same match doubles every total.
        scores.deaths += 1;
        scores.allCoins += lastMatchResult.coinsCollected;

        // Same record rule as IsHiScore, including ties. If IsHiScore already ran for this match,
        // the record already equals pointSum and this step leaves it unchanged.
        var pointSum = lastMatchResult.scorePoints + lastMatchResult.ExtraPoints();
        
        /// if the number are equal, then we have a new record
        if (Mathf.Max(pointSum, scores.recordScorePoints) == pointSum) 
        {
            // update record
            scores.recordScorePoints = Mathf.Max(pointSum, scores.recordScorePoints);
        }
        // Writes all three files, so every recorded match is saved immediately rather than waiting
        // for a pause.
        SaveStuff();
    }
    
    /// <summary>
    /// Delegates the unlock to things. It is held in memory and persisted by the next SaveStuff
    /// call.
    /// </summary>
    public void UnlockEnemyCodexEntry(EnemyType enemyType)
    {
        things.UnlockEnemyCodex(enemyType);
    }

    /// <summary>
    /// Same as the enemy version, for boss codex entries; it is also saved only by the next
    /// SaveStuff.
    /// </summary>
    public void UnlockBossCodexEntry(BossType bossType)
    {
        things.UnlockBossCodex(bossType);
    }

    /// <summary>
    /// HideInInspector keeps these public fields out of the inspector. LoadSounds fills them at
    /// runtime during Awake, so they are null before that.
    /// </summary>
    [HideInInspector] public AudioClip[] doorNotes;
    [HideInInspector] public AudioClip[] ammoPackSound;
    [HideInInspector] public AudioClip[] healthPackSound;
    [HideInInspector] public AudioClip[] coinSound;
    [HideInInspector] public AudioClip[] packIdleSound;
    [HideInInspector] public AudioClip[] metalOnWall;
    [HideInInspector] public AudioClip[] arrowFlyingSound;
    [HideInInspector] public AudioClip[] arcaneMissileFlyingSound;
    /// <summary>
    /// The three songs are single clips rather than arrays; LoadSounds keeps only the first asset
    /// found in each song folder.
    /// </summary>
    [HideInInspector] public AudioClip noEnemiesSong;
    [HideInInspector] public AudioClip enemiesSong;
    [HideInInspector] public AudioClip bossSong;
    
    // Player Sounds
    [HideInInspector] public AudioClip[] PlayerStepSound;
    [HideInInspector] public AudioClip[] PlayerDamagedSound;
    [HideInInspector] public AudioClip[] PlayerDeathSound;
    [HideInInspector] public AudioClip[] PlayerCantReloadSound;
    [HideInInspector] public AudioClip[] PlayerCrossDoorSound;
    [HideInInspector] public AudioClip[] PlayerFinishLevelSound;
    [HideInInspector] public AudioClip[] PlayerHeartbeatFastSound;
    [HideInInspector] public AudioClip[] PlayerHeartbeatSlowSound;
    [HideInInspector] public AudioClip[] PlayerUseHealthpackSound;
    [HideInInspector] public AudioClip[] PlayerStickOnWallSound;
    [HideInInspector] public AudioClip[] PlayerIxtabsSound;

    // Enemy Sounds
    [HideInInspector] public AudioClip[] CorpseIdleSound;
    [HideInInspector] public AudioClip[] CorpseDeadSound;
    [HideInInspector] public AudioClip[] CorpseDamagedSound;
    [HideInInspector] public AudioClip[] CorpseSpawnedSound;
    [HideInInspector] public AudioClip[] CorpseWalkingSound;

    [HideInInspector] public AudioClip[] SkeletonDamagedSound;
    [HideInInspector] public AudioClip[] SkeletonDeadSound;
    [HideInInspector] public AudioClip[] SkeletonWalkSound;
    [HideInInspector] public AudioClip[] SkeletonDrawSwordSound;
    [HideInInspector] public AudioClip[] SkeletonAttackWithSwordSound;
    [HideInInspector] public AudioClip[] SkeletonBowChargingSound;
    [HideInInspector] public AudioClip[] SkeletonShootArrowSound;

    [HideInInspector] public AudioClip[] SpiderDamagedSound;
    [HideInInspector] public AudioClip[] SpiderDeadSound;
    [HideInInspector] public AudioClip[] SpiderIdleSound;
    [HideInInspector] public AudioClip[] SpiderSpawnedSound;
    [HideInInspector] public AudioClip[] SpiderWalkSound;
    [HideInInspector] public AudioClip[] SpiderShootWebSound;
    [HideInInspector] public AudioClip[] SpiderMeleeSound;

    [HideInInspector] public AudioClip[] StoneGolemDamagedSound;
    [HideInInspector] public AudioClip[] StoneGolemDeadSound;
    [HideInInspector] public AudioClip[] StoneGolemSpawnedSound;
    [HideInInspector] public AudioClip[] StoneGolemWalkSound;
    [HideInInspector] public AudioClip[] StoneGolemMeleeSound;

    [HideInInspector] public AudioClip[] VampireDamagedSound;
    [HideInInspector] public AudioClip[] VampireDeadSound;
    [HideInInspector] public AudioClip[] VampireSpawnedSound;
    [HideInInspector] public AudioClip[] VampireIdleWalkSound;
    [HideInInspector] public AudioClip[] VampireAttackWalkSound;
    [HideInInspector] public AudioClip[] VampireBiteSound;
    [HideInInspector] public AudioClip[] VampireTeleportSound;

    [HideInInspector] public AudioClip[] NecroDamagedSound;
    [HideInInspector] public AudioClip[] NecroDeadSound;
    [HideInInspector] public AudioClip[] NecroSpawnedSound;
    [HideInInspector] public AudioClip[] NecroStartSummonSound;
    [HideInInspector] public AudioClip[] NecroSummonSound;
    [HideInInspector] public AudioClip[] NecroArcaneMissileSound;
    [HideInInspector] public AudioClip[] NecroSiphonBloodSound;

    [HideInInspector] public AudioClip[] ImpLaughSound;
    [HideInInspector] public AudioClip[] ImpDamagedSound;
    [HideInInspector] public AudioClip[] ImpDeadSound;
    [HideInInspector] public AudioClip[] ImpMeleeSound;
    [HideInInspector] public AudioClip[] ImpWalkSound;

    [HideInInspector] public AudioClip[] CerberusBiteSound;
    [HideInInspector] public AudioClip[] CerberusDamagedSound;
    [HideInInspector] public AudioClip[] CerberusDashSound;
    [HideInInspector] public AudioClip[] CerberusDeadSound;
    [HideInInspector] public AudioClip[] CerberusHowlSound;
    [HideInInspector] public AudioClip[] CerberusRoarSound;
    [HideInInspector] public AudioClip[] CerberusSpawnedSound;
    [HideInInspector] public AudioClip[] CerberusWalkSound;

    [HideInInspector] public AudioClip[] BasiliskBiteSound;
    [HideInInspector] public AudioClip[] BasiliskDamagedSound;
    [HideInInspector] public AudioClip[] BasiliskDeadSound;
    [HideInInspector] public AudioClip[] BasiliskIdleSound;
    [HideInInspector] public AudioClip[] BasiliskSpawnedSound;
    [HideInInspector] public AudioClip[] BasiliskWalkSound;

    // Gun Sounds
    [HideInInspector] public AudioClip[] RevolverShootSound;
    [HideInInspector] public AudioClip[] RevolverReloadSound;
    [HideInInspector] public AudioClip[] ShotgunShootSound;
    [HideInInspector] public AudioClip[] ShotgunReloadSound;
    [HideInInspector] public AudioClip[] BowChargingSound;
    [HideInInspector] public AudioClip[] BowReleaseSound;
    [HideInInspector] public AudioClip[] MachinegunShootingSound;
    [HideInInspector] public AudioClip[] MachinegunShootingReloading;
    [HideInInspector] public AudioClip[] SlingshotChargingSound;
    [HideInInspector] public AudioClip[] SlingshotReleasingSound;
    [HideInInspector] public AudioClip[] SpearStabSound;
    [HideInInspector] public AudioClip[] SwordSwingSound;

    /// <summary>
    /// Each Resources.LoadAll call returns every AudioClip under that path inside a Resources
    /// folder, or an empty array if none exist there. A wrong folder name therefore yields an empty
    /// array instead of an error, and the problem only shows when a caller indexes the array.
    /// </summary>
    void LoadSounds()
    {
        /// Load all player sounds
        PlayerStepSound = Resources.LoadAll<AudioClip>("Sounds/Player/StepSound/");
        PlayerDamagedSound = Resources.LoadAll<AudioClip>("Sounds/Player/Damaged/");
        PlayerDeathSound = Resources.LoadAll<AudioClip>("Sounds/Player/Death/");
        PlayerCantReloadSound = Resources.LoadAll<AudioClip>("Sounds/Player/CantReload/");
        PlayerCrossDoorSound = Resources.LoadAll<AudioClip>("Sounds/Player/CrossDoor/");
        PlayerFinishLevelSound = Resources.LoadAll<AudioClip>("Sounds/Player/FinishLevel/");
        PlayerHeartbeatFastSound = Resources.LoadAll<AudioClip>("Sounds/Player/HeartbeatFast/");
        PlayerHeartbeatSlowSound = Resources.LoadAll<AudioClip>("Sounds/Player/HeartbeatSlow/");
        PlayerUseHealthpackSound = Resources.LoadAll<AudioClip>("Sounds/Player/UseHealthpack/");
        PlayerStickOnWallSound = Resources.LoadAll<AudioClip>("Sounds/Player/StickWall/");

        /// Load all enemy sounds
        CorpseIdleSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Corpse/Idle/");
        CorpseDamagedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Corpse/Damaged/");
        CorpseDeadSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Corpse/Dead/");
        CorpseSpawnedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Corpse/Spawned/");
        CorpseWalkingSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Corpse/Walking/");

        SkeletonDamagedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Skeleton/Damaged/");
        SkeletonDeadSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Skeleton/Dead/");
        SkeletonWalkSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Skeleton/Walking/");
        SkeletonDrawSwordSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Skeleton/DrawSword/");
        SkeletonAttackWithSwordSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Skeleton/AttackSword/");
        SkeletonBowChargingSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Skeleton/BowCharging/");
        SkeletonShootArrowSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Skeleton/ShootArrow/");

        SpiderDamagedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Spider/Damaged/");
        SpiderDeadSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Spider/Dead/");
        SpiderIdleSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Spider/Idle/");
        SpiderSpawnedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Spider/Spawned/");
        SpiderWalkSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Spider/Walk/");
        SpiderShootWebSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Spider/ShootWeb/");
        SpiderMeleeSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Spider/Melee/");

        StoneGolemDamagedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/StoneGolem/Damaged/");
        StoneGolemDeadSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/StoneGolem/Dead/");
        StoneGolemSpawnedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/StoneGolem/Spawned/");
        StoneGolemWalkSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/StoneGolem/Walk/");
        StoneGolemMeleeSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/StoneGolem/Melee/");

        VampireDamagedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Vampire/Damaged/");
        VampireDeadSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Vampire/Dead/");
        VampireSpawnedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Vampire/Spawned/");
        VampireIdleWalkSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Vampire/IdleWalk/");
        VampireAttackWalkSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Vampire/AttackWalk/");
        VampireBiteSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Vampire/Bite/");
        VampireTeleportSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Vampire/Teleport/");

        NecroDamagedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Necromancer/Damaged/");
        NecroDeadSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Necromancer/Dead/");
        NecroSpawnedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Necromancer/Spawned/");
        NecroStartSummonSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Necromancer/StartSummon/");
        NecroSummonSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Necromancer/Summon/");
        NecroArcaneMissileSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Necromancer/ArcaneMissile/");
        NecroSiphonBloodSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Necromancer/SiphonBlood/");

        ImpLaughSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Imp/Laugh/");
        ImpDamagedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Imp/Damaged/");
        ImpDeadSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Imp/Dead/");
        ImpMeleeSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Imp/Melee/");
        ImpWalkSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Imp/Walk/");

        CerberusBiteSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Cerberus/Bite/");
        CerberusDamagedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Cerberus/Damaged/");
        CerberusDashSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Cerberus/Dash/");
        CerberusDeadSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Cerberus/Dead/");
        CerberusHowlSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Cerberus/Howl/");
        CerberusRoarSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Cerberus/Roar/");
        CerberusSpawnedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Cerberus/Spawned/");
        CerberusWalkSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Cerberus/Walk/");

        BasiliskBiteSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Basilisk/Bite/");
        BasiliskDamagedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Basilisk/Damaged/");
        BasiliskDeadSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Basilisk/Dead/");
        BasiliskIdleSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Basilisk/Idle/");
        BasiliskSpawnedSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Basilisk/Spawned/");
        BasiliskWalkSound = Resources.LoadAll<AudioClip>("Sounds/Enemy/Basilisk/Walk/");

        /// Load all gun sounds
        RevolverShootSound = Resources.LoadAll<AudioClip>("Sounds/Guns/Revolver/Fire/");
        RevolverReloadSound = Resources.LoadAll<AudioClip>("Sounds/Guns/Revolver/Reload/");

        ShotgunShootSound = Resources.LoadAll<AudioClip>("Sounds/Guns/Shotgun/Fire/");
        ShotgunReloadSound = Resources.LoadAll<AudioClip>("Sounds/Guns/Shotgun/Reload/");

        BowChargingSound = Resources.LoadAll<AudioClip>("Sounds/Guns/Bow/Charge/");
        BowReleaseSound = Resources.LoadAll<AudioClip>("Sounds/Guns/Bow/Release/");

        MachinegunShootingSound = Resources.LoadAll<AudioClip>("Sounds/Guns/Machinegun/Fire/");
        MachinegunShootingReloading = Resources.LoadAll<AudioClip>("Sounds/Guns/Machinegun/Reload/");
        
        SlingshotChargingSound = Resources.LoadAll<AudioClip>("Sounds/Guns/Slingshot/Charge/");
        SlingshotReleasingSound = Resources.LoadAll<AudioClip>("Sounds/Guns/Slingshot/Release/");

        SpearStabSound = Resources.LoadAll<AudioClip>("Sounds/Guns/Spear/Swing/");
        SwordSwingSound = Resources.LoadAll<AudioClip>("Sounds/Guns/Sword/Swing/");

        for (int i = 0; i < 7; i++)
        {
            doorNotes = Resources.LoadAll<AudioClip>("Sounds/DoorNotes/");
        }

        ammoPackSound = Resources.LoadAll<AudioClip>("Sounds/Packs/Ammo/");
        healthPackSound = Resources.LoadAll<AudioClip>("Sounds/Packs/Medicine/");
        coinSound = Resources.LoadAll<AudioClip>("Sounds/Packs/Coins/");
        packIdleSound = Resources.LoadAll<AudioClip>("Sounds/Packs/Idle/");

        metalOnWall = Resources.LoadAll<AudioClip>("Sounds/Other/MetalOnWall/");

        arrowFlyingSound = Resources.LoadAll<AudioClip>("Sounds/Other/ProjectileSounds/ArrowFly/");
        arcaneMissileFlyingSound = Resources.LoadAll<AudioClip>("Sounds/Other/ProjectileSounds/AMFly/");

        // Indexing [0] throws IndexOutOfRangeException if a song folder holds no clips. That would
        // abort Awake before the volume, language and CanvasManager steps run.
        noEnemiesSong = Resources.LoadAll<AudioClip>("Sounds/Songs/NoEnemies/")[0];
        enemiesSong = Resources.LoadAll<AudioClip>("Sounds/Songs/Enemies/")[0];
        bossSong = Resources.LoadAll<AudioClip>("Sounds/Songs/Boss/")[0];

        // The array has three fixed slots filled from Ixtabs1, Ixtabs2 and Ixtabs3. The loop runs
        // i = 1..3 and stores at i-1, so index 0 holds Ixtabs1. Resources.Load returns null for a
        // missing asset, which leaves a null entry instead of a shorter array.
        PlayerIxtabsSound = new AudioClip[3];
        // add player ixtabs select sound
        for (int i=1; i<4; i++)
        {
            PlayerIxtabsSound[i-1] = Resources.Load<AudioClip>($"Sounds/Other/Ixtabs{i}");
        }
    }

    /// <summary>
    /// Returns the whole variant array for a projectile's flight sound rather than one clip.
    /// Projectile types other than the two listed throw.
    /// </summary>
    public AudioClip[] ProjectileAudioClip(ProjectileType projectileType)
    {
        switch (projectileType)
        {
            case ProjectileType.ArcaneMissile:
                return arcaneMissileFlyingSound;
            case ProjectileType.Arrow:
                return arrowFlyingSound;
                
            default:
                throw new Exception("ProjectileType not dealt with in ProjectileAudioClip/DataMAnager");
        }
    }

    /// <summary>
    /// Maps a regular enemy type to its death-clip array and returns one clip at random. Boss types
    /// go through BossDeathSound, and any unlisted type throws.
    /// </summary>
    public AudioClip EnemyDeathSound(EnemyType enemyType)
    {
        AudioClip[] deathSoundArray;

        switch (enemyType)
        {
            case EnemyType.Corpse:
                deathSoundArray = CorpseDeadSound;
                break;
            case EnemyType.Spider:
                deathSoundArray = SpiderDeadSound;
                break;
            case EnemyType.Vampire:
                deathSoundArray = VampireDeadSound;
                break;
            case EnemyType.Skeleton:
                deathSoundArray = SkeletonDeadSound;
                break;
            case EnemyType.Necromancer:
                deathSoundArray = NecroDeadSound;
                break;
            case EnemyType.StoneGolem:
                deathSoundArray = StoneGolemDeadSound;
                break;
            case EnemyType.Imp:
                deathSoundArray = ImpDeadSound;
                break;
                
            default:
                throw new Exception("Enemy type not dealt with in EnemyDeathSound/DataManager");
        }

        // Next(n) returns a value from 0 to n-1, so with 3 clips rnd is 0, 1 or 2. If the folder
        // was empty, Next(0) returns 0 and the array index then throws.
        int rnd = rngesus.Next(deathSoundArray.Length);
        AudioClip deathSound = deathSoundArray[rnd];

        return deathSound;
    }

    /// <summary>
    /// Same pattern as EnemyDeathSound, covering the two boss types.
    /// </summary>
    public AudioClip BossDeathSound(BossType bossType)
    {
        AudioClip[] deathSoundArray;

        switch (bossType)
        {
            case BossType.Cerberus:
                deathSoundArray = CerberusDeadSound;
                break;
            case BossType.Basilisk:
                deathSoundArray = BasiliskDeadSound;
                break;

            default:
                throw new Exception("BossType not dealt with in BossDeathSound/DataManager");
        }

        int rnd = rngesus.Next(deathSoundArray.Length);
        AudioClip deathSound = deathSoundArray[rnd];

        return deathSound;
    }

    /// <summary>
    /// Static, so it works without a DataManager instance. Seven weapon types are mapped to their
    /// stat objects, and any other value throws.
    /// </summary>
    public static Classes.WeaponStats GetWeaponStats(WeaponType weaponType)
    {
        switch (weaponType)
        {
            case WeaponType.Revolver:
                return RevolverStats;
            case WeaponType.Shotgun:
                return ShotgunStats;
            case WeaponType.Bow:
                return BowStats;
            case WeaponType.Sword:
                return SwordStats;
            case WeaponType.Spear:
                return SpearStats;
            case WeaponType.Slingshot:
                return SlingshotStats;
            case WeaponType.Machinegun:
                return MachinegunStats;
            default:
                throw new Exception("Weapon type not implemented in DataManager/GEtWeaponStats");
        }
    }


    // Player
    public static Classes.ActorStats PlayerStats { get; } = new Classes.ActorStats(
        100,    // Vida
        0,      // Stamina
        1,      // Base-speed
        3);     // Speed-modifier

    // Enemy
    public static Classes.ActorStats CorpseStats { get; } = new Classes.ActorStats(
        20,     // Life
        10,     // stamina
        1,      // base speed
        2);     // speed modifier

    /// <summary>
    /// The ActorStats arguments are life, stamina, base speed and speed modifier, in that order.
    /// Skeleton uses the same values as CorpseStats.
    /// </summary>
    public static Classes.ActorStats SkeletonStats { get; } = new Classes.ActorStats(
        20,     // Life
        10,     // stamina
        1,      // base speed
        2);     // speed modifier

    public static Classes.ActorStats SpiderStats { get; } = new Classes.ActorStats(
        20,     // Life
        10,     // stamina
        2,      // base speed
        2);     // speed modifier

    /// <summary>
    /// The last two arguments are base speed and speed modifier, both 1 here.
    /// </summary>
    public static Classes.ActorStats VampireStats { get; } = new Classes.ActorStats(
        20,     // Life
        40,     // stamina
        1, 1);  // speeds

    public static Classes.ActorStats NecromancerStats { get; } = new Classes.ActorStats(
        40,     // Life
        5,      // stamina
        1, 1);  // speeds

    public static Classes.ActorStats StoneGolemStats { get; } = new Classes.ActorStats(
        100,    // Life
        5,      // stamina
        2, 1);  // speeds

    public static Classes.ActorStats ImpStats { get; } = new Classes.ActorStats(
        10,     // Life
        10,     // stamina
        2, 1);  // speeds

    public static Classes.ActorStats BasiliskStats { get; } = new Classes.ActorStats(
        500,    // Life
        20,     // stamina
        2, 1);  // speeds

    public static Classes.ActorStats CerberusStats { get; } = new Classes.ActorStats(
        300,    // Life
        40,     // stamina
        2, 1);  // speeds

    // Player Gun Stats
    public static Classes.GunStats RevolverStats { get; } = new GunStats()
    {
        damage = 20,
        AttackSpeed = 0.3f,
        magazineSize = 6,
        reloadTime = 2,
        range = 60,
        AmmoPackIncrease = 12,
        maxAmmo = 60  
    };

    /// <summary>
    /// Compared with the revolver, the shotgun has five times the damage (100 vs 20), a smaller
    /// magazine (4 vs 6) and a longer reload (3 vs 2).
    /// </summary>
    public static Classes.GunStats ShotgunStats { get; } = new GunStats()
    {
        damage = 100,
        AttackSpeed = 0.7f,
        magazineSize = 4,
        reloadTime = 3,
        range = 40,
        AmmoPackIncrease = 8,
        maxAmmo = 40
    };

    public static Classes.GunStats MachinegunStats { get; } = new GunStats()
    {
        damage = 5,
        AttackSpeed = 0.1f,
        magazineSize = 20,
        reloadTime = 3,
        range = 60,
        AmmoPackIncrease = 40,
        maxAmmo = 200
    };

    /// <summary>
    /// Bow and slingshot use BowStats with a magazine of one and a reloadTime of 0.1.
    /// </summary>
    public static Classes.BowStats BowStats { get; } = new BowStats()
    {
        damage = 30,
        AttackSpeed = 1f,
        magazineSize = 1,
        reloadTime = 0.1f,
        range = 60,
        AmmoPackIncrease = 5,
        maxAmmo = 80
    };

    public static Classes.BowStats SlingshotStats { get; } = new BowStats()
    {
        damage = 20,
        AttackSpeed = 0.5f,
        magazineSize = 1,
        reloadTime = 0.1f,
        range = 60,
        AmmoPackIncrease = 5,
        maxAmmo = 80
    };

    /// <summary>
    /// Melee entries set only damage, AttackSpeed and range. Every other member keeps whatever
    /// MeleeStats initializes it to.
    /// </summary>
    public static Classes.MeleeStats SwordStats { get; } = new MeleeStats()
    {
        damage = 30,
        AttackSpeed = 0.1f,
        range = 2
    };

    public static Classes.MeleeStats SpearStats { get; } = new MeleeStats()
    {
        damage = 30,
        AttackSpeed = 1f,
        range = 5
    };

    /// <summary>
    /// Covers the same seven regular enemy types as EnemyDeathSound. Any other EnemyType value
    /// throws, with its name in the message.
    /// </summary>
    public static Classes.ActorStats GetEnemyStats(EnemyType enemyType)
    {
        switch (enemyType)
        {
            case EnemyType.Corpse:
                return CorpseStats;
            case EnemyType.Spider:
                return SpiderStats;
            case EnemyType.Skeleton:
                return SkeletonStats;
            case EnemyType.Vampire:
                return VampireStats;
            case EnemyType.Necromancer:
                return NecromancerStats;
            case EnemyType.StoneGolem:
                return StoneGolemStats;
            case EnemyType.Imp:
                return ImpStats;
            default:
                throw new Exception("Enemy type: " + enemyType.ToString() + ", not implemented in GetEnemyStats/DataManager");
        }
    }

    /// <summary>
    /// Only Basilisk and Cerberus are mapped; any other BossType throws.
    /// </summary>
    public static Classes.ActorStats GetBossStats(BossType bosses)
    {
        switch (bosses)
        {
            case BossType.Basilisk:
                return BasiliskStats;
            case BossType.Cerberus:
                return CerberusStats;
            default:
                throw new Exception("Boss type not implemented in GetBossStats/DataManager");
        }
    }

    public DifficultyLevel difficultyLevel;

    public WeaponType weaponTypeToUse;
    public int healthpacksToUse;

    /// <summary>
    /// Each slot setter stores the value before calling OnItemChange, so handlers raised from there
    /// already see the new item. Setting a slot to Nothing triggers no action.
    /// </summary>
    private BossItem bossItemSlot1 = BossItem.Nothing;
    public BossItem BossItemSlot1
    {
        get 
        {
            return bossItemSlot1;
        }
        set
        {
            bossItemSlot1 = value;
            OnItemChange(value);
        }
    }
    private BossItem bossItemSlot2 = BossItem.Nothing;
    public BossItem BossItemSlot2
    {
        get 
        { 
            return bossItemSlot2;
        }
        set
        {
            bossItemSlot2 = value;
            OnItemChange(value);
        }
    }

    /// <summary>
    /// Raised when the necklace is equipped while blind mode is off. Invoke is called directly, so
    /// at least one handler must be subscribed before that can happen.
    /// </summary>
    public event Action SetHPSelectToZero;
    /// <summary>
    /// Only IxtabsNecklace triggers anything; the other known items are explicit no-ops, and a
    /// value outside the list throws. Because the setters store first, the slot keeps the new value
    /// even when this throws.
    /// </summary>
    private void OnItemChange(BossItem bossItem)
    {
        switch (bossItem)
        { 
            case BossItem.IxtabsNecklace:
                if (!CanvasManager.UseBlindMode)
                    SetHPSelectToZero.Invoke();
                break;

            case BossItem.JadePendant:break;
            case BossItem.KaalsLocket:break;
            case BossItem.DedunsTrinket:break;
            case BossItem.Nothing:break;

            default:
                throw new Exception($"BossItem type not dealt with on {nameof(OnItemChange)}/{nameof(DataManager)}");
        }
    }

    /// <summary>
    /// Checks both slots, so asking for BossItem.Nothing returns true whenever either slot is
    /// empty. Slot 1 is read through its property and slot 2 through its field; both give the same
    /// value because the getters only return the fields.
    /// </summary>
    public bool HasBossItem(BossItem bossItem)
    {
        return BossItemSlot1 == bossItem || bossItemSlot2 == bossItem;
    }

    /// <summary>
    /// Deducts the price from PriceTable with no balance check, so the caller has to confirm the
    /// player can afford it or coins can go negative. Health packs add one pack; every other
    /// buyable is converted to a WeaponType and added as a weapon. Nothing is saved here; the
    /// purchase persists at the next SaveStuff.
    /// </summary>
    public void Bought(Buyable buyable)
    {
        things.coins -= StoreManager.PriceTable[buyable];
        /// Add buyable to dataManager
        if (buyable == Buyable.HealthPacks)
            things.IncreaseHealthPack(1);
        else
            things.AddWeapon(Weapon.BuyableToWeaponType(buyable));
    }

    // Cheats Stuff
    [ContextMenu("Give 100 Xp")]
    void GiveXP()
    {
        // These cheats appear in the component's context menu in the editor. Like SaveScore they
        // set the level-up fields, but they do not save, so the change is lost unless SaveStuff
        // runs afterwards.
        ShowLevelUp = things.AddXP(100, out levelB4, out levelAfter);
    }
    [ContextMenu("Give 10000 Xp")]
    void Give10000XP()
    {
        ShowLevelUp = things.AddXP(10000, out levelB4, out levelAfter);
    }

    [ContextMenu("Give 100 coins")]
    void GiveCoins()
    {
        // Adds only to the spendable balance; scores.allCoins is not changed.
        things.coins+=100;
    }

    [ContextMenu("Reset Xp")]
    void ResetXP()
    {
        // Sets xp directly instead of going through AddXP, so ShowLevelUp and the level fields are
        // left as they were.
        things.xp = 0;
    }
    [ContextMenu("HasPlayedTutorial = true")]
    void SetTutToTrue()
    {
        // Marks the tutorial as played in memory only; it reaches the settings file on the next
        // save.
        settings.HasPlayedTutorial = true;
    }
}
