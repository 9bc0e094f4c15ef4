/*
 * GameTest gives each test its own save folder through PERSISTENT_DATA_PATH, boots through
 * GameConsole, and afterwards resets the engine and deletes that folder. The tests share the
 * static engine, the console and the process-wide environment variable, so parallel runs are
 * turned off for the assembly. StartTests covers the first and second start, a damaged save and
 * blind mode.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game as example/ does, in a save folder of its own.</summary>
public abstract class GameTest : IDisposable {
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a new GUID folder.
    /// </summary>
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

    protected GameTest() => Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveDir);

    /// <summary>
    /// Looks DataManager up on each use, so after a reboot it finds the new one.
    /// </summary>
    protected static DataManager Data => GameObject.Find("DataManager").GetComponent<DataManager>();

    /// <summary>Boots and returns the first screen with what was said or shown.</summary>
    protected static string Boot() {
        GameConsole.Boot();
        return GameConsole.Do("show");
    }

    public void Dispose() {
        // The engine is reset before its save folder is deleted.
        Engine.Reset();
        if (Directory.Exists(saveDir)) { Directory.Delete(saveDir, true); }
    }
}

public class StartTests : GameTest {
    [Fact]
    public void FirstStartShowsWelcomeAndQuitSavesThreeFiles() {
        string screen = Boot();
        Assert.Contains("== WelcomeCanvas ==", screen);
        Assert.Contains("[PlayButton] Play", screen);
        Assert.Equal(100, Data.things.coins);

        GameConsole.Do("quit");

        // Quitting writes the three save files under data/.
        foreach (string file in new[] { "settings.bin", "scores.bin", "things.bin" }) {
            Assert.True(File.Exists(Path.Combine(saveDir, "data", file)), file);
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SecondStartReadsTheSavedSettingsBack() {
        Boot();
        DataManager.Volume = 0.25f;
        Data.things.coins = 7;
        GameConsole.Do("quit");
        // Volume is reset so the second boot must read 0.25 from the file and also apply it to the
        // listener.
        DataManager.Volume = 1;

        Boot();

        Assert.Equal(0.25f, DataManager.Volume);
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal(7, Data.things.coins);
    }

    [Fact]
    public void DamagedSaveFileGivesDefaults() {
        Directory.CreateDirectory(Path.Combine(saveDir, "data"));
        // Plain text in place of things.bin must give the default xp 0, coins 100 and 5 packs
        // without logging errors.
        File.WriteAllText(Path.Combine(saveDir, "data", "things.bin"), "not a save file");

        string screen = Boot();

        Assert.Contains("== WelcomeCanvas ==", screen);
        Assert.Equal((0, 100, 5), (Data.things.xp, Data.things.coins, Data.things.healthpackNumber));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BlindModeStartSpeaksAndShowsTheBlindCanvas() {
        Boot();
        // Blind mode is saved by quitting; the next boot speaks and shows the blind canvas in
        // place of the welcome one.
        Data.settings.UseBlindMode = true;
        GameConsole.Do("quit");

        string screen = Boot();

        Assert.Contains("> said: Blind Mode On", screen);
        Assert.Contains("> said: Menu", screen);
        Assert.Contains("== BlindCanvas ==", screen);
        Assert.DoesNotContain("WelcomeCanvas", screen);
        Assert.Empty(Engine.Errors);
    }
}
