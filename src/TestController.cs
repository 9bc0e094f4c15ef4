/*
 * Builds a "Map" root with a "Plane" child, then asks TestMapGenerator for a room layout. The room
 * count, seed and size can be set in the inspector or rerolled at random, and each regeneration
 * first destroys every object tagged Room.
 */
using System;
using UnityEngine;

public class TestController : MonoBehaviour
{
    public int num = 10;
    public int seed = 42;
    public int roomSize = 10; // Set to 1 less than half the size you want, always on multiples of 5 like 20,30,40,50
    // Start is called before the first frame update
    void Start()
    {
        GameObject g = new GameObject("Map");
        GameObject planeObject = (GameObject)Instantiate(Resources.Load("Prefabs/Plane", typeof(GameObject)), new Vector3(0, 0, 0), Quaternion.identity);
        planeObject.transform.name = "Plane";
        planeObject.transform.parent = g.transform;
        // The Map and Plane objects must exist before this call, because the generator finds them
        // by name.
        GenerateMap();
    }
    public void GenerateMap() {
        // Old rooms are removed first so that layouts do not stack on top of each other.
        DeleteMap();
        TestMapGenerator.GenerateMap(num, seed, roomSize);
    }
    public void DeleteMap() {
        GameObject[] rooms = GameObject.FindGameObjectsWithTag("Room");
        foreach (GameObject room in rooms) {
            Destroy(room);
        }
    }
    public void RandomizeNumbers() {
        // The integer Random.Range excludes its upper bound, so num is 10 to 99, seed 0 to 999 and
        // roomSize 10 to 49.
        num = UnityEngine.Random.Range(10, 100);
        seed = UnityEngine.Random.Range(0, 1000);
        roomSize = UnityEngine.Random.Range(10, 50);
        GenerateMap();
    }
}
