/*
 * Holds the game's fixed identifiers and all of its translated on-screen text in one nested static
 * table. Object names, resource paths, tags, locale codes and colours are plain constants or
 * fields. Every displayed string is a property that calls Translator.Instance.GetString each time
 * it is read, so it always follows the current language. Enum values become display text in two
 * ways: the *Translator methods use reflection to find a UIStrings property named like the enum
 * member, and the CodexEntries methods use explicit switches. Both paths throw an Exception when
 * nothing matches, so a new enum member needs a matching property or a new case.
 */
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

public class MyStrings
{
    /// <summary>
    /// Built with three components, so Version.ToString() yields "1.0.1". VersionText puts this
    /// after the translated "Version" label.
    /// </summary>
    public readonly static Version Version = new Version(1, 0, 1);



    /// <summary>
    /// A literal symbol that is not passed through Translator, so it reads the same in every
    /// language.
    /// </summary>
    public const string infinity = "∞";
    /// <summary>
    /// Two-letter ISO 639-1 language codes. They are private and reached only through
    /// LangToLocaleCode.
    /// </summary>
    private const string EnglishLocaleCode = "en"; 
    private const string CatalanLocaleCode = "ca"; 
    private const string SpanishLocaleCode = "es";


    /// <summary>
    /// Color32 takes bytes from 0 to 255 and converts implicitly to Color floats from 0 to 1, so
    /// 150 becomes about 0.588. goodGreen is a pale green, goodGreenDark a full green and goodRed a
    /// pale red. These are static fields, not readonly, so reassigning one changes the colour for
    /// every later reader.
    /// </summary>
    public static Color goodGreen = new Color32(150, 255, 150, 255);
    public static Color goodGreenDark = new Color32(0, 255, 0, 255);
    public static Color goodRed = new Color32(255, 150, 150, 255);

    /// <summary>
    /// String constants for names. canvases and canvasesObject hold the same value "Canvases", so
    /// changing one without the other makes them differ.
    /// </summary>
    public class Names
    {
        public const string controller = "GameManager";
        public const string datamanager = "DataManager";
        public const string player = "Player";
        public const string enemy = "Enemy";
        public const string plane = "Plane";
        public const string revolver = "Revolver";
        public const string shotgun = "Shotgun";
        public const string bow = "Bow";
        public const string arrow = "Arrow";
        public const string sword = "Sword";
        public const string spear = "Spear";
        public const string slingshot = "Slingshot";
        public const string machinegun = "Machinegun";
        public const string pack = "Pack";
        public const string door = "Door";
        public const string lift = "Lift";
        public const string canvases = "Canvases";
        public const string wall = "Wall";
        public const string map = "Map";
        public const string bottom = "Bottom";
        public const string left = "Left";
        public const string right = "Right";
        public const string topleft = "TopLeft";
        public const string topright = "TopRight";
        public const string top = "Top";
        public const string menuSound = "MenuSound";


        /* Canvases */
        public const string canvasesObject = "Canvases";
        /// <summary>
        /// The canvas names differ from their constant names in places: playSelectCanvas holds
        /// "PlayTypeSelectCanvas".
        /// </summary>
        public const string welcomeCanvas = "WelcomeCanvas";
        public const string menuCanvas = "MenuCanvas";
        public const string gameCanvas = "GameCanvas";
        public const string loseCanvas = "LoseCanvas";
        public const string winCanvas = "WinCanvas";
        public const string creditsCanvas = "CreditsCanvas";
        public const string scoreboardCanvas = "ScoreboardCanvas";
        public const string settingsCanvas = "SettingsCanvas";
        public const string storeCanvas = "StoreCanvas";
        public const string codexCanvas = "CodexCanvas";
        public const string keepGoingCanvas = "KeepGoingCanvas";
        public const string playSelectCanvas = "PlayTypeSelectCanvas";
        public const string blindCanvas = "BlindCanvas";
        public const string gameCompletedCanvas = "GameCompletedCanvas";

        /* Panels */
        public const string enterSeedPanel = "EnterSeedPanel";
        public const string playSelectStuffPanel = "PlaySelectStuffPanel";
        public const string practiceSelectStuffPanel = "PracticeSelectStuffPanel";
        public const string levelUpPanel = "LevelUpPanel";
        public const string CodexPanel = "CodexPanel";

        public const string StoreCodexPanel = "StoreCodexPanel";

        public const string FirstTimePanel = "FirstTimePanel";
    }

