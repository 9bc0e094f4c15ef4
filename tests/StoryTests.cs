/*
 * Plays story runs from the adventure panel and checks temple progress, boss phases and attacks,
 * boss loot, and what death or IxtabsNecklace does to the player's weapon, items and coins.
 * StartStory boots, equips and starts a run; PlayStoryUntil restarts with an empty save, up to
 * three times, until a condition holds. Some tests call boss and loot methods directly instead of
 * playing that far. Results are read from Data.scores and Data.things once the run has ended.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Story runs: the two temples, their bosses, keep going or leave, and the boss items.</summary>
public class StoryTests : GameTest {
    /// <summary>Starts a story run from the adventure panel, with 30 health packs and the given items equipped.</summary>
    private static void StartStory(WeaponType weapon, BossItem slot1 = BossItem.Nothing, BossItem slot2 = BossItem.Nothing, int healthPacks = 30) {
        Boot();
        // The owned stock is set to 30 whatever healthPacks is; healthPacks only sets how many
        // PlusButton presses take packs into the run.
        Data.settings.HasPlayedTutorial = true;
        Data.things.AddWeapon(weapon);
        Data.things.AddBossItem(slot1);
        Data.things.AddBossItem(slot2);
        Data.things.healthpackNumber = 30;
        GameConsole.Do("press PlayButton");
        GameConsole.Do("press AdventureButton");
        // Selections are written after the adventure panel opens and before the run starts.
        Data.weaponTypeToUse = weapon;
        Data.BossItemSlot1 = slot1;
        Data.BossItemSlot2 = slot2;
        for (int i = 0; i < healthPacks; i++) { GameConsole.Do("press PlusButton"); }
        GameConsole.Do("press StoryPlayButton");
    }

    private static bool Showing(string canvas) => GameConsole.Screen().Contains($"== {canvas} ==");

    /// <summary>Plays story runs, each as a new player (up to three: a hard run can end in death), until one gets there.</summary>
    private void PlayStoryUntil(WeaponType weapon, System.Func<bool> reached) {
        for (int run = 0; run < 3; run++) {
            // Each try resets the engine and deletes the save folder so it starts as a new player;
            // Dedun's Trinket makes every kill drop loot.
            Engine.Reset();
            if (System.IO.Directory.Exists(saveDir)) { System.IO.Directory.Delete(saveDir, true); }
            StartStory(weapon, BossItem.DedunsTrinket);
            if (Bot.PlayUntil(reached, 4000)) { return; }
        }
        Assert.Fail(GameConsole.Screen());
    }

    [Fact]
    public void CerberusGivesBossLootAndTheKeepGoingScreenThenLeavingWins() {
        PlayStoryUntil(WeaponType.Revolver, () => Showing("KeepGoingCanvas"));
        string keepGoing = GameConsole.Do("show");
        // After the first temple one is done and one left, and the Cerberus kill is not saved
        // until the run ends.
        Assert.Contains("Last temple: 1", keepGoing);
        Assert.Contains("Temples left: 1", keepGoing);
        Assert.Equal(0, Data.scores.cerberusKilled);

        // Leaving ends the run as a win and saves one Cerberus kill.
        string win = GameConsole.Do("press LeaveButton");
        GameConsole.Do("wait 2");

        Assert.Contains("== WinCanvas ==", win);
        Assert.Equal(1, Data.scores.cerberusKilled);
        bool item = Data.things.bossItemsThePlayerHas.Keys.Any(k => k is BossItem.IxtabsNecklace or BossItem.KaalsLocket);
        // Cerberus loot is one of its two items or at least 1000 coins, and the weapon is kept
        // after a win.
        Assert.True(item || Data.things.coins >= 1000, "no boss loot");
        Assert.Contains(WeaponType.Revolver, Data.things.weaponsThePlayerHas);
    }

    [Fact]
    public void KeepGoingPlaysTheSecondTempleToTheBasiliskAndTheCompletedGameIsSaved() {
        bool basilisk = false;
        // Presses Keep Going whenever that canvas shows, checks the run is now in world 2, and
        // records whether more than 10 Basilisk body parts were ever present.
        PlayStoryUntil(WeaponType.Machinegun, () => {
            if (Showing("KeepGoingCanvas")) {
                GameConsole.Do("press KeepGoingButton");
                Assert.Equal(2, Bot.Controller.currentWorld.WorldNumber);
                Assert.True(Bot.Controller.keptGoing);
            }
            basilisk |= GameObject.FindGameObjectsWithTag("Enemy").Count(e => e.GetComponent<BasiliskBodyParts>() != null) > 10;
            return Showing("GameCompletedCanvas");
        });
        GameConsole.Do("wait 2");

        Assert.True(basilisk);
        // Reaching the completed-game screen saves both boss kills.
        Assert.Equal((1, 1), (Data.scores.cerberusKilled, Data.scores.basiliskKilled));
        Assert.True(Data.things.coins > 100);
    }

    [Fact]
    public void BossesChangePhaseAsTheirHealthFalls() {
        StartStory(WeaponType.Revolver);
        GameConsole.Do("wait 0.2");
        EnemyController enemies = Bot.Controller.enemyController;
        // Spawn waits half a second before reading the boss; PhaseAfterHit deals damage and reads
        // the state a second later.
        Enemy Spawn(BossType type) { enemies.SpawnBoss(type); GameConsole.Do("wait 0.5"); return enemies.boss; }
        string PhaseAfterHit(Enemy boss, int damage) { boss.RecieveHit(damage); GameConsole.Do("wait 1"); return boss.StateText(); }

        Enemy cerberus = Spawn(BossType.Cerberus);
        Assert.Equal("FirstPhase", cerberus.StateText());
        Assert.Equal("FirstPhase", PhaseAfterHit(cerberus, 140));
        // Cerberus keeps its first phase after 140 damage and changes after 20 more, 160 in all.
        Assert.Equal("SecondPhase", PhaseAfterHit(cerberus, 20));
        Object.Destroy(cerberus.gameObject);

        Enemy basilisk = Spawn(BossType.Basilisk);
        Assert.Equal("FirstPhase", basilisk.StateText());
        // The Basilisk changes phase after 200 and again after 150 more, 350 in all.
        Assert.Equal("SecondPhase", PhaseAfterHit(basilisk, 200));
        Assert.Equal("ThirdPhase", PhaseAfterHit(basilisk, 150));
    }

    [Fact]
    public void BasiliskCirclesInAndOutThenItsBodyHitsAtItsAttackSpeed() {
        StartStory(WeaponType.Revolver);
        GameConsole.Do("wait 0.2");
        var log = new System.IO.StringWriter();
        // State changes are logged as "from -> to" with color tags, which Logged searches for.
        Engine.LogWriter = log;
        EnemyController enemies = Bot.Controller.enemyController;
        enemies.SpawnBoss(BossType.Basilisk);
        GameConsole.Do("wait 0.5");
        Enemy basilisk = enemies.boss;
        Player player = Bot.Player;

        basilisk.RecieveHit(200);
        bool Logged(string from, string to) => log.ToString().Contains($"{from} <color=red>-></color> {to}");
        // In its second phase the Basilisk must go from CircleOut to CircleIn and back within 240
        // half-second waits.
        for (int i = 0; i < 240 && !(Logged("CircleOut", "CircleIn") && Logged("CircleIn", "CircleOut")); i++) { GameConsole.Do("wait 0.5"); }
        Assert.True(Logged("CircleOut", "CircleIn") && Logged("CircleIn", "CircleOut"));

        basilisk.RecieveHit(150);
        // After 150 more damage, waits up to 5 s for the third phase to move from Idle to Slither.
        for (int i = 0; i < 10 && !Logged("ThirdPhaseState : Idle", "Slither"); i++) { GameConsole.Do("wait 0.5"); }
        Engine.LogWriter = null;
        // The head is placed away from the player, while the last body part is put on the player
        // before each of 180 frames.
        basilisk.transform.position = new Vector3(0, 1.08f, -8);
        player.transform.position = new Vector3(0, 1.08f, 8);
        player.Heal(100);
        Transform tail = GameObject.FindGameObjectsWithTag("Enemy").Last(e => e.GetComponent<BasiliskBodyParts>() != null).transform;
        for (int frame = 0; frame < 180; frame++) {
            tail.position = player.transform.position;
            Engine.Step();
        }
        // Health, full beforehand, must end between 20 and 60: two to four losses of 20.
        Assert.InRange(player.Health, 100 - 4 * 20, 100 - 2 * 20);
    }

    /// <summary>Walks into room 1 and lets its enemies win.</summary>
    private static string DieInRoomOne() {
        Assert.True(Bot.PlayUntil(() => Bot.Controller?.currentRoom == 1));
        string screen = "";
        // Waits up to 200 s for the lose canvas, then 2 s more for the summary shown after it.
        for (int i = 0; i < 200 && !screen.Contains("== LoseCanvas =="); i++) { screen = GameConsole.Do("wait 1"); }
        return screen + GameConsole.Do("wait 2");
    }

    [Fact]
    public void DyingLosesTheWeaponAndTheEquippedItems() {
        StartStory(WeaponType.Revolver, BossItem.KaalsLocket, BossItem.DedunsTrinket, healthPacks: 0);
        Data.things.coins = 300;

        string lose = DieInRoomOne();

        // Death lists the weapon and both items as lost and removes them from what the player
        // owns, but coins are kept.
        Assert.Contains("Items lost", lose);
        Assert.Contains("Revolver\nKa'al's Locket\nDedun's Trinket", lose);
        Assert.DoesNotContain(WeaponType.Revolver, Data.things.weaponsThePlayerHas);
        Assert.Empty(Data.things.bossItemsThePlayerHas);
        Assert.True(Data.things.coins >= 300);
    }

    [Fact]
    public void DyingWithTheJadePendantKeepsTheItemsButNotTheCoins() {
        StartStory(WeaponType.Revolver, BossItem.JadePendant, BossItem.KaalsLocket, healthPacks: 0);
        Data.things.coins = 300;
        GameConsole.Do("wait 0.2");
        Scores.MatchResult match = Bot.Controller.matchResult;
        // Drops Basilisk items until Dedun's Trinket is among this run's finds.
        while (!match.bossItemsGotten.Contains(BossItem.DedunsTrinket)) { Bot.Controller.lootDropper.DropBossItem(BossType.Basilisk); }

        string lose = DieInRoomOne();

        // The Jade Pendant keeps the weapon, both equipped items and the found one, while coins
        // stay at exactly 300.
        Assert.Contains("Legendary items found", lose);
        Assert.Equal(300, Data.things.coins);
        Assert.Contains(WeaponType.Revolver, Data.things.weaponsThePlayerHas);
        Assert.Equal(new[] { BossItem.JadePendant, BossItem.KaalsLocket, BossItem.DedunsTrinket }, Data.things.bossItemsThePlayerHas.Keys.OrderBy(k => k));
    }

    [Fact]
    public void IxtabsNecklaceTurnsThreeSwipesRightIntoTheEnd() {
        StartStory(WeaponType.Revolver, BossItem.IxtabsNecklace, healthPacks: 3);
        // With the necklace equipped the three PlusButton presses take no packs into the run.
        Assert.Equal(0, Data.healthpacksToUse);
        GameConsole.Do("wait 0.5");

        GameConsole.Do("swipe right");
        GameConsole.Do("swipe right");
        GameConsole.Do("walk 0.2");
        // The third, fourth and fifth right swipes are expected to play Ixtabs1, Ixtabs2 and
        // Ixtabs3; the last ends the run with the lose screen and no controller, keeping both
        // necklace and weapon.
        Assert.Contains("> sound: Ixtabs1", GameConsole.Do("swipe right"));
        Assert.NotNull(Bot.Controller);
        Assert.Contains("> sound: Ixtabs2", GameConsole.Do("swipe right"));
        string end = GameConsole.Do("swipe right") + GameConsole.Do("wait 2");

        Assert.Contains("> sound: Ixtabs3", end);
        Assert.Contains("== LoseCanvas ==", end);
        Assert.Null(Bot.Controller);
        Assert.Equal(1, Data.things.bossItemsThePlayerHas[BossItem.IxtabsNecklace]);
        Assert.Contains(WeaponType.Revolver, Data.things.weaponsThePlayerHas);
    }

    [Fact]
    public void EachBossDropsOnlyItsOwnItemsOrCoins() {
        StartStory(WeaponType.Revolver);
        GameConsole.Do("wait 0.2");
        Controller c = Bot.Controller;
        for (int i = 0; i < 50; i++) { c.lootDropper.DropBossItem(BossType.Cerberus); }
        var cerberus = c.matchResult.bossItemsGotten.ToList();
        for (int i = 0; i < 50; i++) { c.lootDropper.DropBossItem(BossType.Basilisk); }
        // Skip separates the Basilisk's entries from the Cerberus ones earlier in the same list.
        var basilisk = c.matchResult.bossItemsGotten.Skip(cerberus.Count).ToList();

        Assert.Equal(new[] { BossItem.IxtabsNecklace, BossItem.KaalsLocket }, cerberus.Distinct().OrderBy(b => b));
        Assert.Equal(new[] { BossItem.JadePendant, BossItem.DedunsTrinket }, basilisk.Distinct().OrderBy(b => b));
        // Each drop without an item adds 1000 coins: 30 items from 100 drops means 70 * 1000 =
        // 70000.
        Assert.Equal(1000 * (100 - cerberus.Count - basilisk.Count), c.matchResult.coinsCollected);
    }
}
