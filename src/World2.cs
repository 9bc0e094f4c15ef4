/*
 * Settings for the second world: four levels ending in a Basilisk boss, with larger rooms and
 * spawn routines that grow denser level by level.
 */
using UnityEngine;
using UnityEngine.AI;

public class World2 : World
{
    public World2()
    {
        // This is the number WorldSelector maps to this class.
        WorldNumber = 2;
        // Overrides the default of 3, and roomsPerLevel and spawnRoutines both have four entries
        // to match.
        Levels = 4;
        // Five rooms in each of the first two levels and six in the last two.
        roomsPerLevel = new int[4] { 5, 5, 6, 6 };
        BossToSpawn = BossType.Basilisk;

        // Double the default room size of 20.
        RoomSize = 40;

        // The levels hold 4, 4, 5 and 5 routines, all with 6 as the second argument. The second
        // value of SpawnRoutineInfo moves from 4–5 in level one to 5, then 6–7, then 8–9. Level
        // one alternates corpse and corpse-skeleton waves, and spider waves join from level three.
        // The necro routine ends level three and sits mid-way through level four.
        spawnRoutines = new SpawnRoutines.SpawnRoutine[][]
        {
            new SpawnRoutines.SpawnRoutine[4]
            {
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 4, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 5, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 4, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 5, 1, 6)),
            },
            new SpawnRoutines.SpawnRoutine[4]
            {
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 5, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 5, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 5, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 5, 1, 6)),
            },
            new SpawnRoutines.SpawnRoutine[5]
            {
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 6, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 6, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSpiderWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 6, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 7, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeleton1Necro, 6, new SpawnRoutines.SpawnRoutineInfo(1, 7, 1, 6))
            },
            new SpawnRoutines.SpawnRoutine[5]
            {
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 8, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSpiderWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 8, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeleton1Necro, 6, new SpawnRoutines.SpawnRoutineInfo(1, 8, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSpiderWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 9, 1, 6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseSkeletonWaves, 6, new SpawnRoutines.SpawnRoutineInfo(1, 9, 1, 6))
            },
        };
    }
}
