/*
 * Each test starts the game with blind mode already saved as on, then acts only through console
 * commands (swipes, taps, keys, waits) and checks what was spoken and which game data changed.
 * Choose works out the swipes that move the current option to the one wanted, then taps it.
 * Several tests also check that Engine.Errors stayed empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Blind mode: every menu spoken, moved through by swipes and chosen by a tap, as in example/.</summary>
public class BlindTests : GameTest {
    private static BlindCanvas Blind => GameObject.Find("BlindCanvas(Clone)").GetComponent<BlindCanvas>();

    /// <summary>Boots with blind mode saved as on.</summary>
    private static string BootBlind(System.Action setUp = null) {
        // The first boot only gives access to the saved data; after the quit, the second boot
        // starts with blind mode and any setUp changes already in place, and its transcript is
        // returned.
        Boot();
        Data.settings.UseBlindMode = true;
        setUp?.Invoke();
        GameConsole.Do("quit");
        return Boot();
    }

    /// <summary>Swipes up or down to the option that starts with the text, then taps it; returns what was said.</summary>
    private static string Choose(string option) {
        string heard = "";
        // The first option whose name starts with the text is taken, so a short prefix picks the
        // earliest match.
        int target = Blind.optionList.FindIndex(o => o.Name.StartsWith(option));
        Assert.True(target >= 0, $"no option {option} in {string.Join(", ", Blind.optionList.Select(o => o.Name))}");
        // A swipe up moves to a higher index: from option 0 to target 2 takes two "swipe up". If a
        // swipe failed to change currentOption, this loop would never end.
        while (Blind.currentOption != target) { heard += GameConsole.Do(Blind.currentOption < target ? "swipe up" : "swipe down"); }
        return heard + GameConsole.Do("tap");
    }

    [Fact]
    public void SwipesMoveThroughAListAndATapChooses() {
        BootBlind();

        string moved = GameConsole.Do("swipe up");
        Assert.Contains("> said: Play", moved);
        Assert.Contains("Menu\nPlay\nStore", moved);
        // The arrow key moves through the list the same way a swipe down does, back from Play to
        // Menu.
        Assert.Contains("> said: Menu", GameConsole.Do("key DownArrow"));

        string menu = Choose("Menu");
        Assert.Contains("> said: Scoreboard", menu);
        // The three transcripts are joined, so Credits only needs to be spoken in one of them.
        Assert.Contains("> said: Credits", Choose("Credits") + Choose("Back") + Choose("Credits"));
        Choose("Back");
        Choose("Back");
        Choose("Play");
        // Back from the play panel returns to the main list with Menu first, just as at boot.
        Assert.Contains("> said: Menu", Choose("Back"));
        Assert.Equal("Menu", Blind.optionList[0].Name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SettingsChangeVolumeAndLanguageAndTurnBlindModeOff() {
        BootBlind();
        Choose("Menu");
        Choose("Settings");
        Choose("Volume");
        Choose("40");
        // The 40% option is stored as 0.4, compared to three decimal places.
        Assert.Equal(0.4f, DataManager.Volume, 3);
        Choose("Language");
        string spanish = Choose("Español");
        Assert.Contains("> said: Volumen", spanish);
        Assert.Contains("> said: Desactivado", Choose("Modo invidente"));
        Choose("Volver");
        // Resetting the volume before the normal boot shows that the 0.4 checked below comes from
        // saved settings, not from the value still held in memory.
        DataManager.Volume = 1;

        string sighted = Boot();

        Assert.Equal(0.4f, DataManager.Volume, 3);
        Assert.Equal(Language.Español, DataManager.language);
        Assert.Contains("== WelcomeCanvas ==", sighted);
        Assert.Contains("[MenuButton] Menú", sighted);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StoreSellsOnlyWhatThePlayerCanPay() {
        // Starting from 250 coins, the revolver leaves 50. The three health-pack choices then end
        // at 0 coins and 7 packs, so the list never offers more than the coins left can pay for.
        BootBlind(() => Data.things.coins = 250);
        Choose("Store");
        Choose("Store");
        Choose("Revolver");
        Assert.Equal(50, Data.things.coins);
        Assert.Contains(WeaponType.Revolver, Data.things.weaponsThePlayerHas);
        Assert.DoesNotContain(Blind.optionList, o => o.Name.StartsWith("Revolver"));

        Choose("Back");
        Choose("Items");
        Choose("Revolver");
        Choose("Health packs");
        Choose("Health packs");
        Choose("Health packs");
        Assert.Equal(0, Data.things.coins);
        Assert.Equal(7, Data.things.healthpackNumber);
        Assert.Equal("Health packs 7", Blind.optionList[0].Name);
    }

    [Fact]
    public void CodexSpeaksTheEntries() {
        BootBlind();
        Choose("Menu");
        Choose("Codex");
        Choose("Legendary items");

        // The legendary-items list must show the owned pendant, not the placeholder for an empty
        // list.
        Assert.DoesNotContain(Blind.optionList, o => o.Name == MyStrings.UIStrings.Nothing);
        string entry = Choose(MyStrings.BossItemTranslator(BossItem.JadePendant));
        Assert.Contains("> said: " + MyStrings.CodexEntries.BossItemCodexEntry(BossItem.JadePendant), entry);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StoryPanelStartsARunWithTheChosenWeaponAndTheEndIsSpoken() {
        BootBlind(() => {
            Data.settings.HasPlayedTutorial = true;
            Data.things.AddWeapon(WeaponType.Revolver);
            Data.things.AddWeapon(WeaponType.Bow);
            Data.things.AddBossItem(BossItem.IxtabsNecklace);
        });
        Choose("Play");
        Choose("Play");
        Choose("Weapon");
        Choose("Bow");
        Choose("Legendary items");
        Choose("Ixtab");
        Choose("Play");
        // Gives the run time to start before the controller and player are checked.
        GameConsole.Do("wait 0.5");

        Assert.Equal(PlayMode.Story, Bot.Controller.playMode);
        Assert.Equal(WeaponType.Bow, Bot.Player.weapon.weaponType);
        // The transcripts of the three swipes and the wait are joined, so the end-of-run messages
        // can appear in any of them.
        string end = GameConsole.Do("swipe right") + GameConsole.Do("swipe right") + GameConsole.Do("swipe right") + GameConsole.Do("wait 1");

        Assert.Contains("> said: Time: ", end);
        Assert.Contains("== LoseCanvas ==", end);
        Assert.Contains("> said: Menu", GameConsole.Do("key Escape"));
    }
}
