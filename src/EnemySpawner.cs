/*
 * Runs one room's enemy spawning and ends the room once it is cleared. The class is not a
 * component, so each constructor starts its routine on the Controller passed in, and spawning
 * begins as soon as the object is built. The routine is either the wave routine chosen by
 * SetSpawnRoutineAndValues or a single boss spawn. SpawnIndividual and SpawnBoss add enemies to
 * enemyList, and RemoveEnemyFromList takes them back out. When the routine is done and the list is
 * empty, the room is finished and every Pack's volume is reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner
{
    public EnemySpawner(Controller controller)
    {
        this.controller = controller;
        dataManager = controller.dataManager;
        rngesus = controller.rngesus;
        spawnCoroutine = controller.StartCoroutine(StartSpawning());
    }

    public EnemySpawner(Controller controller, BossType bossType)
    {
        this.controller = controller;
        dataManager = controller.dataManager;
        rngesus = controller.rngesus;
        spawnCoroutine = controller.StartCoroutine(SpawnBossRoutine(bossType));
    }

    Controller controller;

    DataManager dataManager;

    System.Random rngesus;

    /// <summary>
    /// Handle to the routine started in the constructor. StopSpawner stops it through the same
    /// Controller that started it, as Unity requires.
    /// </summary>
    Coroutine spawnCoroutine;

    public List<GameObject> enemyList = new List<GameObject>();

    public int TotalEnemies { get; private set; }

    public int EnemiesKilled { get; private set; } = 0;

    /// <summary>
    /// EnemiesKilled rises on every call, even when the object was not in the list, so calling this
    /// twice for one enemy counts it twice.
    /// </summary>
    public void RemoveEnemyFromList(GameObject enemy)
    {
        enemyList.Remove(enemy);
        EnemiesKilled++;
    }

    public void StopSpawner()
    {
        controller.StopCoroutine(spawnCoroutine);
    }

    public void SpawnIndividual(EnemyType enemyType)
    {
        GameObject newEnemy = Enemy.CreateEnemy(controller.GetPositionAwayFromPlayer(), enemyType, controller.enemyController);
        enemyList.Add(newEnemy);
        TotalEnemies++;
        controller.UpdateGameCanvas();
        dataManager.UnlockEnemyCodexEntry(enemyType);
    }

    public void SpawnBoss(BossType bossType)
    {
        // Bosses appear at the centre of the current room at height 1, not at a spot chosen
        // relative to the player as regular enemies are.
        Vector3 position = new Vector3(controller.rooms[controller.currentRoom].center.x, 1f, controller.rooms[controller.currentRoom].center.z);
        GameObject newEnemy = Enemy.CreateBoss(position, bossType, controller.enemyController);
        enemyList.Add(newEnemy);
        controller.enemyController.boss = newEnemy.GetComponent<Enemy>();
        TotalEnemies++;
        controller.UpdateGameCanvas();
        dataManager.UnlockBossCodexEntry(bossType);
    }

    /// <summary>
    /// The chosen routine is yielded as a nested coroutine, so the wait for an empty list starts
    /// only after every wave has been spawned. Checking earlier could find the list empty between
    /// waves and end the room too soon.
    /// </summary>
    IEnumerator StartSpawning()
    {
        IEnumerator coroutineToUse = SetSpawnRoutineAndValues();

        yield return coroutineToUse;
        
        yield return null;

        yield return new WaitUntil(() => enemyList.Count == 0);
        controller.UpdateGameCanvas();
        controller.FinishRoom();
        Pack[] packs = GameObject.FindObjectsOfType<Pack>();
        foreach (Pack pack in packs)
        {
            pack.ResetvolumeToNormal();
        }
        yield break;
    }

    /// <summary>
    /// This method is not an iterator: it only builds and returns the routine that StartSpawning
    /// runs. In world mode, the routine is indexed by building level and by currentRoom - 1, so
    /// room numbers start at 1 there.
    /// </summary>
    IEnumerator SetSpawnRoutineAndValues()
    {
        IEnumerator coroutine = null;

        if (controller.shouldUseWorld)
        {
            SpawnRoutines.SpawnRoutine spawnRoutine;

            spawnRoutine = controller.currentWorld.spawnRoutines[controller.buildingLevel][controller.currentRoom - 1];
            // Unless the world marks its routines as strict, a 50% draw swaps in a new routine
            // built with randomized info and a MaxEnemyAttackers one higher than the stored one.
            if (!controller.currentWorld.RoutinesAreStrict && controller.rngesus.NextDouble() < 0.5)
            {
                SpawnRoutines.SpawnRoutineInfo spawnRoutineInfoCopy = spawnRoutine.spawnRoutineInfo.Randomize(controller.rngesus);
                SpawnRoutines.SpawnRoutine spawnRoutineCopy =
                    new SpawnRoutines.SpawnRoutine(spawnRoutine.function, spawnRoutine.MaxEnemyAttackers + 1, spawnRoutineInfoCopy);
                coroutine = spawnRoutineCopy.spawnRoutineToUse(this);
            }
            else
            {
                coroutine = spawnRoutine.spawnRoutineToUse(this);
            }
        }
        else
        {
            switch (controller.difficulty)
            {
                case DifficultyLevel.Easy:
                    // Waves grow with building level and enemies per wave grow with room number,
                    // each with a cap. For example, building level 4 in room 2 gives min(5, 3) = 3
                    // waves of min(2, 5) = 2 enemies.
                    SpawnRoutines.SpawnRoutineInfo easySpawnInfo = new SpawnRoutines.SpawnRoutineInfo()
                    {
                        numberOfWaves = controller.buildingLevel + 1 < 3 ? controller.buildingLevel + 1 : 3,
                        enemiesPerWave = controller.currentRoom < 5 ? controller.currentRoom : 5,
                        timeBetweenEnemies = 1f,
                        timeBetweenWaves = 6f
                    };
                    coroutine = (controller.buildingLevel == 0) ? SpawnRoutines.SpawnWavesOfType(EnemyType.Corpse, easySpawnInfo, this) 
                                                                : SpawnRoutines.SpawnWavesFromTable(SpawnRoutines.CorpseSkeletonTable, easySpawnInfo, this);
                    break;
                case DifficultyLevel.Medium:
                    // Medium caps at 4 waves and 8 enemies per wave, and Hard below builds the
                    // same values and uses the same tables.
                    SpawnRoutines.SpawnRoutineInfo mediumSpawnInfo = new SpawnRoutines.SpawnRoutineInfo()
                    {
                        numberOfWaves = controller.buildingLevel + 1 < 4 ? controller.buildingLevel + 1 : 4,
                        enemiesPerWave = controller.currentRoom < 8 ? controller.currentRoom : 8,
                        timeBetweenEnemies = 1f,
                        timeBetweenWaves = 6f
                    };
                    coroutine = (controller.buildingLevel == 0) ? SpawnRoutines.SpawnWavesFromTable(SpawnRoutines.CorpseSkeletonTable, mediumSpawnInfo, this)
                                                                : SpawnRoutines.SpawnWavesFromTable(SpawnRoutines.CorpseSkeletonSpiderTable,mediumSpawnInfo, this);
                    break;
                case DifficultyLevel.Hard:
                    SpawnRoutines.SpawnRoutineInfo hardSpawnInfo = new SpawnRoutines.SpawnRoutineInfo()
                    {
                        numberOfWaves = controller.buildingLevel + 1 < 4 ? controller.buildingLevel + 1 : 4,
                        enemiesPerWave = controller.currentRoom < 8 ? controller.currentRoom : 8,
                        timeBetweenEnemies = 1f,
                        timeBetweenWaves = 6f
                    };
                    coroutine = (controller.buildingLevel == 0) ? SpawnRoutines.SpawnWavesFromTable(SpawnRoutines.CorpseSkeletonTable, hardSpawnInfo, this)
                                                                : SpawnRoutines.SpawnWavesFromTable(SpawnRoutines.CorpseSkeletonSpiderTable, hardSpawnInfo, this);
                    break;
            }
        }
        // If the difficulty matches no case, null is returned, and StartSpawning's yield of it
        // only waits one frame.
        return coroutine;
    }

    /// <summary>
    /// Weighted pick: a value in [0, dictTotal) lands in the entry whose cumulative range covers
    /// it. With weights 2 for Corpse and 1 for Skeleton and a total of 3, a draw of 0.7 gives 2.1,
    /// which misses [0, 2) and falls in [2, 3), so Skeleton is returned. If the value lies past the
    /// last range, for example when dictTotal exceeds the sum of the weights, Corpse is returned.
    /// </summary>
    public EnemyType GetRandomEnemyType(List<KeyValuePair<float, EnemyType>> spawnTable, float dictTotal)
    {
        float randomRange = (float)rngesus.NextDouble() * dictTotal;
        float total = 0;
        foreach (KeyValuePair<float, EnemyType> pair in spawnTable)
        {
            if (randomRange >= total && randomRange < total + pair.Key)
            {
                return pair.Value;
            }
            total += pair.Key;
        }
        return EnemyType.Corpse;
    }

    /// <summary>
    /// Spawns the boss at once, then waits four frames before watching for an empty list. It then
    /// ends the room the same way StartSpawning does.
    /// </summary>
    IEnumerator SpawnBossRoutine(BossType bossType)
    {   
        SpawnBoss(bossType);
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        yield return new WaitUntil(() => enemyList.Count == 0);
        controller.UpdateGameCanvas();
        controller.FinishRoom();
        Pack[] packs = GameObject.FindObjectsOfType<Pack>();
        foreach (Pack pack in packs)
        {
            pack.ResetvolumeToNormal();
        }
        yield break;
    }
}
