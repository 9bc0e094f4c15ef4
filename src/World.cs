/*
 * Abstract per-world settings for levels, rooms per level, room size, spawn routines per level and
 * boss, with defaults of 3 levels and room size 20.
 */
using UnityEngine;

public abstract class World
{

    public const int NumOfWorlds = 2;

    public int WorldNumber { get; protected set; }
    public int Levels { get; protected set; } = 3;
    public int RoomSize { get; protected set; } = 20;
    public int[] roomsPerLevel { get; protected set; }
    public SpawnRoutines.SpawnRoutine[][] spawnRoutines { get; protected set; } // each array element is a level, each array within that is a spawn routine 
    public BossType BossToSpawn { get; protected set; }
    public bool RoutinesAreStrict { get; protected set; }

    /// <summary>
    /// Maps 1 and 2 to the regular worlds and -3 to the tutorial world; any other number throws.
    /// </summary>
    public static World WorldSelector(int i)
    {
        switch (i)
        {
            case -3: return new TutWorld();
            case 1: return new World1();
            case 2: return new World2();
            default: throw new System.Exception("You are trying to get a world that hasn't been implemented yet. WorldSelector/World");
        }
    }
}