    /// <summary>
    /// Values under "Prefabs/" name single prefabs, and prefab holds only that folder prefix. Most
    /// values under "Sounds/" end in a slash and name folders rather than single clips.
    /// </summary>
    public class Paths
    {
        public const string prefab = "Prefabs/";
        public const string enemyDeathSound = "Prefabs/EnemyDeathSound";
        public const string plane = "Prefabs/Plane";
        public const string player = "Prefabs/Player";
        public const string enemy = "Prefabs/Enemy";
        public const string basiliskBodyPart = "Prefabs/BasiliskBodyPart";

        public const string lastRoom = "Prefabs/LastRoom";
        public const string room = "Prefabs/FullRoom";
        public const string pack = "Prefabs/Pack";

        public const string controller = "Prefabs/GameManager";
        public const string buyable = "Prefabs/Buyable";
        public const string notunlockedbuyable = "Prefabs/NotUnlockedBuyable";
        public const string UIItem = "Prefabs/UIItem";
        public const string UICodexElement = "Prefabs/UICodexElement";
        public const string UISoWElement = "Prefabs/UISoWElement";
        public const string UIWorldSelectItem = "Prefabs/UIWorldSelectItem";
        public const string UITag = "Prefabs/UITag";

        public const string UITutorialPanels = "Prefabs/UITutorialPanels";

        public const string UICustomDropdown = "Prefabs/UICustomDropdown";
        public const string UICustomDropdownElement = "Prefabs/UICustomDropdownElement";

        public const string arrow = "Prefabs/Arrow";

        public const string sword = "Prefabs/Sword";

        public const string lift = "Prefabs/Lift";

        /// <summary>
        /// Sound folders start here. Every one except ixtabsSoundPath ends with "/".
        /// </summary>
        public const string doorNotes = "Sounds/DoorNotes/";
        public const string ammopacksound = "Sounds/Packs/Ammo/";
        public const string healthpacksound = "Sounds/Packs/Medicine/";
        public const string coinsound = "Sounds/Packs/Coins/";
        public const string packIdleSound = "Sounds/Packs/Idle/";
        public const string metalOnWallSound = "Sounds/Other/MetalOnWall/";
        public const string ixtabsSoundPath = "Sounds/Other/Ixtabs";
        public const string arrowFlyingSound = "Sounds/Other/ProjectileSounds/ArrowFly/";
        public const string arcaneMissileFlyingSound = "Sounds/Other/ProjectileSounds/AMFly/";

        public const string noEnemiesSong = "Sounds/Songs/NoEnemies/";
        public const string enemiesSong = "Sounds/Songs/Enemies/";
        public const string bossSong = "Sounds/Songs/Boss/";

        public const string PlayerStepSound = "Sounds/Player/StepSound/";
        public const string PlayerDamagedSound = "Sounds/Player/Damaged/";
        public const string PlayerDeathSound = "Sounds/Player/Death/";
        public const string PlayerCantReloadSound = "Sounds/Player/CantReload/";
        public const string PlayerCrossDoorSound = "Sounds/Player/CrossDoor/";
        public const string PlayerFinishLevelSound = "Sounds/Player/FinishLevel/";
        /// <summary>
        /// This constant and PlayerUseHealthpackSound differ only in the case of one letter and
        /// hold the same folder. Moving that folder means updating both.
        /// </summary>
        public const string PlayerUseHealthPackSound = "Sounds/Player/UseHealthpack/";
        public const string PlayerHeartbeatFastSound = "Sounds/Player/HeartbeatFast/";
        public const string PlayerHeartbeatSlowSound = "Sounds/Player/HeartbeatSlow/";
        public const string PlayerUseHealthpackSound = "Sounds/Player/UseHealthpack/";
        public const string PlayerStickOnWallSound = "Sounds/Player/StickWall/";
        public const string PlayerIxtabsSound = "Sounds/Player/Ixtabs/";

        /// <summary>
        /// Enemy sound folders follow the pattern Sounds/Enemy/&lt;enemy&gt;/&lt;event&gt;/. The
        /// event names vary per enemy, for example Walk versus Walking.
        /// </summary>
        public const string CorpseIdleSound = "Sounds/Enemy/Corpse/Idle/";
        public const string CorpseDamagedSound = "Sounds/Enemy/Corpse/Damaged/";
        public const string CorpseDeadSound = "Sounds/Enemy/Corpse/Dead/";
        public const string CorpseSpawnedSound = "Sounds/Enemy/Corpse/Spawned/";
        public const string CorpseWalkingSound = "Sounds/Enemy/Corpse/Walking/";

