/*
 * Picks and spawns loot by weighted random choice. The constructor copies the difficulty's weight
 * table into drops, and a copy without nothing into ensuredDropDict. It removes ammo for sword or
 * spear users and caches both totals. DropLoot rolls one entry and instantiates the Pack prefab
 * for it. Boss drops use per-boss tables and either grant coins or add an item to the match
 * result, all drawing from the controller's random generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LootDropper
{
	/// <summary>
	/// Weights are relative: on Easy with a gun the total is 10, so ammo and health are 30% each,
	/// and coin and nothing are 20% each.
	/// </summary>
	Dictionary<LootDrops, float> EzDropTable = new Dictionary<LootDrops, float>()
	{
		{LootDrops.ammopack, 3},
		{LootDrops.coin, 2},
		{LootDrops.healthpack, 3},
		{LootDrops.nothing, 2}
	};
	Dictionary<LootDrops, float> HiDropTable = new Dictionary<LootDrops, float>()
	{
		{LootDrops.ammopack, 3},
		{LootDrops.coin, 2},
		{LootDrops.healthpack, 2},
		{LootDrops.nothing, 3}
	};
	private System.Random rngesus;
	private Controller controller;
	Dictionary<LootDrops, float> drops = new Dictionary<LootDrops, float>();
	Dictionary<LootDrops, float> ensuredDropDict = new Dictionary<LootDrops, float>();
	/// <summary>
	/// Computed once in the constructor from the final dictionaries; both must stay consistent with
	/// them for the rolls to cover every entry.
	/// </summary>
	float dictTotal;
	float ensuredDropDictTotal;

	#region BossLoot
	Dictionary<BossLootDrops, float> CerberusLootDict = new Dictionary<BossLootDrops, float>()
	{
		{BossLootDrops.IxtabsNecklace, 2},
		{BossLootDrops.KaalsLocket, 6},
		{BossLootDrops.Coins, 2}
	};
	Dictionary<BossLootDrops, float> BasiliskLootDict = new Dictionary<BossLootDrops, float>()
	{
		{BossLootDrops.JadePendant, 6},
		{BossLootDrops.DedunsTrinket, 2},
		{BossLootDrops.Coins, 2}
	};
	#endregion

	public LootDropper(Controller con)
	{
		controller = con;
		rngesus = con.rngesus;
		Dictionary<LootDrops, float> activeDict = null;
		// Medium and Hard share HiDropTable; any other difficulty throws here.
		switch (con.difficulty)
		{
			case DifficultyLevel.Easy: activeDict = EzDropTable; break;
			case DifficultyLevel.Medium: activeDict = HiDropTable; break;
			case DifficultyLevel.Hard: activeDict = HiDropTable; break;
			default: throw new Exception("Difficulty used is not handled in code. LootDropper/GetRandomLoot.");
		}
		foreach (KeyValuePair<LootDrops, float> item in activeDict)
		{
			drops.Add(item.Key, item.Value);
			if (item.Key != LootDrops.nothing)
				ensuredDropDict.Add(item.Key, item.Value);
		}
		//remove ammo if melee
		if(con.dataManager.weaponTypeToUse is WeaponType.Sword or WeaponType.Spear) // the player's weapon is only made in Player.Start
		{
			// Removal happens before the totals are summed, so the remaining entries share the
			// whole roll, e.g. Easy melee gives a total of 7.
			drops.Remove(LootDrops.ammopack);
			ensuredDropDict.Remove(LootDrops.ammopack);
		}
		dictTotal = drops.Sum(x => x.Value);
		ensuredDropDictTotal = ensuredDropDict.Sum(x => x.Value);
	}

	public void DropLoot(Vector3 pos, bool rareEnemy, bool ensureDrop = false)
	{
		switch (GetRandomLoot(ensureDrop))
		{
			case LootDrops.ammopack: 
				// Every case loads the same Pack prefab and differs only in the type given to
				// Init. The name is set to "Pack" so it does not keep Instantiate's clone suffix.
				var ammo = GameObject.Instantiate(Resources.Load("Prefabs/Pack", typeof(GameObject)), pos, Quaternion.identity) as GameObject;
				ammo.transform.name = "Pack";
				ammo.GetComponent<Pack>().Init(LootDrops.ammopack, rareEnemy);
				break;
			case LootDrops.healthpack: 
				var health = GameObject.Instantiate(Resources.Load("Prefabs/Pack", typeof(GameObject)), pos, Quaternion.identity) as GameObject;
				health.transform.name = "Pack";
				health.GetComponent<Pack>().Init(LootDrops.healthpack, rareEnemy);
				break;
			case LootDrops.coin:
				var coin = GameObject.Instantiate(Resources.Load("Prefabs/Pack", typeof(GameObject)), pos, Quaternion.identity) as GameObject;
				coin.transform.name = "Pack";
				coin.GetComponent<Pack>().Init(LootDrops.coin, rareEnemy);
				break;
			default:
			// Unknown values fall through to nothing, so no object is spawned.
			case LootDrops.nothing: break;
		}
	}
	/// <summary>
	/// Obtain a random dropType which, if ensureDrop==true, will not be nothing
	/// </summary>
	/// <param name="ensureDrop"></param>
	/// <returns></returns>
	LootDrops GetRandomLoot(bool ensureDrop)
	{
		// Before the table roll, a gun with under 10 rounds gets an ammo pack half the time. The
		// random number is drawn only when both earlier conditions hold, which changes the
		// generator's sequence for later rolls.
		if (controller.player.weapon is Gun && (controller.player.weapon as Gun).AmmoLeft < 10 && rngesus.NextDouble() < 0.5)
			return LootDrops.ammopack;
		// Owning DedunsTrinket forces a real drop on every call.
		ensureDrop = ensureDrop || controller.dataManager.HasBossItem(BossItem.DedunsTrinket);
		float diceRoll;
		Dictionary<LootDrops, float> activeDict;
		if (ensureDrop)
		{
			activeDict = ensuredDropDict;
			diceRoll = (float)rngesus.NextDouble() * ensuredDropDictTotal;
		}
		else
		{
			activeDict = drops;
			diceRoll = (float)rngesus.NextDouble() * dictTotal;
		}
		float accumulator = 0;
		
		// Roulette walk in enumeration order. With Easy weights ammo 3, coin 2, health 3 in that
		// order, ammo covers 0 to 3, coin 3 to 5, and health 5 to 8, so a roll of 5.2 returns
		// health.
		foreach (KeyValuePair<LootDrops, float> item in activeDict)
		{
			if (diceRoll >= accumulator && diceRoll < accumulator + item.Value)
				return item.Key;
			accumulator += item.Value;
		}
		// Reached only if no range matched, such as when float rounding lifts the roll to the
		// total.
		return LootDrops.nothing;
	}

	public void DropBossItem(BossType bossType)
	{
		// Bosses other than Cerberus and Basilisk leave this null, and the Sum in
		// GetRandomBossLoot then throws ArgumentNullException.
		Dictionary<BossLootDrops, float> bossLootDict = null;
		switch (bossType)
		{
			case BossType.Cerberus: bossLootDict = CerberusLootDict; break;
			case BossType.Basilisk: bossLootDict = BasiliskLootDict; break;
			default: break;
		}
		BossLootDrops drop = GetRandomBossLoot(bossLootDict);
		if (drop == BossLootDrops.Coins)
			controller.GainKCoins();
		else if (drop != BossLootDrops.Nothing)
			controller.matchResult.bossItemsGotten.Add(BossLootToItem(drop));
	}
	BossLootDrops GetRandomBossLoot(Dictionary<BossLootDrops, float> bossLootDict)
	{
		// The total is recomputed per call; for Cerberus it is 10, so KaalsLocket comes out 60% of
		// the time.
		float sum = bossLootDict.Sum(x => x.Value);
		float diceRoll = (float)rngesus.NextDouble() * sum;
		
		float accumulator = 0;
		foreach (KeyValuePair<BossLootDrops, float> item in bossLootDict)
		{
			if (diceRoll >= accumulator && diceRoll < accumulator + item.Value)
				return item.Key;
			accumulator += item.Value;
		}
		return BossLootDrops.Nothing;
	}
	/// <summary>
	/// Utility function for converting a bossLootDrops into a BossItem.
	/// </summary>
	/// <param name="bossLootDrops"></param>
	/// <returns></returns>
	BossItem BossLootToItem(BossLootDrops bossLootDrops)
	{
		BossItem item = BossItem.IxtabsNecklace;
		// Converts by enum name, ignoring case. A drop whose name matches no BossItem throws;
		// DropBossItem never passes Coins or Nothing here.
		if (Enum.TryParse(bossLootDrops.ToString(), true, out item))
			return item;
		throw new Exception($"You're Using WeaponTypeToBuyable on {bossLootDrops.ToString()} and that is not correct");
	}
	/// <summary>
	/// Utility function for converting a bossItem into a BossLootDrop.
	/// </summary>
	/// <param name="bossLootDrops"></param>
	/// <returns></returns>
	BossLootDrops BossItemToLoot(BossItem bossLootDrops)
	{
		BossLootDrops item = BossLootDrops.Coins;
		// Inverse of BossLootToItem by name, throwing when no BossLootDrops value shares the
		// item's name.
		if (Enum.TryParse(bossLootDrops.ToString(), true, out item))
			return item;
		throw new Exception($"You're Using WeaponTypeToBuyable on {bossLootDrops.ToString()} and that is not correct");
	}
}
