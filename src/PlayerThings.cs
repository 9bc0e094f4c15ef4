using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System;

/// <summary>
/// Things are Coins, Xp, Weapons, your level, Health packs. What you take to boss fights.
/// </summary>
[Serializable]
public class PlayerThings {
    public int xp;
    public int coins;
    public int healthpackNumber;
    /// <summary>
    /// Weapons you own.
    /// </summary>
    public List<WeaponType> weaponsThePlayerHas = new List<WeaponType>();
    [OptionalField(VersionAdded = 3)]
    public Dictionary<BossItem, int> bossItemsThePlayerHas = new Dictionary<BossItem, int>();
    [OptionalField(VersionAdded = 2)]
    public List<EnemyType> enemiesInCodex = new List<EnemyType>();
    [OptionalField(VersionAdded = 2)]
    public List<BossType> bossesInCodex = new List<BossType>();

    /// <summary>
    /// Things are Coins, Xp, Weapons etc.
    /// </summary>
    /// <param name="xp"></param>
    /// <param name="coins"></param>
    /// <param name="healthpackNumber"></param>
    public PlayerThings(int xp, int coins, int healthpackNumber) {
        this.xp = xp;
        this.coins = coins;
        this.healthpackNumber = healthpackNumber;
        weaponsThePlayerHas = new List<WeaponType>();
        enemiesInCodex = new List<EnemyType>();
        bossesInCodex = new List<BossType>();
        bossItemsThePlayerHas = new Dictionary<BossItem, int>();
    }

    /// <summary>
    /// Buyables that are unlocked at your current Level.
    /// </summary>
    /// <returns></returns>
    public List<Buyable> buyablesAvailable() {

        var unlocks = StoreManager.UnlockTable
            .Where(buy => buy.Key <= Level)
            .Select(buy => buy.Value);
        return unlocks.ToList();
    }

    /// <summary>
    /// It increases health HealthPackNumber by i; i can be negative.
    /// </summary>
    /// <param name="i"></param>
    public void IncreaseHealthPack(int i) {
        healthpackNumber += i;
    }

    /// <summary>
    /// Returns Sorted list of weaponsThePlayerHas by when they unlock. Does not change their order in WTPH.
    /// </summary>
    /// <returns></returns>
    public List<WeaponType> WeaponsSorted() {

        var sorted = new List<WeaponType>(weaponsThePlayerHas);
        sorted.Sort(delegate (WeaponType x, WeaponType y) {
            return StoreManager.LevelToUnlockBuyable(Weapon.WeaponTypeToBuyable(x))
                .CompareTo(StoreManager.LevelToUnlockBuyable(Weapon.WeaponTypeToBuyable(y)));
        });
        return sorted;
    }

    /// <summary>
    /// If "typeToAdd" is not already in the list then add it.
    /// </summary>
    /// <param name="typeToAdd"></param>
    public void AddWeapon(WeaponType typeToAdd) {
        if (!weaponsThePlayerHas.Contains(typeToAdd)) {
            weaponsThePlayerHas.Add(typeToAdd);
        }
    }

    /// <summary>
    /// If "typeToRemove" is in the list "remove" it.
    /// </summary>
    /// <param name="typeToRemove"></param>
    public void RemoveWeapon(WeaponType typeToRemove) {
        if (weaponsThePlayerHas.Contains(typeToRemove)) {
            weaponsThePlayerHas.Remove(typeToRemove);
        }
    }

    public void AddBossItem(BossItem bossItem) {
        if (bossItem == BossItem.Nothing) { return; }
        if (bossItemsThePlayerHas.ContainsKey(bossItem)) {
            bossItemsThePlayerHas[bossItem]++;
        } else {
            bossItemsThePlayerHas.Add(bossItem, 1);
        }
    }
    public void AddBossItem(IEnumerable<BossItem> bossItems) {
        foreach (BossItem bi in bossItems) {
            AddBossItem(bi);
        }
    }

    public void RemoveBossItem(BossItem bossItem) {
        if (bossItem == BossItem.Nothing) { return; }
        if (bossItemsThePlayerHas.ContainsKey(bossItem)) {
            bossItemsThePlayerHas[bossItem]--;
            if (bossItemsThePlayerHas[bossItem] <= 0) {
                bossItemsThePlayerHas.Remove(bossItem);
            }
        } else {
            throw new Exception("Trying to remove an Item you don't have. RemoveBossItem/PlayerThings");
        }
    }

    /// <summary>
    /// Adds xp and returns true if the level changed.
    /// </summary>
    /// <param name="xp"></param>
    /// <param name="LevelB4"></param>
    /// <param name="LevelAfter"></param>
    public bool AddXP(int xp, out int LevelB4, out int LevelAfter) {
        LevelB4 = Level;
        this.xp += xp;
        LevelAfter = Level;
        if (LevelB4 != LevelAfter) {
            UnityEngine.Debug.Log("Level Up");
            return true;
        }
        return false;
    }
    public bool AddXP(int xp) {
        int LevelB4 = Level;
        this.xp += xp;
        int LevelAfter = Level;
        if (LevelB4 != LevelAfter) {
            UnityEngine.Debug.Log("Level Up");
            return true;
        }
        return false;
    }

    /// <summary>
    /// CALCULATE YOUR LEVEL FROM XP.
    /// </summary>
    /// <returns></returns>
    public int Level => (int)Math.Floor(0.02 * Math.Sqrt(xp));

    /// <summary>
    /// CALCULATE HOW MUCH XP A LEVEL NEEDS.
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int LevelToXp(int level) => (int)Math.Pow((level / 0.02f), 2);

    /// <summary>
    /// returns how much xp you need for your next level.
    /// </summary>
    /// <returns></returns>
    public int XPNeededForNextLevel() => LevelToXp(Level + 1) - xp;

    public void UnlockEnemyCodex(EnemyType enemyType) {
        if (!enemiesInCodex.Contains(enemyType)) {
            enemiesInCodex.Add(enemyType);
        }
    }
    public void UnlockBossCodex(BossType bossType) {
        if (!bossesInCodex.Contains(bossType)) {
            bossesInCodex.Add(bossType);
        }
    }

    public List<EnemyType> EnemyCodexSorted() {
        var sorted = new List<EnemyType>(enemiesInCodex);
        sorted.Sort(delegate (EnemyType x, EnemyType y) {
            return x.CompareTo(y);
        });
        return sorted;
    }
    public List<BossType> BossCodexSorted() {
        var sorted = new List<BossType>(bossesInCodex);
        sorted.Sort(delegate (BossType x, BossType y) {
            return x.CompareTo(y);
        });
        return sorted;
    }

    [OnDeserializing]
    void OnDeserialize(StreamingContext sc) {
        enemiesInCodex = new List<EnemyType>();
        bossesInCodex = new List<BossType>();
        bossItemsThePlayerHas = new Dictionary<BossItem, int>();
    }
}