        public const string SkeletonDamagedSound = "Sounds/Enemy/Skeleton/Damaged/";
        public const string SkeletonDeadSound = "Sounds/Enemy/Skeleton/Dead/";
        public const string SkeletonDrawSwordSound = "Sounds/Enemy/Skeleton/DrawSword/";
        public const string SkeletonAttackWithSwordSound = "Sounds/Enemy/Skeleton/AttackSword/";
        public const string SkeletonBowChargingSound = "Sounds/Enemy/Skeleton/BowCharging/";
        public const string SkeletonShootArrowSound = "Sounds/Enemy/Skeleton/ShootArrow/";
        public const string SkeletonWalkSound = "Sounds/Enemy/Skeleton/Walking/";

        public const string SpiderDamagedSound = "Sounds/Enemy/Spider/Damaged/";
        public const string SpiderDeadSound = "Sounds/Enemy/Spider/Dead/";
        public const string SpiderIdleSound = "Sounds/Enemy/Spider/Idle/";
        public const string SpiderSpawnedSound = "Sounds/Enemy/Spider/Spawned/";
        public const string SpiderWalkSound = "Sounds/Enemy/Spider/Walk/";
        public const string SpiderShootWebSound = "Sounds/Enemy/Spider/ShootWeb/";
        public const string SpiderMeleeSound = "Sounds/Enemy/Spider/Melee/";

        public const string StoneGolemDamagedSound = "Sounds/Enemy/StoneGolem/Damaged/";
        public const string StoneGolemDeadSound = "Sounds/Enemy/StoneGolem/Dead/";
        public const string StoneGolemSpawnedSound = "Sounds/Enemy/StoneGolem/Spawned/";
        public const string StoneGolemWalkSound = "Sounds/Enemy/StoneGolem/Walk/";
        public const string StoneGolemMeleeSound = "Sounds/Enemy/StoneGolem/Melee/";

        public const string VampireDamagedSound = "Sounds/Enemy/Vampire/Damaged/";
        public const string VampireDeadSound = "Sounds/Enemy/Vampire/Dead/";
        public const string VampireSpawnedSound = "Sounds/Enemy/Vampire/Spawned/";
        public const string VampireIdleWalkSound = "Sounds/Enemy/Vampire/IdleWalk/";
        public const string VampireAttackWalkSound = "Sounds/Enemy/Vampire/AttackWalk/";
        public const string VampireBiteSound = "Sounds/Enemy/Vampire/Bite/";
        public const string VampireTeleportSound = "Sounds/Enemy/Vampire/Teleport/";

        public const string NecroDamagedSound = "Sounds/Enemy/Necromancer/Damaged/";
        public const string NecroDeadSound = "Sounds/Enemy/Necromancer/Dead/";
        public const string NecroSpawnedSound = "Sounds/Enemy/Necromancer/Spawned/";
        public const string NecroStartSummonSound = "Sounds/Enemy/Necromancer/StartSummon/";
        public const string NecroSummonSound = "Sounds/Enemy/Necromancer/Summon/";
        public const string NecroArcaneMissileSound = "Sounds/Enemy/Necromancer/ArcaneMissile/";
        public const string NecroSiphonBloodSound = "Sounds/Enemy/Necromancer/SiphonBlood/";

        public const string ImpMeleeSound = "Sounds/Enemy/Imp/Melee/";
        public const string ImpDeadSound = "Sounds/Enemy/Imp/Dead/";
        public const string ImpDamagedSound = "Sounds/Enemy/Imp/Damaged/";
        public const string ImpLaughSound = "Sounds/Enemy/Imp/Laugh/";
        public const string ImpWalkSound = "Sounds/Enemy/Imp/Walk/";

        public const string CerberusBiteSound = "Sounds/Enemy/Cerberus/Bite/";
        public const string CerberusDamagedSound = "Sounds/Enemy/Cerberus/Damaged/";
        public const string CerberusDashSound = "Sounds/Enemy/Cerberus/Dash/";
        public const string CerberusDeadSound = "Sounds/Enemy/Cerberus/Dead/";
        public const string CerberusHowlSound = "Sounds/Enemy/Cerberus/Howl/";
        public const string CerberusRoarSound = "Sounds/Enemy/Cerberus/Roar/";
        public const string CerberusSpawnedSound = "Sounds/Enemy/Cerberus/Spawned/";
        public const string CerberusWalkSound = "Sounds/Enemy/Cerberus/Walk/";

