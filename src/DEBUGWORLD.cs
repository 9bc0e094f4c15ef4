/// <summary>
/// Sets up world 0 as one level holding a single room of size 40, with a Basilisk boss and two
/// identical CorpseWaves routines.
/// </summary>
public class DEBUGWORLD : World
{
    public DEBUGWORLD()
    {
        this.WorldNumber = 0;
        this.Levels = 1;
        roomsPerLevel = new int[1] { 1 };
        BossToSpawn = BossType.Basilisk;
        RoomSize = 40;
        // Both routines pass 6 as their count and as the last SpawnRoutineInfo value.
        spawnRoutines = new SpawnRoutines.SpawnRoutine[1][] {
            new SpawnRoutines.SpawnRoutine[2] {
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves,6, new SpawnRoutines.SpawnRoutineInfo(1,1,1,6)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves,6, new SpawnRoutines.SpawnRoutineInfo(1,1,1,6)),

            }
        };
    }
}
