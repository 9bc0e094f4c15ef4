// The game's own enums that the scripts use. Order matters where values are saved, cast from
// indexes or serialized in prefabs (see each comment).

public enum BossItem { IxtabsNecklace, JadePendant, KaalsLocket, DedunsTrinket, Nothing }

// The weapons match WeaponType by name.
public enum Buyable { HealthPacks = 0, Revolver, Shotgun, Bow, Sword, Spear, Slingshot, Machinegun }

public enum WeaponType { Revolver, Shotgun, Bow, Sword, Spear, Slingshot, Machinegun }

public enum BossType { Cerberus, Basilisk }

public enum LootDrops { ammopack, coin, healthpack, nothing }

public enum BossLootDrops { IxtabsNecklace, KaalsLocket, JadePendant, DedunsTrinket, Coins, Nothing }

public enum RoomDir { no, top, left, right }

// +1 turns left, -1 turns right (MapGenerator).
public enum CardDir { north = 0, west = 1, south = 2, east = 3 }

// Used in sums: spawn radius, number of rooms, attackers.
public enum DifficultyLevel { Easy = 0, Medium = 1, Hard = 2 }

public enum PlayMode { Story, Tutorial, Practice }

public enum CodexTags { Items, Enemies, Bosses, BossItems }

public enum PlayerSounds { weapon, steps, damaged, death, CantReload, crossDoor, finishLevel, packCollected, Heartbeat, UseHealthpack }

// The names are the element names in Resources/lang.
public enum Language { English, Español, Català }

// welcome = 0: CanvasManager.currentCanvas starts there.
public enum CanvasEnum { welcome, menu, game, loseScreen, winScreen, credits, scoreboard, settings, store, codex, keepGoing, playSelect, blindCanvas, gameCompleted, blindStoryPanel, blindPracticePanel }

public enum ProjectileType { Arrow, ArcaneMissile }

public enum TutorialPanels { standup, walkSplitscreen, shootSplitscreen, reloadSplitscreen, potionSplitscreen, Door, Enemies, Loot, LootSounds, HitWall, BeforeLiftDoor, RememberToUseHP, TutorialFinished1, TutorialFinished2, TutorialFinished3 }

public enum PanelType { Practice, Play }

public enum CorpseStates { Forwards, Backwards, Idle, Attacking }
public enum SkeletonStates { Idle, Walk, Melee, Ranged }
public enum SpiderStates { SideWalking, Backwards, RangedAttack, MeleeAttack, Idle }
public enum VampireStates { Circle, Attack, Teleport, Idle }
public enum NecroStates { Idle, Spawn, ArcaneMissiles, SiphonBlood }
public enum StoneGolemStates { Idle, Melee }
public enum ImpStates { Idle, ArcaneMissiles, Melee }
public enum CerberusPhaseStates { FirstPhase, SecondPhase }
public enum CerberusFirstPhaseStates { Idle, Circle, Attacking, Retrocede }
public enum CerberusSecondPhaseStates { Idle, CircleBack, Attacking }
public enum BasiliskPhaseStates { FirstPhase, SecondPhase, ThirdPhase }
public enum BasiliskFirstPhaseStates { Idle, Slither, Retrocede }
public enum BasiliskSecondPhaseStates { Idle, CircleIn, CircleOut }
public enum BasiliskThirdPhaseStates { Idle, Slither, Retrocede }
