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
}