        public const string BasiliskBiteSound = "Sounds/Enemy/Basilisk/Bite/";
        public const string BasiliskDamagedSound = "Sounds/Enemy/Basilisk/Damaged/";
        public const string BasiliskDeadSound = "Sounds/Enemy/Basilisk/Dead/";
        public const string BasiliskIdleSound = "Sounds/Enemy/Basilisk/Idle/";
        public const string BasiliskSpawnedSound = "Sounds/Enemy/Basilisk/Spawned/";
        public const string BasiliskWalkSound = "Sounds/Enemy/Basilisk/Walk/";

        /// <summary>
        /// Sounds for ranged and melee weapons alike sit under Sounds/Guns, including Sword and
        /// Spear.
        /// </summary>
        public const string RevolverFireSound = "Sounds/Guns/Revolver/Fire/";
        public const string RevolverReloadSound = "Sounds/Guns/Revolver/Reload/";
        public const string ShotgunFireSound = "Sounds/Guns/Shotgun/Fire/";
        public const string ShotgunReloadSound = "Sounds/Guns/Shotgun/Reload/";
        public const string MachinegunFireSound = "Sounds/Guns/Machinegun/Fire/";
        public const string MachinegunReloadSound = "Sounds/Guns/Machinegun/Reload/";

        public const string BowChargingSound = "Sounds/Guns/Bow/Charge/";
        public const string BowReleaseSound = "Sounds/Guns/Bow/Release/";
        public const string SlingshotChargingSound = "Sounds/Guns/Slingshot/Charge/";
        public const string SlingshotReleaseSound = "Sounds/Guns/Slingshot/Release/";
        public const string SwordSwingSound = "Sounds/Guns/Sword/Swing/";
        public const string SpearSwingSound = "Sounds/Guns/Spear/Swing/";
    }

    /// <summary>
    /// Tag values repeat some values from Names, such as "Wall", "Door", "Enemy" and "Pack". They
    /// are separate constants, so editing one set does not update the other.
    /// </summary>
    public class Tags
    {
        public const string room = "Room";
        public const string wall = "Wall";
        public const string door = "Door";
        public const string enemy = "Enemy";
        public const string pack = "Pack";
        public const string buyable = "Buyable";
    }

    /// <summary>
    /// Reads the translated label on every access and joins it to the version with one space,
    /// giving the label followed by " 1.0.1".
    /// </summary>
    public static string VersionText { get => MyStrings.UIStrings.Version + " " + Version.ToString(); }


    // Get a public static string property from its name
    public static string UIStrNameToActualProp(string UIStringName)
    {
        // GetProperties() with no binding flags returns the public properties, static ones
        // included, which covers every property declared in UIStrings.
        PropertyInfo[] propertyInfos = typeof(MyStrings.UIStrings).GetProperties();

        // A linear scan on every call with an exact, case-sensitive comparison. "Revolver" matches
        // UIStrings.Revolver, but "revolver" matches nothing and reaches the throw below.
        foreach (var propertyInfo in propertyInfos)
        {
            // GetValue runs the getter, which calls Translator at that moment, so the result is in
            // the current language. For a static property, the object passed as the target is
            // ignored.
            if (propertyInfo.Name.ToString() == UIStringName) return propertyInfo.GetValue(propertyInfo) as string;
        }

        // Reached when no property has that name, for example after renaming a UIStrings property
        // that an enum member relied on.
        throw new Exception("Wrong string for translating: " + UIStringName);
    }


    public static string BuyableTranslator(Buyable buyable)
    {
        // UIStrings also has a property named HealthPacks, which the reflection lookup would pick.
        // The store name therefore uses HealthPacksNoColon.
        if (buyable == Buyable.HealthPacks) return MyStrings.UIStrings.HealthPacksNoColon;
        // Every other Buyable member depends on name equality. Buyable.Shotgun becomes "Shotgun",
        // then UIStrings.Shotgun, then the Translator key "Shotgun".
        return UIStrNameToActualProp(buyable.ToString());
    }

    public static string WeaponTranslator(WeaponType type)
    {
        // The WeaponType is first converted with Weapon.WeaponTypeToBuyable. From there it follows
        // the Buyable path, including the HealthPacks special case.
        return BuyableTranslator(Weapon.WeaponTypeToBuyable(type));
    }

