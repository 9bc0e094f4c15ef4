/*
 * Checks rules that run without booting the engine: XP levels, mapping weapons to buyables, adding
 * match results with their extra points, and the binary save file. Only the save test touches
 * disk, in a temp folder of its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

/// <summary>The game's rules that need no running engine.</summary>
public class RulesTests {
    [Fact]
    public void LevelFollowsXpAndReportsALevelUp() {
        var things = new PlayerThings(0, 100, 5);
        Assert.Equal(0, things.Level);
        // Starting at level 0, level 1 needs 2500 XP.
        Assert.Equal(2500, things.XPNeededForNextLevel());

        // 2499 XP stays at level 0; one more reaches 2500, and AddXP returns true with the levels
        // before and after in its out values.
        Assert.False(things.AddXP(2499, out int before, out int after));
        Assert.Equal((0, 0), (before, after));
        Assert.True(things.AddXP(1, out before, out after));
        Assert.Equal((0, 1), (before, after));
        // At level 1 the next step is 10000 in total, so 7500 remain.
        Assert.Equal(10000 - 2500, things.XPNeededForNextLevel());
    }

    [Fact]
    public void WeaponsAndBuyablesMapByName() {
        // Every weapon maps to the buyable of the same name and back; a buyable that is no weapon
        // throws.
        foreach (WeaponType weapon in Enum.GetValues(typeof(WeaponType))) {
            Buyable buyable = Weapon.WeaponTypeToBuyable(weapon);
            Assert.Equal(weapon.ToString(), buyable.ToString());
            Assert.Equal(weapon, Weapon.BuyableToWeaponType(buyable));
        }
        Assert.Throws<Exception>(() => Weapon.BuyableToWeaponType(Buyable.HealthPacks));
    }

    [Fact]
    public void MatchResultsAddUpAndEarnExtraPoints() {
        var first = new Scores.MatchResult { xpGained = 10, coinsCollected = 5, time = 20, enemiesKilled = 3, roomsCompleted = 2, bossItemsGotten = { BossItem.JadePendant } };
        var second = new Scores.MatchResult { xpGained = 1, coinsCollected = 2, time = 30, enemiesKilled = 1, roomsCompleted = 1, HealthLeft = 50, AmmoLeft = 4, bossItemsGotten = { BossItem.KaalsLocket } };

        Scores.MatchResult sum = first + second;

        // Fields add one by one (time 20 + 30 = 50, kills 3 + 1 = 4), and boss items are joined
        // first-then-second.
        Assert.Equal((11, 7, 50f, 4, 3), (sum.xpGained, sum.coinsCollected, sum.time, sum.enemiesKilled, sum.roomsCompleted));
        Assert.Equal(new List<BossItem> { BossItem.JadePendant, BossItem.KaalsLocket }, sum.bossItemsGotten);
        // 3 rooms: time bonus 3*30-50 = 40, health 3*50 = 150, ammo 4*3 = 12.
        Assert.Equal(202, sum.ExtraPoints());
        // A slow run earns no negative time bonus.
        Assert.Equal(0, new Scores.MatchResult { roomsCompleted = 1, time = 500 }.ExtraPoints());
    }

    [Fact]
    public void SaveFileRoundTripsAndRefusesForeignTypes() {
        string dir = Path.Combine(Path.GetTempPath(), "save-test-" + Guid.NewGuid());
        // The data folder does not exist yet, so writing has to create it.
        string path = Path.Combine(dir, "data", "things.bin");
        var things = new PlayerThings(2600, 40, 3);
        things.AddWeapon(WeaponType.Bow);
        things.AddBossItem(BossItem.KaalsLocket);
        things.UnlockBossCodex(BossType.Basilisk);

        SaveHelper.WriteToBinaryFile(path, things);
        PlayerThings loaded = SaveHelper.ReadFromBinaryFile<PlayerThings>(path);

        Assert.Equal((2600, 40, 3), (loaded.xp, loaded.coins, loaded.healthpackNumber));
        Assert.Equal(new[] { WeaponType.Bow }, loaded.weaponsThePlayerHas);
        Assert.Equal(1, loaded.bossItemsThePlayerHas[BossItem.KaalsLocket]);
        Assert.Equal(new[] { BossType.Basilisk }, loaded.bossesInCodex);
        // A successful save is reported as a "Saved" toast in the engine output.
        Assert.Contains("toast: Saved", UnityEngine.Engine.TakeOutput());

        string foreign = Path.Combine(dir, "foreign.bin");
        using (var stream = File.Create(foreign)) {
#pragma warning disable SYSLIB0011
            // BinaryFormatter is marked obsolete, hence the suppressed warning; a file holding a
            // type the game doesn't use must read back as null.
            new BinaryFormatter().Serialize(stream, new ForeignSave { note = "not the game's" });
#pragma warning restore SYSLIB0011
        }
        Assert.Null(SaveHelper.ReadFromBinaryFile<object>(foreign));
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// A serializable type outside the game's save types, used only to write the foreign file.
    /// </summary>
    [Serializable]
    public class ForeignSave {
        public string note;
    }
}
