/*
 * Plays whole tutorial and practice runs through GameConsole commands (presses, taps, swipes,
 * waits) and Bot, then checks the Controller's rooms, level and match result, the player's weapon
 * and health, loot packs and saved scores. StartPractice boots a new game and goes through the
 * play and practice panels, so each practice test starts inside a running match. NearEnemy then
 * plays on into room 1 and turns the player toward the closest enemy. Most tests end by requiring
 * that Engine.Errors stayed empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Runs played from the play button with touches and frames, as in example/.</summary>
public class MatchTests : GameTest {
    /// <summary>
    /// Runs the commands in order and returns only the last command's screen; earlier output is
    /// dropped.
    /// </summary>
    private static string Last(params string[] commands) {
        string screen = "";
        foreach (string c in commands) { screen = GameConsole.Do(c); }
        return screen;
    }

    private static void StartPractice(WeaponType weapon, DifficultyLevel difficulty = DifficultyLevel.Easy) {
        Boot();
        Data.settings.HasPlayedTutorial = true;
        Data.things.AddWeapon(weapon);
        Data.difficultyLevel = difficulty;
        Last("press PlayButton", "press PracticeButton");
        // Weapon and difficulty are written again once the practice panel is open, so the run
        // starts with these values even if opening the panel set its own.
        Data.weaponTypeToUse = weapon;
        Data.difficultyLevel = difficulty;
        // Each PlusButton press takes one health pack into the run, so it starts with two.
        Last("press PlusButton", "press PlusButton", "press PracticePlayButton");
    }

    [Fact]
    public void TutorialIsPlayedThroughToTheWinScreen() {
        Boot();
        Last("press PlayButton", "press TutorialButton");
        Assert.Contains("Stand up and hold your phone", GameConsole.Screen());

        // The screen and scene dump form the failure message, showing where a run stopped short of
        // the win canvas.
        Assert.True(Bot.PlayUntil(() => GameConsole.Screen().Contains("== WinCanvas ==")), GameConsole.Screen() + GameConsole.Scene());

        Assert.True(Data.settings.HasPlayedTutorial);
        Assert.Equal(1, Data.scores.deaths);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PracticeClearsRoomsAndTakesTheLiftToTheNextLevel() {
        StartPractice(WeaponType.Revolver);
        Controller c = Bot.Controller;
        Assert.Equal(PlayMode.Practice, c.playMode);

        // Rooms count from 0, so reaching room 2 means room 1 was cleared, and kills must then be
        // in the match result.
        Assert.True(Bot.PlayUntil(() => c.currentRoom == 1));
        Assert.Contains("> sound: SongsEnemies", GameConsole.Do("wait 0.5"));
        Assert.True(Bot.PlayUntil(() => c.currentRoom == 2));
        Assert.True(c.matchResult.enemiesKilled > 0);

        // Building level 1 means the lift was taken; the larger limit leaves time to clear the
        // remaining rooms, and room numbering restarts at 0.
        Assert.True(Bot.PlayUntil(() => c.buildingLevel == 1, 3000), GameConsole.Screen() + GameConsole.Scene());
        Assert.Equal(0, c.currentRoom);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Plays into room 1 and waits there until an enemy has come within reach.</summary>
    private static Enemy NearEnemy(float within) {
        // Bot.Controller can be null before a match exists, hence the null-conditional.
        Assert.True(Bot.PlayUntil(() => Bot.Controller?.currentRoom == 1 && GameObject.FindGameObjectsWithTag("Enemy").Any()));
        // Takes the enemy with the smallest Bot.Flat distance at this moment; enemies spawned
        // later are not considered.
        Enemy enemy = GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<Enemy>())
            .OrderBy(e => Bot.Flat(e.transform.position, Bot.Player.transform.position)).First();
        // Turns and waits in 0.2 s steps for at most 60 steps (12 s) or until within range; the
        // enemy is returned even if it never came that close.
        for (int i = 0; i < 60 && Bot.Flat(enemy.transform.position, Bot.Player.transform.position) > within; i++) {
            Bot.Face(enemy.transform.position);
            GameConsole.Do("wait 0.2");
        }
        Bot.Face(enemy.transform.position);
        return enemy;
    }

    [Theory]
    [InlineData(WeaponType.Revolver, "tap")]
    [InlineData(WeaponType.Shotgun, "tap")]
    [InlineData(WeaponType.Machinegun, "tap 0.5")]
    [InlineData(WeaponType.Bow, "tap 1.2")]
    [InlineData(WeaponType.Slingshot, "tap 0.7")]
    [InlineData(WeaponType.Sword, "tap")]
    [InlineData(WeaponType.Spear, "tap")]
    public void EachWeaponHitsAnEnemyAndReloads(WeaponType weapon, string attack) {
        // Melee weapons are not Gun instances, so gun is null for them and the ammo checks are
        // skipped.
        StartPractice(weapon);
        NearEnemy(2.5f);
        Gun gun = Bot.Player.weapon as Gun;

        GameConsole.Do(attack);
        if (gun != null) { Assert.True(gun.BulletsLeftInMagazine < gun.stats.magazineSize); }
        // A hit is either a kill or any tagged enemy with timesHit above zero.
        bool Hit() => Bot.Controller.matchResult.enemiesKilled > 0 || GameObject.FindGameObjectsWithTag("Enemy").Any(e => e.GetComponent<Enemy>().timesHit > 0);
        // Up to four retries: wait 1.5 s for a shot to land, and if still nothing, approach to
        // within 2 units and attack again.
        for (int i = 0; i < 4 && !Hit(); i++) {
            GameConsole.Do("wait 1.5");
            if (!Hit()) { NearEnemy(2f); GameConsole.Do(attack); }
        }

        Assert.True(Hit(), $"{weapon} missed");
        if (gun != null) {
            // Waits first so any reload under way finishes before the ammo total is taken.
            GameConsole.Do("wait 3");
            int ammo = gun.AmmoLeft + gun.BulletsLeftInMagazine;
            // A full magazine loses one round first so the reload swipe has something to refill.
            if (gun.BulletsLeftInMagazine == gun.stats.magazineSize) { GameConsole.Do(attack); }
            // After the reload the magazine must be full and magazine plus reserve must not exceed
            // the earlier total, so rounds only move from the reserve.
            GameConsole.Do("swipe left");
            GameConsole.Do("wait 3.5");
            Assert.Equal(gun.stats.magazineSize, gun.BulletsLeftInMagazine);
            Assert.True(gun.AmmoLeft + gun.BulletsLeftInMagazine <= ammo);
        } else {
            // Weapons without a Gun report this fixed text instead of a count.
            Assert.Equal("\u221e", Bot.Player.weapon.AmmoText());
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ReloadTopsUpAPartlyLoadedMagazineFromASmallReserve() {
        StartPractice(WeaponType.Revolver);
        GameConsole.Do("wait 0.5");
        var gun = (Gun)Bot.Player.weapon;
        gun.SetAmmo(3);

        // With SetAmmo(3), one shot and a reload are expected to leave a full magazine and 2 in
        // reserve, so only the missing round is moved.
        GameConsole.Do("tap");
        GameConsole.Do("swipe left");
        GameConsole.Do("wait 3");

        Assert.Equal((gun.stats.magazineSize, 2), (gun.BulletsLeftInMagazine, gun.AmmoLeft));
    }

    [Fact]
    public void TurningThePhoneTurnsThePlayerAlikeAtAnyFrameRate() {
        StartPractice(WeaponType.Revolver);
        Transform me = Bot.Player.transform;
        // Applies a gyro yaw rate of -0.5 for one Engine.Run with the given frame step, then
        // clears it and returns the yaw change in degrees.
        float Turned(float dt) {
            float before = me.eulerAngles.y;
            Input.gyro.rotationRateUnbiased = new Vector3(0, -0.5f, 0);
            Engine.Run(1, dt);
            Input.gyro.rotationRateUnbiased = Vector3.zero;
            // Adding 360 before the modulo keeps the result in 0..360 when the yaw wraps past 0.
            return (me.eulerAngles.y - before + 360) % 360;
        }

        // Both frame steps must give the same turn, 0.5 rad in degrees (about 28.65), to one
        // decimal place.
        Assert.Equal(0.5f * 180 / System.MathF.PI, Turned(1f / 30), 1);
        Assert.Equal(0.5f * 180 / System.MathF.PI, Turned(1f / 60), 1);
    }

    [Fact]
    public void AnImpCanBeTouchedAndKilledAsItAppearsAndWalksOnlyInMelee() {
        StartPractice(WeaponType.Revolver);
        Controller c = Bot.Controller;
        Assert.True(Bot.PlayUntil(() => c.currentRoom == 1));
        EnemySpawner spawner = c.enemyController.enemySpawner;
        Transform me = Bot.Player.transform;
        Enemy Imp() { spawner.SpawnIndividual(EnemyType.Imp); return spawner.enemyList.Last().GetComponent<Enemy>(); }
        // Kills every non-imp with a hit of 1000; ToList copies the selection before any hit is
        // dealt.
        void OnlyImps() { foreach (GameObject e in spawner.enemyList.Where(e => e.GetComponent<Imp>() == null).ToList()) { e.GetComponent<Enemy>().RecieveHit(1000); } }
        Enemy appearing = Imp(), imp = Imp();
        OnlyImps();

        // The first imp is put on the player while it appears, and one hit of 10 a second later
        // must kill it.
        appearing.transform.position = me.position;
        GameConsole.Do("wait 1");
        appearing.RecieveHit(10);
        GameConsole.Do("wait 0.5");
        Assert.Equal(1, c.matchResult.impsKilled);
        Assert.Empty(Engine.Errors);

        GameConsole.Do("wait 3");
        bool left = false;
        // Each step removes new non-imps and heals the player; an imp in Melee is moved 8 units in
        // front of the player, and the loop ends once it has left Melee, after at most 600 steps.
        for (int i = 0; i < 600 && !left; i++) {
            OnlyImps();
            Bot.Player.Heal(100);
            bool melee = imp.StateText() == "Melee";
            if (melee) { imp.transform.position = me.position + me.forward * 8; }
            GameConsole.Do("wait 0.5");
            left = melee && imp.StateText() != "Melee";
        }
        Assert.True(left);
        // After leaving melee the imp must not play its walk sound for 1.5 s.
        string after = GameConsole.Do("wait 1.5");
        Assert.NotEqual("Melee", imp.StateText());
        Assert.DoesNotContain("EnemyImpWalk", after);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void KillCountsInTheMatchResultAndDropsLootThatIsPickedUp() {
        StartPractice(WeaponType.Revolver);
        // Dedun's Trinket makes every kill drop loot, so the first kill must leave a pack.
        Data.BossItemSlot1 = BossItem.DedunsTrinket;
        Controller c = Bot.Controller;

        Assert.True(Bot.PlayUntil(() => c.matchResult.enemiesKilled == 1));

        Assert.Equal(1, c.matchResult.corpsesKilled);
        Assert.True(c.matchResult.xpGained > 0 && c.matchResult.scorePoints > 0);
        GameObject pack = GameObject.Find("Pack");
        Assert.NotNull(pack);
        LootDrops type = pack.GetComponent<Pack>().type;
        // Ammo, health packs and coins are read before the pickup so the switch below can tell
        // which one grew.
        var gun = (Gun)Bot.Player.weapon;
        (int ammo, int packs, int coins) = (gun.AmmoLeft, Bot.Player.HealthpackNumber, c.matchResult.coinsCollected);

        // Picking up the pack destroys it, which Unity's overloaded == null then reports.
        Bot.WalkTo(pack.transform.position, 0.2f);

        Assert.True(pack == null);
        Assert.True(type switch {
            LootDrops.ammopack => gun.AmmoLeft > ammo,
            LootDrops.healthpack => Bot.Player.HealthpackNumber == packs + 1,
            _ => c.matchResult.coinsCollected > coins,
        }, type.ToString());
    }

    [Fact]
    public void SwipeRightHealsWithAHealthPack() {
        StartPractice(WeaponType.Revolver);
        NearEnemy(2f);
        // Waits near an enemy, at most 40 half-second steps, until health is 80 or less, so the
        // pack's effect can show.
        for (int i = 0; i < 40 && Bot.Player.Health > 80; i++) { GameConsole.Do("wait 0.5"); }
        int health = Bot.Player.Health, packs = Bot.Player.HealthpackNumber;
        Assert.True(health <= 80 && packs > 0);

        string screen = GameConsole.Do("swipe right");

        Assert.Contains("> sound: PlayerUseHealthpack", screen);
        Assert.Equal(packs - 1, Bot.Player.HealthpackNumber);
        // Health must rise by at least 20 - 10 = 10, leaving room for damage taken during the
        // swipe.
        Assert.True(Bot.Player.Health >= health + 20 - 10);
    }

    [Fact]
    public void DeathShowsTheLoseScreenAndSavesTheScore() {
        // Hard difficulty and standing near an enemy lead to death within the 120 one-second
        // waits.
        StartPractice(WeaponType.Revolver, DifficultyLevel.Hard);
        NearEnemy(2f);
        string screen = "";
        for (int i = 0; i < 120 && !screen.Contains("== LoseCanvas =="); i++) { screen = GameConsole.Do("wait 1"); }

        Assert.Contains("== LoseCanvas ==", screen);
        Assert.Contains("> sound: PlayerDeath", screen);
        // Three more seconds lead to the result text; the GameManager object must be gone by then.
        screen = GameConsole.Do("wait 3");
        Assert.Contains("Enemies killed: 0", screen);
        Assert.Null(GameObject.Find("GameManager"));
        Assert.Equal(1, Data.scores.deaths);
        Assert.Contains("== WelcomeCanvas ==", GameConsole.Do("press BackButton"));

        // A new boot reads the saved scores, so the death must still be counted.
        Boot();
        Assert.Equal(1, Data.scores.deaths);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MapForASeedIsAChainOfTouchingRooms() {
        StartPractice(WeaponType.Revolver);
        Controller c = Bot.Controller;

        var first = MapGenerator.GenerateMap(8, 1234, c, 20).Select(r => r.center).ToList();
        var again = MapGenerator.GenerateMap(8, 1234, c, 20).Select(r => r.center).ToList();

        Assert.Equal(first, again);
        // Asking for 8 gives 9 distinct centers, the first at the origin, each 40 units from the
        // one before, to 3 decimals.
        Assert.Equal(9, first.Count);
        Assert.Equal(Vector3.zero, first[0]);
        Assert.Equal(first.Count, first.Distinct().Count());
        for (int i = 1; i < first.Count; i++) { Assert.Equal(40, Vector3.Distance(first[i], first[i - 1]), 3); }
    }

    [Fact]
    public void EnemiesSpawnAwayFromThePlayerInsideTheRoom() {
        StartPractice(WeaponType.Revolver, DifficultyLevel.Hard);
        Controller c = Bot.Controller;
        // Expected: 20 - 1 - 2 * 2 = 15.
        Assert.Equal(20 - 1 - 2 * 2, c.radiusOfNoSpawn);

        for (int i = 0; i < 200; i++) {
            Vector3 spot = c.GetPositionAwayFromPlayer();
            Assert.True(c.CheckIfPositionIsInRoom(spot), spot.ToString());
            // The 0.01 allowance covers float rounding at the edge of the radius.
            Assert.True(Vector3.Distance(spot, Bot.Player.transform.position) >= c.radiusOfNoSpawn - 0.01f, spot.ToString());
        }
    }

    [Fact]
    public void ScorePointsAreMultipliedByTheWeapon() {
        StartPractice(WeaponType.Bow);
        // With the bow, 10 gained points are recorded as 20.
        Bot.Controller.GainScorePoints(10);
        Assert.Equal(20, Bot.Controller.matchResult.scorePoints);
    }

    [Fact]
    public void DedunsTrinketMakesEveryKillDropLoot() {
        StartPractice(WeaponType.Revolver);
        GameConsole.Do("wait 0.2");
        LootDropper loot = Bot.Controller.lootDropper;
        // Returns all tagged packs in the scene, including those from earlier calls.
        int Drops() { for (int i = 0; i < 100; i++) { loot.DropLoot(new Vector3(5, 1, 5), false); } return GameObject.FindGameObjectsWithTag("Pack").Length; }

        int without = Drops();
        // Without the trinket some drops leave nothing: between 50 and 99 of 100.
        Assert.InRange(without, 50, 99);
        Data.BossItemSlot2 = BossItem.DedunsTrinket;
        // With the trinket all 100 new drops leave a pack, so the running total grows by exactly
        // 100.
        Assert.Equal(without + 100, Drops());
    }

    [Fact]
    public void MeleePlayersGetNoAmmoPacks() {
        StartPractice(WeaponType.Sword);
        Data.BossItemSlot1 = BossItem.DedunsTrinket;
        GameConsole.Do("wait 0.2");

        for (int i = 0; i < 60; i++) { Bot.Controller.lootDropper.DropLoot(new Vector3(5, 1, 5), false); }

        var types = GameObject.FindGameObjectsWithTag("Pack").Select(p => p.GetComponent<Pack>().type).ToList();
        // One pack per drop because of the trinket, and none may be ammo for a sword.
        Assert.Equal(60, types.Count);
        Assert.DoesNotContain(LootDrops.ammopack, types);
    }
}