    public static string BossTranslator(BossType type)
    {
        // Worked case: BossType.Cerberus becomes the "Cerberus" property, which reads the
        // Translator key "Fenrir". The property name, not the key, is what must match the enum.
        return UIStrNameToActualProp(type.ToString());
    }

    public static string EnemyTranslator(EnemyType enemyType)
    {
        // EnemyType member names must equal one of the enemy properties in UIStrings, Corpse
        // through Imp, or the lookup throws.
        return UIStrNameToActualProp(enemyType.ToString());
    }

    public static string CodexTagsTranslator(CodexTags codexTag)
    {
        // Resolves like the other translators. A CodexTags member named Enemies, Bosses, Items or
        // BossItems would resolve to the property of the same name.
        return UIStrNameToActualProp(codexTag.ToString());
    }

    public static string DifficultiesTranslator(DifficultyLevel difficulty)
    {
        // A DifficultyLevel member named Easy, Medium or Hard would resolve to the matching
        // UIStrings property. Any other name throws.
        return UIStrNameToActualProp(difficulty.ToString());
    }

    public static string BossItemTranslator(BossItem item)
    {
        // BossItem.Nothing resolves here to UIStrings.Nothing, whereas BossItemCodexEntry throws
        // for the same value.
        return UIStrNameToActualProp(item.ToString());
    }

    public static string LangToLocaleCode(Language language)
    {
        // Only three Language members are handled, and any other value throws. Example:
        // Language.Català returns "ca" and Language.Español returns "es".
        switch (language)
        {
            case Language.English:
                return EnglishLocaleCode;
            case Language.Español:
                return SpanishLocaleCode;
            case Language.Català:
                return CatalanLocaleCode;
            default:
                throw new Exception("Language type not dealt with on LangToLocaleCode/MyStrings");
        }
    }

    /// <summary>
    /// Every property is an expression-bodied getter with no cache, so each read asks Translator
    /// again. Property names are also matched by reflection in UIStrNameToActualProp, so renaming
    /// one can break enum translation.
    /// </summary>
    public static class UIStrings
    {
        /// <summary>
        /// Each key passed to GetString equals its property name, except Cerberus and CreditsText
        /// below.
        /// </summary>
        public static string Tutorial => Translator.Instance.GetString("Tutorial");
        public static string Codex => Translator.Instance.GetString("Codex");
        public static string Version => Translator.Instance.GetString("Version");

        /* Game Panel */
        public static string CurrentRoom => Translator.Instance.GetString("CurrentRoom");
        public static string BuildingLevel => Translator.Instance.GetString("BuildingLevel");

        public static string Ammo => Translator.Instance.GetString("Ammo");
        public static string Health => Translator.Instance.GetString("Health");
        public static string HealthPacks => Translator.Instance.GetString("HealthPacks");

        /* Keep going Panel */
        public static string EnemiesKilled => Translator.Instance.GetString("EnemiesKilled");
        public static string BossesKilled => Translator.Instance.GetString("BossesKilled");
        public static string Score => Translator.Instance.GetString("Score");

        /* Keep going but floor cleared */
        public static string LastRoom => Translator.Instance.GetString("LastRoom");
        public static string LastTemple => Translator.Instance.GetString("LastTemple");

        public static string TemplesLeft => Translator.Instance.GetString("TemplesLeft");
        public static string XP => Translator.Instance.GetString("XP");
        public static string Coins => Translator.Instance.GetString("Coins");
        public static string Time => Translator.Instance.GetString("Time");

        /* Scoreboard page */
        public static string Highscore => Translator.Instance.GetString("Highscore");
        public static string HighestScore => Translator.Instance.GetString("HighestScore");
        public static string Deaths => Translator.Instance.GetString("Deaths");
        public static string AllCoinsCollected => Translator.Instance.GetString("AllCoinsCollected");

        /* Menu Page */
        public static string Play => Translator.Instance.GetString("Play");
        public static string Scoreboard => Translator.Instance.GetString("Scoreboard");
        public static string Credits => Translator.Instance.GetString("Credits");
        public static string Store => Translator.Instance.GetString("Store");
        public static string Settings => Translator.Instance.GetString("Settings");

        /* Settings Page*/
        public static string Difficulty => Translator.Instance.GetString("Difficulty");
        public static string Weapon => Translator.Instance.GetString("Weapon");
        public static string Back => Translator.Instance.GetString("Back");
        public static string Volume => Translator.Instance.GetString("Volume");
        public static string MusicVolume => Translator.Instance.GetString("MusicVolume");
        public static string Menu => Translator.Instance.GetString("Menu");
        public static string PlayAgain => Translator.Instance.GetString("PlayAgain");
        public static string LanguageText => Translator.Instance.GetString("LanguageText");

