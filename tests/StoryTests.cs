using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Story runs: the two temples, their bosses, keep going or leave, and the boss items.</summary>
public class StoryTests : GameTest {
    /// <summary>Starts a story run from the adventure panel, with 30 health packs and the given items equipped.</summary>
    private static void StartStory(WeaponType weapon, BossItem slot1 = BossItem.Nothing, BossItem slot2 = BossItem.Nothing) {
        Boot();
        Data.settings.HasPlayedTutorial = true;
        Data.things.AddWeapon(weapon);
        Data.things.AddBossItem(slot1);
        Data.things.AddBossItem(slot2);
        Data.things.healthpackNumber = 30;
        GameConsole.Do("press PlayButton");
        GameConsole.Do("press AdventureButton");
        Data.weaponTypeToUse = weapon;
        Data.BossItemSlot1 = slot1;
        Data.BossItemSlot2 = slot2;
        for (int i = 0; i < 30; i++) { GameConsole.Do("press PlusButton"); }
        GameConsole.Do("press StoryPlayButton");
    }

    private static bool Showing(string canvas) => GameConsole.Screen().Contains($"== {canvas} ==");

    /// <summary>Plays World 1 and checks Cerberus on the way: its second phase comes at half health.</summary>
    private static void PlayToCerberus() {
        Assert.True(Bot.PlayUntil(() => GameObject.FindGameObjectsWithTag("Enemy").Any(e => e.GetComponent<Enemy>().isBoss), 3000), GameConsole.Screen());
        Enemy cerberus = GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<Enemy>()).First(e => e.isBoss);
        Assert.Equal(BossType.Cerberus, cerberus.bossType);
        GameConsole.Do("wait 0.1");
        Assert.Equal("FirstPhase", cerberus.StateText());
        Assert.True(Bot.PlayUntil(() => cerberus == null || cerberus.HealthPercentage <= 50, 1000));
        if (cerberus != null && cerberus.Health > 0) {
            GameConsole.Do("wait 0.6");
            Assert.True(cerberus == null || cerberus.StateText() == "SecondPhase");
        }
        Assert.True(Bot.PlayUntil(() => Showing("KeepGoingCanvas"), 1000), GameConsole.Screen());
    }

    [Fact]
    public void CerberusGivesBossLootAndTheKeepGoingScreenThenLeavingWins() {
        StartStory(WeaponType.Revolver, BossItem.DedunsTrinket);
        PlayToCerberus();
        string keepGoing = GameConsole.Do("show");
        Assert.Contains("Last temple: 1", keepGoing);
        Assert.Contains("Temples left: 1", keepGoing);
        Assert.Equal(0, Data.scores.cerberusKilled);

        string win = GameConsole.Do("press LeaveButton");
        GameConsole.Do("wait 2");

        Assert.Contains("== WinCanvas ==", win);
        Assert.Equal(1, Data.scores.cerberusKilled);
        bool item = Data.things.bossItemsThePlayerHas.Keys.Any(k => k is BossItem.IxtabsNecklace or BossItem.KaalsLocket);
        Assert.True(item || Data.things.coins >= 1000, "no boss loot");
        Assert.Contains(WeaponType.Revolver, Data.things.weaponsThePlayerHas);
        Assert.Empty(Engine.Errors);
    }
}
