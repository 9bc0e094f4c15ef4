/// <summary>
/// Sets up world -3 with two levels, of four and five rooms, and marks its routines as strict.
/// Every spawn routine is a CorpseWaves routine with a first argument of 1. The second
/// SpawnRoutineInfo value rises from room to room: 1, 1, 2 in the first level and 2, 2, 3, 4 in the
/// second.
/// </summary>
public class TutWorld : World
{
    public TutWorld()
    {
        this.WorldNumber = -3;
        this.Levels = 2;
        roomsPerLevel = new int[2]{ 4, 5 };
        RoutinesAreStrict = true;
        // Each inner array is one level's routines: three for the four-room level and four for the
        // five-room level, one fewer than roomsPerLevel in each case.
        spawnRoutines = new SpawnRoutines.SpawnRoutine[][] {
            new SpawnRoutines.SpawnRoutine[3] {
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves,1, new SpawnRoutines.SpawnRoutineInfo(1,1, 1, 1)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves,1, new SpawnRoutines.SpawnRoutineInfo(1,1, 1, 1)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves,1, new SpawnRoutines.SpawnRoutineInfo(1,2, 1, 1)),
            },
            new SpawnRoutines.SpawnRoutine[4] {
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves,1, new SpawnRoutines.SpawnRoutineInfo(1,2, 1, 1)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves,1, new SpawnRoutines.SpawnRoutineInfo(1,2, 1, 1)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves,1, new SpawnRoutines.SpawnRoutineInfo(1,3, 1, 1)),
                new SpawnRoutines.SpawnRoutine(SpawnRoutines.CorpseWaves,1, new SpawnRoutines.SpawnRoutineInfo(1,4, 1, 1)),
            }
        };
    }
}