        public static string Level => Translator.Instance.GetString("Level");

        public static string Practice => Translator.Instance.GetString("Practice");

        /* Play select Page */
        public static string Adventure => Translator.Instance.GetString("Adventure");

        public static string BlindMode => Translator.Instance.GetString("BlindMode");
        public static string Vibrate => Translator.Instance.GetString("Vibrate");

        /* Level Up Page */
        public static string XpNeeded => Translator.Instance.GetString("XpNeeded");
        public static string BossFight => Translator.Instance.GetString("BossFight");
        public static string NoWeapons => Translator.Instance.GetString("NoWeapons");

        /* Level Up after beating a boss */
        public static string Temple => Translator.Instance.GetString("Temple");

        /* Level Up before you finish a temple */
        public static string KeepGoingQuestion => Translator.Instance.GetString("KeepGoingQuestion");
        public static string KeepGoing => Translator.Instance.GetString("KeepGoing");
        public static string Leave => Translator.Instance.GetString("Leave");
        public static string LegendaryItemsFound => Translator.Instance.GetString("LegendaryItemsFound");
        public static string ItemsLost => Translator.Instance.GetString("ItemsLost");

        /* Boss fight banner */
        public static string Price => Translator.Instance.GetString("Price");
        public static string Buy => Translator.Instance.GetString("Buy");

        /* Weapon tags */
        public static string Damage => Translator.Instance.GetString("Damage");
        public static string AttackSpeed => Translator.Instance.GetString("AttackSpeed");
        public static string ChargeTime => Translator.Instance.GetString("ChargeTime");
        public static string MagazineSize => Translator.Instance.GetString("MagazineSize");
        public static string ReloadTime => Translator.Instance.GetString("ReloadTime");

        /* Stuff tags */
        public static string Range => Translator.Instance.GetString("Range");
        public static string WalkSpeed => Translator.Instance.GetString("WalkSpeed");
        /// <summary>
        /// The store and codex form of the health-pack name, selected explicitly by
        /// BuyableTranslator.
        /// </summary>
        public static string HealthPacksNoColon => Translator.Instance.GetString("HealthPacksNoColon");

        /* Store page */
        public static string Revolver => Translator.Instance.GetString("Revolver");
        public static string Shotgun => Translator.Instance.GetString("Shotgun");
        public static string Bow => Translator.Instance.GetString("Bow");
        public static string Sword => Translator.Instance.GetString("Sword");
        public static string Spear => Translator.Instance.GetString("Spear");
        public static string Slingshot => Translator.Instance.GetString("Slingshot");
        public static string Machinegun => Translator.Instance.GetString("Machinegun");

        /* Store Bosses Page */
        public static string Easy => Translator.Instance.GetString("Easy");
        public static string Medium => Translator.Instance.GetString("Medium");
        public static string Hard => Translator.Instance.GetString("Hard");

        /* Boss types */
        public static string Cerberus => Translator.Instance.GetString("Fenrir");
        public static string Basilisk => Translator.Instance.GetString("Basilisk");

        /* Codex Page */
        /* Codex Page Enemy */
        public static string Corpse => Translator.Instance.GetString("Corpse");
        public static string Spider => Translator.Instance.GetString("Spider");
        public static string Vampire => Translator.Instance.GetString("Vampire");
        public static string Skeleton => Translator.Instance.GetString("Skeleton");
        public static string Necromancer => Translator.Instance.GetString("Necromancer");
        public static string StoneGolem => Translator.Instance.GetString("StoneGolem");
        public static string Imp => Translator.Instance.GetString("Imp");

        /* Codex page tags */
        public static string Enemies => Translator.Instance.GetString("Enemies");
        public static string Bosses => Translator.Instance.GetString("Bosses");
        public static string Items => Translator.Instance.GetString("Items");
        public static string BossItems => Translator.Instance.GetString("BossItems");

        /* Win/lose Pages */
        public static string YouWon => Translator.Instance.GetString("YouWon");
        public static string YouLost => Translator.Instance.GetString("YouLost");
        public static string GameCompleted => Translator.Instance.GetString("GameCompleted");

