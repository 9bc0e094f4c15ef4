using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Runs played from the play button with touches and frames, as in example/.</summary>
public class MatchTests : GameTest {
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
        Data.weaponTypeToUse = weapon;
        Data.difficultyLevel = difficulty;
        Last("press PracticePlayButton");
    }

    [Fact]
    public void TutorialIsPlayedThroughToTheWinScreen() {
        Boot();
        Last("press PlayButton", "press TutorialButton");
        Assert.Contains("Stand up and hold your phone", GameConsole.Screen());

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

        Assert.True(Bot.PlayUntil(() => c.currentRoom == 1));
        Assert.Contains("> sound: SongsEnemies", GameConsole.Do("wait 0.5"));
        Assert.True(Bot.PlayUntil(() => c.currentRoom == 2));
        Assert.True(c.matchResult.enemiesKilled > 0);

        Assert.True(Bot.PlayUntil(() => c.buildingLevel == 1, 3000), GameConsole.Screen() + GameConsole.Scene());
        Assert.Equal(0, c.currentRoom);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Plays into room 1 and waits there until an enemy has come within reach.</summary>
    private static Enemy NearEnemy(float within) {
        Assert.True(Bot.PlayUntil(() => Bot.Controller.currentRoom == 1 && GameObject.FindGameObjectsWithTag("Enemy").Any()));
        Enemy enemy = GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<Enemy>())
            .OrderBy(e => Bot.Flat(e.transform.position, Bot.Player.transform.position)).First();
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
        StartPractice(weapon);
        NearEnemy(2.5f);
        Gun gun = Bot.Player.weapon as Gun;

        GameConsole.Do(attack);
        if (gun != null) { Assert.True(gun.BulletsLeftInMagazine < gun.stats.magazineSize); }
        bool Hit() => Bot.Controller.matchResult.enemiesKilled > 0 || GameObject.FindGameObjectsWithTag("Enemy").Any(e => e.GetComponent<Enemy>().timesHit > 0);
        for (int i = 0; i < 4 && !Hit(); i++) {
            GameConsole.Do("wait 1.5");
            if (!Hit()) { NearEnemy(2f); GameConsole.Do(attack); }
        }

        Assert.True(Hit(), $"{weapon} missed");
        if (gun != null) {
            GameConsole.Do("wait 3");
            int ammo = gun.AmmoLeft + gun.BulletsLeftInMagazine;
            if (gun.BulletsLeftInMagazine == gun.stats.magazineSize) { GameConsole.Do(attack); }
            GameConsole.Do("swipe left");
            GameConsole.Do("wait 3.5");
            Assert.Equal(gun.stats.magazineSize, gun.BulletsLeftInMagazine);
            Assert.True(gun.AmmoLeft + gun.BulletsLeftInMagazine <= ammo);
        } else {
            Assert.Equal("\u221e", Bot.Player.weapon.AmmoText());
        }
        Assert.Empty(Engine.Errors);
    }
}
