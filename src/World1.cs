/*
 * Settings for the first world: three levels ending in a Cerberus boss, with the default room size
 * of 20 and RoutinesAreStrict left false.
 */
using UnityEngine;
using UnityEngine.AI;

public class World1 : World
{
    public World1()
    {
        // This is the number WorldSelector maps to this class.
        WorldNumber = 1;
        // Three entries, matching the default Levels of 3 set in World.
        roomsPerLevel = new int[3] { 4, 6, 7 };
        BossToSpawn = BossType.Cerberus;
        // There is one array per level, holding 4, 5 and 6 routines. Each routine pairs a wave
        // method with a number that is 6, 7 and 8 across the three levels. Skeleton waves first
        // appear at the end of level one and spider waves only in level three. The second value of
        // SpawnRoutineInfo rises from 1 to 4 across level one, stays at 4, and reaches 5 in the
        // final routines of the later levels.
        spawnRoutines = new SpawnRoutines.SpawnRoutine[][]
        {
            new SpawnRoutines.SpawnRoutine[4]
            {
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 1, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 2, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 3, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 4, 1, 6)),
            },
            new SpawnRoutines.SpawnRoutine[5]
            {
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves, 7, new SpawnRoutines.SpawnRoutineInfo(1, 4, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonWaves, 7, new SpawnRoutines.SpawnRoutineInfo(1, 4, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves, 7, new SpawnRoutines.SpawnRoutineInfo(1, 4, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves, 7, new SpawnRoutines.SpawnRoutineInfo(1, 4, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonWaves, 7, new SpawnRoutines.SpawnRoutineInfo(1, 5, 1, 6)),

            },
            new SpawnRoutines.SpawnRoutine[6]
            {
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonWaves, 8, new SpawnRoutines.SpawnRoutineInfo(1, 4, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves, 8, new SpawnRoutines.SpawnRoutineInfo(1, 4, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSpiderWaves, 8, new SpawnRoutines.SpawnRoutineInfo(1, 4, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves, 8, new SpawnRoutines.SpawnRoutineInfo(1, 4, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSpiderWaves, 8, new SpawnRoutines.SpawnRoutineInfo(1, 5, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonSpiderWaves, 8, new SpawnRoutines.SpawnRoutineInfo(1, 5, 1, 6))
            }
        };
    }
}