        /* Boss items */
        public static string IxtabsNecklace => Translator.Instance.GetString("IxtabsNecklace");
        public static string JadePendant => Translator.Instance.GetString("JadePendant");
        public static string KaalsLocket => Translator.Instance.GetString("KaalsLocket");
        public static string DedunsTrinket => Translator.Instance.GetString("DedunsTrinket");
        /// <summary>
        /// Gives BossItem.Nothing a display name through BossItemTranslator.
        /// </summary>
        public static string Nothing => Translator.Instance.GetString("Nothing");

        /* On/Off */
        public static string Off => Translator.Instance.GetString("Off");
        /// <summary>
        /// Off and On are separate keys, so each language supplies its own words for both states.
        /// </summary>
        public static string On => Translator.Instance.GetString("On");

        public static string PlayTutorialFirst => Translator.Instance.GetString("PlayTutorialFirst");
        public static string PlayTutorialFirstBodyText => Translator.Instance.GetString("PlayTutorialFirstBodyText");


        /// <summary>
        /// A fixed literal that never goes through Translator, so it shows the same text in every
        /// language. It is still a public property, so reflection can find it by name.
        /// </summary>
        public static string CreditsText => "Game by Jordan Vale\n\nGraphics by Pixelwren";

    }


    /// <summary>
    /// Unlike UIStrings, these properties are reached through explicit switches, so their names are
    /// not matched by reflection. Each key is the property name prefixed with "Codex", except
    /// CodexHealthpackShort, whose key equals its name.
    /// </summary>
    public class CodexEntries
    {
        /// <summary>
        /// Not reached by any switch below. It is read directly by name.
        /// </summary>
        public static string CodexHealthpackShort => Translator.Instance.GetString("CodexHealthpackShort");

        public static string HealthPacks => Translator.Instance.GetString("CodexHealthPacks");
        public static string Revolver => Translator.Instance.GetString("CodexRevolver");
        public static string Shotgun => Translator.Instance.GetString("CodexShotgun");
        public static string Bow => Translator.Instance.GetString("CodexBow");
        public static string Sword => Translator.Instance.GetString("CodexSword");
        public static string Spear => Translator.Instance.GetString("CodexSpear");
        public static string Slingshot => Translator.Instance.GetString("CodexSlingshot");
        public static string Machinegun => Translator.Instance.GetString("CodexMachinegun");

        public static string Corpse => Translator.Instance.GetString("CodexCorpse");
        public static string Spider => Translator.Instance.GetString("CodexSpider");
        public static string Vampire => Translator.Instance.GetString("CodexVampire");
        public static string Skeleton => Translator.Instance.GetString("CodexSkeleton");
        public static string Necromancer => Translator.Instance.GetString("CodexNecromancer");
        public static string StoneGolem => Translator.Instance.GetString("CodexStoneGolem");
        public static string Imp => Translator.Instance.GetString("CodexImp");

        /// <summary>
        /// Follows the same split as UIStrings.Cerberus: the property is Cerberus, but the key is
        /// "CodexFenrir".
        /// </summary>
        public static string Cerberus => Translator.Instance.GetString("CodexFenrir");
        public static string Basilisk => Translator.Instance.GetString("CodexBasilisk");

        public static string IxtabsNecklace => Translator.Instance.GetString("CodexIxtabsNecklace");
        public static string JadePendant => Translator.Instance.GetString("CodexJadePendant");
        public static string KaalsLocket => Translator.Instance.GetString("CodexKaalsLocket");
        public static string DedunsTrinket => Translator.Instance.GetString("CodexDedunsTrinket");

        /// <summary>
        /// Maps each handled Buyable to its codex text by an explicit case. A Buyable member added
        /// later throws until a case is added here.
        /// </summary>
        public static string BuyableCodexEntry(Buyable buyable)
        {
            switch (buyable)
            {
                case Buyable.HealthPacks:
                    return HealthPacks;
                case Buyable.Revolver:
                    return Revolver;
                case Buyable.Shotgun:
                    return Shotgun;
                case Buyable.Bow:
                    return Bow;
                case Buyable.Sword:
                    return Sword;
                case Buyable.Spear:
                    return Spear;
                case Buyable.Slingshot:
                    return Slingshot;
                case Buyable.Machinegun:
                    return Machinegun;
                default:
                    throw new Exception("Buyable type not dealt with on BuyableCodexEntry/CodexEntries");
            }
        }
        /// <summary>
        /// Covers the seven enemy types that also have display names in UIStrings. Any other
        /// EnemyType throws.
        /// </summary>
        public static string EnemyCodexEntry(EnemyType enemyType)
        {
            switch (enemyType)
            {
                case EnemyType.Corpse:
                    return Corpse;
                case EnemyType.Spider:
                    return Spider;
                case EnemyType.Vampire:
                    return Vampire;
                case EnemyType.Skeleton:
                    return Skeleton;
                case EnemyType.Necromancer:
                    return Necromancer;
                case EnemyType.StoneGolem:
                    return StoneGolem;
                case EnemyType.Imp:
                    return Imp;
                default:
                    throw new Exception("EnemyType type not dealt with on EnemyCodexEntry/CodexEntries");
            }
        }

