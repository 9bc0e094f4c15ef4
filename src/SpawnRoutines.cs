/*
 * A catalog of enemy spawn routines. SpawnRoutineInfo carries wave counts and timings.
 * SpawnRoutine pairs a routine function with an info and a MaxEnemyAttackers value, and
 * spawnRoutineToUse builds the enumerator. The generators yield WaitForSeconds, so they run as
 * Unity coroutines. They either spawn one fixed type, draw types from weighted tables through
 * EnemySpawner.GetRandomEnemyType, or spawn fodder followed by one special enemy. Static Func
 * fields expose all of them in the shared (info, spawner) shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnRoutines
{
    public class SpawnRoutineInfo
    {
        public int numberOfWaves;

        public int enemiesPerWave;

        public float timeBetweenEnemies;

        public float timeBetweenWaves;

        public SpawnRoutineInfo()
        {
        }

        public SpawnRoutineInfo(int numberOfWaves, int enemiesPerWave, float timeBetweenEnemies, float timeBetweenWaves)
        {
            this.numberOfWaves = numberOfWaves;
            this.enemiesPerWave = enemiesPerWave;
            this.timeBetweenEnemies = timeBetweenEnemies;
            this.timeBetweenWaves = timeBetweenWaves;
        }

        /// <summary>
        /// Returns a new info and leaves this one unchanged, copying both timings as they are.
        /// </summary>
        public SpawnRoutineInfo Randomize(System.Random rngesus)
        {
            SpawnRoutineInfo newInfo = new SpawnRoutineInfo();

            // In 10% of calls, a wave count above 1 goes through Mathg.PlusMinus with 1, and a
            // count of 1 or less is raised by one. Otherwise the count is copied.
            if (rngesus.NextDouble() < 0.10)
                newInfo.numberOfWaves = numberOfWaves > 1 ? Mathg.PlusMinus(numberOfWaves, 1, rngesus) : numberOfWaves + 1;
            else
                newInfo.numberOfWaves = numberOfWaves;
            // The enemies per wave always go through Mathg.PlusMinus with 2 and then
            // Mathg.NumOrOne.
            newInfo.enemiesPerWave = Mathg.NumOrOne(Mathg.PlusMinus(enemiesPerWave, 2, rngesus));
            newInfo.timeBetweenEnemies = timeBetweenEnemies;
            newInfo.timeBetweenWaves = timeBetweenWaves;

            return newInfo;
        }
    }

    public class SpawnRoutine
    {
        public SpawnRoutine(Func<SpawnRoutines.SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator> func, int MaxEnemyAttackers, SpawnRoutines.SpawnRoutineInfo info)
        {
            spawnRoutineInfo = info;
            function = func;
            this.MaxEnemyAttackers = MaxEnemyAttackers;
        }

        public SpawnRoutines.SpawnRoutineInfo spawnRoutineInfo;
        /// <summary>
        /// The initializer of 5 is always overwritten, because the only constructor assigns this
        /// field.
        /// </summary>
        public int MaxEnemyAttackers = 5;
        public Func<SpawnRoutines.SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator> function { get; private set; }
        /// <summary>
        /// Calls the stored function on each use, so every call returns a fresh enumerator.
        /// </summary>
        public System.Collections.IEnumerator spawnRoutineToUse(EnemySpawner enemySpawner) {
            return function(spawnRoutineInfo, enemySpawner);
        }
    }

    /// <summary>
    /// Spawns numberOfWaves × enemiesPerWave enemies, waiting timeBetweenEnemies after each one,
    /// including the last, and timeBetweenWaves between waves but not after the final wave. With 2
    /// waves of 3, 0.5 s and 4 s, spawns happen at 0, 0.5, 1, 5.5, 6 and 6.5 s, and the routine
    /// ends at 7 s.
    /// </summary>
    public static System.Collections.IEnumerator SpawnWavesOfType(EnemyType enemyType, SpawnRoutineInfo info, EnemySpawner enemySpawner)
    {
        for (int i = 0; i < info.numberOfWaves; i++)
        {
            //Spawn enemies
            for (int x = 0; x < info.enemiesPerWave; x++)
            {
                enemySpawner.SpawnIndividual(enemyType);
                yield return new WaitForSeconds(info.timeBetweenEnemies);
            }
            //Wait for next wave
            if (i != info.numberOfWaves - 1)
                yield return new WaitForSeconds(info.timeBetweenWaves);
        }
    }

    public static System.Collections.IEnumerator SpawnWavesFromTable(List<KeyValuePair<float, EnemyType>> spawnTable, SpawnRoutineInfo info, EnemySpawner enemySpawner)
    {
        // The weights are summed once, for example 0.5 + 0.5 + 0.2 = 1.2 for the vampire table,
        // and that total is passed with the table on every draw.
        float dictTotal = spawnTable.Sum(c => c.Key);
        for (int i = 0; i < info.numberOfWaves; i++)
        {
            //Spawn enemies
            for (int x = 0; x < info.enemiesPerWave; x++)
            {
                EnemyType enemyType = enemySpawner.GetRandomEnemyType(spawnTable, dictTotal);
                enemySpawner.SpawnIndividual(enemyType);
                yield return new WaitForSeconds(info.timeBetweenEnemies);
            }
            //Wait for next wave
            if (i != info.numberOfWaves - 1)
                yield return new WaitForSeconds(info.timeBetweenWaves);
        }
    }

    /// <summary>
    /// Ignores numberOfWaves and runs a single batch of corpses. After timeBetweenWaves, it spawns
    /// exactly one Vampire.
    /// </summary>
    public static System.Collections.IEnumerator CorpseVampireSpawner(SpawnRoutineInfo info, EnemySpawner enemySpawner)
    {
        //Spawn corpses
        for (int x = 0; x < info.enemiesPerWave; x++)
        {
            enemySpawner.SpawnIndividual(EnemyType.Corpse);
            yield return new WaitForSeconds(info.timeBetweenEnemies);
        }
        yield return new WaitForSeconds(info.timeBetweenWaves);
        enemySpawner.SpawnIndividual(EnemyType.Vampire);
    }

    public static System.Collections.IEnumerator CorpseSkeletonNecroSpawner(SpawnRoutineInfo info, EnemySpawner enemySpawner)
    {
        //Spawn corpses and skeletons
        for (int x = 0; x < info.enemiesPerWave; x++)
        {
            // Passes 1f as the total, matching the 0.5 + 0.5 weights of CorpseSkeletonTable.
            enemySpawner.SpawnIndividual(enemySpawner.GetRandomEnemyType(CorpseSkeletonTable, 1f));
            yield return new WaitForSeconds(info.timeBetweenEnemies);
        }
        yield return new WaitForSeconds(info.timeBetweenWaves);
        enemySpawner.SpawnIndividual(EnemyType.Necromancer);
    }

    /// <summary>
    /// Picks each table with equal odds and returns the shared static list itself, so any change
    /// made to it carries over to later uses.
    /// </summary>
    public static List<KeyValuePair<float, EnemyType>> GetRandomSpawnTable(System.Random rngesus)
    {
        int randomTable = rngesus.Next(allSpawnTables.Count());
        return allSpawnTables[randomTable];
    }

    //Spawn Tables
    public static List<KeyValuePair<float, EnemyType>> CorpseSkeletonTable = new List<KeyValuePair<float, EnemyType>>()
    {
        new KeyValuePair<float, EnemyType>(0.5f, EnemyType.Corpse),
        new KeyValuePair<float, EnemyType>(0.5f, EnemyType.Skeleton)
    };

    public static List<KeyValuePair<float, EnemyType>> CorpseSpiderTable = new List<KeyValuePair<float, EnemyType>>()
    {
        new KeyValuePair<float, EnemyType>(0.5f, EnemyType.Corpse),
        new KeyValuePair<float, EnemyType>(0.5f, EnemyType.Spider)
    };

    public static List<KeyValuePair<float, EnemyType>> CorpseSkeletonSpiderTable = new List<KeyValuePair<float, EnemyType>>()
    {
        new KeyValuePair<float, EnemyType>(0.5f, EnemyType.Corpse),
        new KeyValuePair<float, EnemyType>(0.5f, EnemyType.Skeleton),
        new KeyValuePair<float, EnemyType>(0.5f, EnemyType.Spider)
    };

    public static List<KeyValuePair<float, EnemyType>> CorpseSkeletonVampireTable = new List<KeyValuePair<float, EnemyType>>()
    {
        new KeyValuePair<float, EnemyType>(0.5f, EnemyType.Corpse),
        new KeyValuePair<float, EnemyType>(0.5f, EnemyType.Skeleton),
        new KeyValuePair<float, EnemyType>(0.2f, EnemyType.Vampire)
    };

    public static List<KeyValuePair<float, EnemyType>> CorpseSkeletonNecroTable = new List<KeyValuePair<float, EnemyType>>()
    {
        new KeyValuePair<float, EnemyType>(0.5f, EnemyType.Corpse),
        new KeyValuePair<float, EnemyType>(0.5f, EnemyType.Skeleton),
        new KeyValuePair<float, EnemyType>(0.2f, EnemyType.Necromancer)
    };

    /// <summary>
    /// Static initializers run in textual order, so this list must come after the tables it holds
    /// or it would store nulls. CorpseSpiderTable is not listed, so GetRandomSpawnTable never
    /// returns it.
    /// </summary>
    public static List<List<KeyValuePair<float, EnemyType>>> allSpawnTables = new List<List<KeyValuePair<float, EnemyType>>>()
    {
        CorpseSkeletonTable,
        CorpseSkeletonSpiderTable,
        CorpseSkeletonVampireTable,
        CorpseSkeletonNecroTable
    };

    //Spawn Routines

    //Single enemy routines
    public static Func<SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator> CorpseWaves = ApplyPartialHelper.ApplyPartial3<EnemyType, SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator>(SpawnWavesOfType, EnemyType.Corpse);
    /// <summary>
    /// Each field binds a fixed enemy type to SpawnWavesOfType through ApplyPartial3, yielding the
    /// common (info, spawner) routine shape.
    /// </summary>
    public static Func<SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator> SkeletonWaves = ApplyPartialHelper.ApplyPartial3<EnemyType, SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator>(SpawnWavesOfType, EnemyType.Skeleton);
    public static Func<SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator> SpiderWaves = ApplyPartialHelper.ApplyPartial3<EnemyType, SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator>(SpawnWavesOfType, EnemyType.Spider);

    //CorpseSkeleton mixed wave routines
    public static Func<SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator> CorpseSkeletonWaves = ApplyPartialHelper.ApplyPartial3<List<KeyValuePair<float, EnemyType>>, SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator>(SpawnWavesFromTable, CorpseSkeletonTable);
    /// <summary>
    /// Binds a spawn table to SpawnWavesFromTable in the same way, so CorpseSpiderTable is still
    /// reachable through this routine.
    /// </summary>
    public static Func<SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator> CorpseSpiderWaves = ApplyPartialHelper.ApplyPartial3<List<KeyValuePair<float, EnemyType>>, SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator>(SpawnWavesFromTable, CorpseSpiderTable);
    public static Func<SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator> CorpseSkeletonSpiderWaves = ApplyPartialHelper.ApplyPartial3<List<KeyValuePair<float, EnemyType>>, SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator>(SpawnWavesFromTable, CorpseSkeletonSpiderTable);

    //Special spawn with Vampire or Necromancer
    public static Func<SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator> Corpse1Vampire = CorpseVampireSpawner;
    /// <summary>
    /// The two special spawners already have the (info, spawner) signature, so they are assigned
    /// directly without partial application.
    /// </summary>
    public static Func<SpawnRoutineInfo, EnemySpawner, System.Collections.IEnumerator> CorpseSkeleton1Necro = CorpseSkeletonNecroSpawner;
}
