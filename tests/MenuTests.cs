/*
 * Presses through the menu canvases as a player would and checks the printed screens, sounds,
 * popups and the DataManager fields each press changes. This covers credits, scoreboard, settings,
 * language, store, codex, play panels and the level-up panel. Settings tests reboot to show that
 * values come back from the save folder GameTest gives each test.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The menu screens, pressed through as a player does in example/.</summary>
public class MenuTests : GameTest {
    /// <summary>
    /// Do joins every command's output, for text that may appear at any step; Last keeps only the
    /// final screen.
    /// </summary>
    private static string Do(params string[] commands) => string.Concat(commands.Select(GameConsole.Do));

    private static string Last(params string[] commands) {
        string screen = "";
        foreach (string c in commands) { screen = GameConsole.Do(c); }
        return screen;
    }

    [Fact]
    public void MenuCreditsAndBackLeadBetweenScreens() {
        Boot();
        // Each Back goes one screen up, credits to menu and menu to welcome, and the screen left
        // must not be listed any more.
        Assert.Contains("== MenuCanvas ==", Last("press MenuButton"));
        string credits = Last("press CreditsButton");
        Assert.Contains("== CreditsCanvas ==", credits);
        Assert.DoesNotContain("MenuCanvas", credits);
        Assert.Contains("== MenuCanvas ==", Last("press BackButton"));
        string welcome = Last("press BackButton");
        Assert.Contains("== WelcomeCanvas ==", welcome);
        Assert.DoesNotContain("MenuCanvas", welcome);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ScoreboardShowsTheSavedTotals() {
        Boot();
        Data.SaveScore(new Scores.MatchResult { enemiesKilled = 4, coinsCollected = 30, xpGained = 100, scorePoints = 500 });

        string board = Last("press MenuButton", "press ScoreboardButton");

        Assert.Contains("Enemies killed: 4", board);
        // The board is expected to show one death after this single saved result.
        Assert.Contains("Deaths: 1", board);
        Assert.Contains("Total coins collected: 30", board);
        Assert.Contains("Highest score: 500", board);
        Assert.Contains("XP: 100", board);
    }

    [Fact]
    public void SettingsChangeAndAreSavedOnLeaving() {
        Boot();
        // Sets music to 0.4, toggles vibration off and turns the dyslexic font on, which the open
        // title uses at once.
        Do("press MenuButton", "press SettingsButton", "slide MusicSlider 0.4", "press VibrateButton", "press FontToggle");
        Assert.Equal(Data.dyslexicFontTMP, GameObject.Find("SettingsCanvas(Clone)").transform.Find("Title").GetComponent<TMP_Text>().font);
        Do("press BackButton", "press BackButton");
        // The static volume is reset before rebooting, so the 0.4 read back must come from the
        // saved settings.
        DataManager.MusicVolume = 1;

        Boot();

        Assert.Equal(0.4f, DataManager.MusicVolume, 3);
        Assert.False(Data.settings.Vibration);
        Assert.True(Data.settings.useDyslexicFont);
        Assert.Equal(Data.dyslexicFontTMP, GameObject.Find("WelcomeCanvas(Clone)").transform.Find("PlayButton").GetComponent<TMP_Text>().font);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LanguageChangeRelabelsTheScreens() {
        Boot();
        // Choosing Català relabels the open screen, switches the voice to "ca" and relabels the
        // welcome screen after Back.
        string settings = Last("press MenuButton", "press SettingsButton", "press LanguageSelect", "press Català");

        Assert.Contains("[LanguageSelect] Idioma: Català", settings);
        Assert.Contains("[BackButton] Enrere", settings);
        Assert.Contains("> voice: ca", settings);
        Assert.Contains("[SettingsButton] Configuració", Last("press BackButton"));
        Assert.Equal(Language.Català, Data.settings.language);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StoreSellsWhatThePlayerCanPayAndRefusesTheRest() {
        Boot();
        string store = Last("press StoreButton");
        // With the starting 100 coins the revolver's button is disabled, and pressing it changes
        // neither coins nor weapons.
        Assert.Contains("[BuyButton#1] Buy | (disabled)", store);
        Assert.Contains("[Info#1] Revolver", store);
        Last("press BuyButton#1");
        Assert.Equal(100, Data.things.coins);
        Assert.Empty(Data.things.weaponsThePlayerHas);

        Data.things.coins = 250;
        Last("press BackButton", "press StoreButton", "press BuyButton#1");

        // 250 coins minus the revolver's price leave 50.
        Assert.Equal(50, Data.things.coins);
        Assert.Equal(new[] { WeaponType.Revolver }, Data.things.weaponsThePlayerHas);
        string items = Last("press ItemsButton");
        Assert.Contains("Revolver", items);
        // The items screen lists the new weapon and the 5 starting health packs; its codex entry
        // shows damage 20.
        Assert.Contains("Health packs | 5", items);
        string panel = Last("press Revolver", "press CodexButton");
        Assert.Contains("== CodexCanvas ==", panel);
        Assert.Contains("Damage: 20", panel);
    }

    [Fact]
    public void CodexOpensAnEntryAndListsEnemiesOnceMet() {
        Boot();
        string codex = Last("press MenuButton", "press CodexButton");
        // Spider stays hidden until its entry is unlocked, then shows once the codex is reopened.
        Assert.DoesNotContain("Spider", codex);

        string entry = Last("press Shotgun");
        Assert.Contains("Damage: ", entry);
        Assert.Contains("[CloseButton] X", entry);

        Data.UnlockEnemyCodexEntry(EnemyType.Spider);
        Assert.Contains("Spider", Last("press BackButton", "press CodexButton"));
        Assert.Contains("Health: ", Last("press Spider"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlaySelectionsAreStoredInTheDataManager() {
        Boot();
        Data.settings.HasPlayedTutorial = true;
        Data.things.AddWeapon(WeaponType.Revolver);
        Data.things.AddWeapon(WeaponType.Bow);
        Data.things.AddBossItem(BossItem.KaalsLocket);
        Last("press PlayButton");

        string panel = Last("press PracticeButton");
        Assert.Contains("[GunSelect] Revolver", panel);
        // Two PlusButton presses give two packs; the single boss item picked goes into slot 2
        // while slot 1 stays empty.
        Do("press GunSelect", "press Bow", "press Difficulty", "press Hard", "press PlusButton", "press PlusButton", "press BossItemSelect");
        Do("press Ka'al's Locket");

        Assert.Equal(WeaponType.Bow, Data.weaponTypeToUse);
        Assert.Equal(DifficultyLevel.Hard, Data.difficultyLevel);
        Assert.Equal(2, Data.healthpacksToUse);
        Assert.Equal((BossItem.Nothing, BossItem.KaalsLocket), (Data.BossItemSlot1, Data.BossItemSlot2));
        // Closing and reopening the practice panel keeps Hard.
        Assert.Contains("[Difficulty] Hard", Last("press ClosePracticeButton", "press PracticeButton"));
        Assert.Equal(DifficultyLevel.Hard, Data.difficultyLevel);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheStartIsAPhoneWithMenuMusicPopupsVibrationAndTheDyslexicFont() {
        Assert.Contains("> sound: MenuMusic", Boot());
        string practice = Last("press PlayButton", "press PracticeButton");
        Assert.True(GameObject.Find("MenuSound").GetComponent<AudioSource>().isPlaying);
        Assert.DoesNotContain("GunSelect", practice);
        // Before the tutorial the practice panel shows a popup and no weapon selector.
        Assert.Contains("> popup: Play the tutorial first", practice);

        Assert.Contains("> popup: Blind mode", Do("press BackButton", "press MenuButton", "press SettingsButton", "press BlindModeButton"));
        // Vibrate is pressed twice, ending where it began, and the toggle prints a vibrate.
        Assert.Contains("> vibrate", Do("press BlindModeButton", "press VibrateButton", "press VibrateButton"));
        Assert.Contains("[BackButton] Back (OpenDyslexic)", Last("press FontToggle", "press BackButton"));

        Do("press BackButton", "press PlayButton", "press TutorialButton");
        Assert.True(Bot.PlayUntil(() => GameObject.FindGameObjectsWithTag("Enemy").Any()));
        string hit = "";
        // Taps while time is paused (timeScale 0) and waits otherwise, for up to 120 steps until
        // being hit prints a vibrate.
        for (int i = 0; i < 120 && !hit.Contains("> vibrate"); i++) { hit = GameConsole.Do(Time.timeScale == 0 ? "tap" : "wait 0.5"); }
        Assert.Contains("> vibrate", hit);
        Assert.True(Bot.Player.Health < 100);
    }

    [Fact]
    public void WelcomeShowsTheLevelUpPanelAfterALevelGained() {
        Boot();
        // 2600 XP passes the 2500 needed for level 1, so returning to the welcome screen shows the
        // level-up panel from 0 to 1.
        Data.SaveScore(new Scores.MatchResult { xpGained = 2600 });

        string welcome = Last("press MenuButton", "press BackButton");

        Assert.Contains("Level: 0\n1\n[CloseButton] X", welcome);
        Assert.DoesNotContain("PrevLevelText", Last("press CloseButton"));
    }
}