        /// <summary>
        /// Handles only Cerberus and Basilisk. BossType.Cerberus returns the text stored under
        /// "CodexFenrir".
        /// </summary>
        public static string BossCodexEntry(BossType bossType)
        {
            switch (bossType)
            {
                case BossType.Cerberus:
                    return Cerberus;
                case BossType.Basilisk:
                    return Basilisk;
                default:
                    throw new Exception("BossType type not dealt with on BossCodexEntry/CodexEntries");
            }
        }

        /// <summary>
        /// Returns codex text for the four real items. Callers must filter out BossItem.Nothing
        /// first.
        /// </summary>
        public static string BossItemCodexEntry(BossItem bossItem)
        {
            switch (bossItem)
            {
                case BossItem.IxtabsNecklace:
                    return IxtabsNecklace;
                case BossItem.JadePendant:
                    return JadePendant;
                case BossItem.KaalsLocket:
                    return KaalsLocket;
                case BossItem.DedunsTrinket:
                    return DedunsTrinket;
                // Nothing throws with its own message, distinct from the default case's, so the
                // two failures can be told apart.
                case BossItem.Nothing:
                    throw new Exception("You shouldn't be calling this");
                default:
                    throw new Exception("BossItem type not dealt with on BossItemCodexEntry/CodexEntries");
            }
        }
    }

    /// <summary>
    /// Tutorial prompts follow the same read-on-demand pattern: each key equals its property name,
    /// and the text is fetched anew on every access.
    /// </summary>
    public class TutorialText
    {
        public static string StandupText => Translator.Instance.GetString("StandupText");
        public static string ReloadText => Translator.Instance.GetString("ReloadText");
        public static string PotionText => Translator.Instance.GetString("PotionText");
        public static string ShootText => Translator.Instance.GetString("ShootText");
        public static string WalkText => Translator.Instance.GetString("WalkText");
        public static string DoorText => Translator.Instance.GetString("DoorText");
        public static string EnemyText => Translator.Instance.GetString("EnemyText");
        public static string LootText => Translator.Instance.GetString("LootText");
        public static string LootSoundsText => Translator.Instance.GetString("LootSoundsText");
        public static string HitWallText => Translator.Instance.GetString("HitWallText");
        public static string BeforeLiftDoor => Translator.Instance.GetString("BeforeLiftDoor");
        public static string RememberToUseHPText => Translator.Instance.GetString("RememberToUseHPText");

        /// <summary>
        /// The closing message is split across three separate keys, so each part can be shown or
        /// translated on its own.
        /// </summary>
        public static string TutorialFinishedText1 => Translator.Instance.GetString("TutorialFinishedText1");
        public static string TutorialFinishedText2 => Translator.Instance.GetString("TutorialFinishedText2");
        public static string TutorialFinishedText3 => Translator.Instance.GetString("TutorialFinishedText3");

    }

    /// <summary>
    /// Short notification texts, also fetched from Translator on each read.
    /// </summary>
    public class ToastMessages
    {
        public static string ReloadGame => Translator.Instance.GetString("ReloadGame");
        public static string Saved => Translator.Instance.GetString("Saved");
        public static string Ok => Translator.Instance.GetString("Ok");
    }

    // Misc
    public static string TimeFormatter(float time)
    {
        // The (int) cast drops the fractional seconds by truncating toward zero. 125.9 becomes
        // 125, which becomes a TimeSpan of 2 minutes 5 seconds, and -5.5 becomes -5.
        TimeSpan interval = TimeSpan.FromSeconds((int)time);
        // The "g" format is TimeSpan's culture-sensitive general short form, which omits days when
        // they are zero and shows no fraction for whole seconds. 125 seconds gives "0:02:05",
        // 90061 seconds gives "1:1:01:01", and -5 gives "-0:00:05".
        return string.Format("{0:g}", interval);
    }
}
