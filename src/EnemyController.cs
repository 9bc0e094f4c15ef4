/*
 * Coordinates enemy spawning and limits how many enemies attack at once. It holds the current
 * EnemySpawner, which SpawnBoss swaps for a boss-mode one, and exposes that spawner's enemy list.
 * It also keeps a pool of attack tokens capped at MaxAttackers. Enemies call RequestAttackToken
 * before attacking. When the pool is full, a higher-priority request evicts the lowest-priority
 * holder, which is told to StopAttacking. Per-type counters track how many tokens of each kind are
 * out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Lower values mean higher priority: a request evicts a holder only when the holder's value is
/// larger.
/// </summary>
public enum EnemyAttackTypes
{
    EspecialPriority = 0,   // CORPSE EXPLOSION KEY
    Ability = 1,            // NECROMANCER ABILITY
    Melee = 2,
    Ranged = 3
}

public class EnemyController
{
    Controller controller;
    DataManager dataManager;
    public EnemySpawner enemySpawner;

    public BossType currentBoss;

    public Enemy boss;

    /// <summary>
    /// Each entry is one token, pairing the holder with the attack type it was granted. An enemy
    /// may hold tokens of several types, but ReleaseToken throws if it finds two of one type.
    /// </summary>
    List<KeyValuePair<Enemy, EnemyAttackTypes>> permittedAttackers = new List<KeyValuePair<Enemy, EnemyAttackTypes>>();
    int MaxAttackers;
  

    public EnemyController(Controller controller)
    {
        this.controller = controller;
        this.dataManager = controller.dataManager;
        // The world path reads the limit for the current building level and room. Otherwise the
        // limit grows with difficulty: a difficulty whose integer value is 2 gives 3 + 4 = 7. A
        // limit of 0 makes every request fail.
        MaxAttackers =  controller.shouldUseWorld   ?   controller.currentWorld.spawnRoutines[controller.buildingLevel][controller.currentRoom].MaxEnemyAttackers
                                                    :   3 + 2 * (int)controller.difficulty;
    }

    public List<GameObject> enemyList
    {
        get 
        {
            // Null while no spawner exists, so Enemy helpers that query the list need an active
            // spawner.
            if (enemySpawner == null)
                return null;

            return enemySpawner.enemyList;
        }
    }

    public bool CurrentlySpawning
    {
        get
        {
            // True for both normal and boss spawners, since either one occupies enemySpawner.
            return enemySpawner != null;
        }
    }

    public bool BossFight
    {
        get;
        private set;
    }

    public int BossHealth
    {
        get
        {
            return boss.Health;
        }
    }

    // ---------------------------------------------------------------------
    // CONTROLLER FUNCTIONS
    // ---------------------------------------------------------------------

    public void CreateSpawner()
    {
        enemySpawner = new EnemySpawner(controller);
    }

    public void DestroySpawner()
    {
        // Requires an existing spawner, which is stopped before the reference is dropped.
        enemySpawner.StopSpawner();
        enemySpawner = null;
    }

    public void SpawnBoss(BossType bossType)
    {
        currentBoss = bossType;
        // Replaces whatever spawner is current without calling StopSpawner on it.
        enemySpawner = new EnemySpawner(controller, bossType);
        BossFight = true;
        controller.UpdateGameCanvas();
    }

    public void BossDied()
    {
        // Only clears the flag; the boss spawner stays in enemySpawner until DestroySpawner.
        BossFight = false;
    }

    // ---------------------------------------------------------------------
    // ATTACK TOKENS
    // ---------------------------------------------------------------------

    public int NumEspecialPriorityAttackers { get; private set; }
    public int NumAbilityAttackers { get; private set; }
    public int NumMeleeAttackers { get; private set; }
    public int NumRangedAttackers { get; private set; }

    /// <summary>
    /// Together with DecreaseNumAttackerCount, this keeps the four Num...Attackers properties equal
    /// to the number of tokens of each type. A value outside the enum throws.
    /// </summary>
    void IncreaseNumAttackerCount(EnemyAttackTypes attackType)
    {
        switch (attackType)
        {
            case EnemyAttackTypes.EspecialPriority:
                ++NumEspecialPriorityAttackers;
                break;

            case EnemyAttackTypes.Ability:
                ++NumAbilityAttackers;
                break;

            case EnemyAttackTypes.Melee:
                ++NumMeleeAttackers;
                break;

            case EnemyAttackTypes.Ranged:
                ++NumRangedAttackers;
                break;

            default:
                throw new System.NotImplementedException("EnemyAttackType not implemented in IncreaseNumAttackerCount/EnemyController");
        }
    }

    void DecreaseNumAttackerCount(EnemyAttackTypes attackType)
    {
        switch (attackType)
        {
            case EnemyAttackTypes.EspecialPriority:
                --NumEspecialPriorityAttackers;
                break;

            case EnemyAttackTypes.Ability:
                --NumAbilityAttackers;
                break;

            case EnemyAttackTypes.Melee:
                --NumMeleeAttackers;
                break;

            case EnemyAttackTypes.Ranged:
                --NumRangedAttackers;
                break;

            default:
                throw new System.NotImplementedException("EnemyAttackType not implemented in DecreaseNumAttackerCount/EnemyController");
        }
    }
    /// <summary>
    /// Grants a token whenever a slot is free. When the pool is full, only a strictly
    /// higher-priority request gets in, by evicting the lowest-priority holder. Example with
    /// MaxAttackers 3 and holders Melee, Melee, Ranged: an Ability request evicts the Ranged holder
    /// and returns true, while a Melee or Ranged request returns false.
    /// </summary>
    public bool RequestAttackToken(Enemy enemy, EnemyAttackTypes attackType)
    {
        if (MaxAttackers == 0)
            return false;

        if (permittedAttackers.Count() == MaxAttackers)
        {
            // OrderBy is stable, so among several holders at the lowest priority, Last picks the
            // most recently granted one.
            var lastKVP = permittedAttackers.OrderBy(x => (int)x.Value).Last();

            if ((int)lastKVP.Value > (int)attackType)
            {
                RevokeToken(lastKVP);
                GiveToken(new KeyValuePair<Enemy, EnemyAttackTypes>(enemy, attackType));
                return true;
            }
            return false;
        }
        else if (permittedAttackers.Count() < MaxAttackers)
        {
            GiveToken(new KeyValuePair<Enemy, EnemyAttackTypes>(enemy, attackType));
            return true;
        }
        else 
            throw new System.Exception("There are more permitted attackers than the maxAmount, something went wrong. RequestAttackToken/EnemyController");
    }

    /// <summary>
    /// Adds without checking MaxAttackers; RequestAttackToken checks capacity before calling it.
    /// </summary>
    public void GiveToken(KeyValuePair<Enemy, EnemyAttackTypes> kvp)
    {
        permittedAttackers.Add(kvp);
        IncreaseNumAttackerCount(kvp.Value);
    }

    void RevokeToken(KeyValuePair<Enemy, EnemyAttackTypes> kvp)
    {
        // Unlike release, revoking tells the holder to StopAttacking, because it did not give the
        // token up itself.
        kvp.Key.StopAttacking();
        permittedAttackers.Remove(kvp);
        DecreaseNumAttackerCount(kvp.Value);
    }

    public void RevokeAllOfType(EnemyAttackTypes attackType)
    {
        // ToList snapshots the matches so that RevokeToken can remove entries from
        // permittedAttackers during the loop.
        var tokensToRemove = permittedAttackers.Where(v => v.Value == attackType).ToList();
        foreach (var kvp in tokensToRemove)
        {
            RevokeToken(kvp);
        }
    }

    /// <summary>
    /// Meant for the enemy itself, as OnDeath does, so it removes tokens without calling
    /// StopAttacking. An enemy holding no tokens changes nothing.
    /// </summary>
    public void ReleaseAllTokens(Enemy enemy)
    {
        if (permittedAttackers.Count() == 0)
            return;

        var tokensToRelease = permittedAttackers.Where(x => x.Key == enemy).ToList();
        foreach (var kvp in tokensToRelease)
        {
            permittedAttackers.Remove(kvp);
            DecreaseNumAttackerCount(kvp.Value);
        }
    }

    /// <summary>
    /// Stricter than ReleaseAllTokens: it throws when the pool is empty, when the enemy holds no
    /// token of that type, or when it holds more than one.
    /// </summary>
    public void ReleaseToken(Enemy enemy, EnemyAttackTypes attackType)
    {
        if (permittedAttackers.Count() == 0)
            throw new System.Exception("You're trying to release a specific token but there are none given");

        var tokensToRelease = permittedAttackers.Where(x => x.Key == enemy && x.Value == attackType).ToList();

        if (tokensToRelease.Count == 1)
        {
            permittedAttackers.Remove(tokensToRelease[0]);
            DecreaseNumAttackerCount(tokensToRelease[0].Value);
        }
        else if (tokensToRelease.Count > 1)
            throw new System.Exception("Enemy has two tokens of the same type and is trying to release them. You can't have two tokens of the same type");
        else 
            throw new System.Exception("Enemy doesn't have any tokens of type: " + attackType.ToString() + ", ReleaseToken/EnemyController");
    }

    public void DEBUG_RevokeAllTokens()
    {
        // Iterates a copy because each RevokeToken removes from the list, and every holder is told
        // to StopAttacking.
        foreach(var kvp in permittedAttackers.ToList())
        {
            RevokeToken(kvp);
        }

    }
}
